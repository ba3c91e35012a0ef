/*
 * Six page rank header groups, from Page at zero to Indexation at five.
 */
namespace VelneRio.Models.Types {
    enum PageRankHeaderType {
        Page,
        Relations,
        Iterations,
        AlgorithmicAnalysis,
        General,
        Indexation
    }
}
