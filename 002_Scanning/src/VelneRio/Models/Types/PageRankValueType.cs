/*
 * Page rank value forms: Real at zero and Multiplied at one.
 */
namespace VelneRio.Models.Types {
    enum PageRankValueType {
        Real,
        Multiplied
    }
}
