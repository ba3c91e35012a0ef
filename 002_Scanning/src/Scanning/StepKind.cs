/*
 * Five members whose values match their number words, from Zero = 0 to Four = 4.
 */
namespace Scanning
{
    enum StepKind
    {
        Zero = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4
    }
}
