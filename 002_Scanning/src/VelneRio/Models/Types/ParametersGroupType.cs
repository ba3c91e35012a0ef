/*
 * Eleven parameter groups, from Parameters at zero to Special at ten, in declaration order.
 */
namespace VelneRio.Models.Types {
    enum ParametersGroupType {
        Parameters,
        General,
        Tags,
        Content,
        Headers,
        Size,
        UniqueHashes,
        Indexation,
        Links,
        LinksNextPrev,
        Special
    }
}
