/*
 * Members start at 1, so a default-initialized value of 0 matches neither member.
 */
namespace Scanning
{
    enum ParameterKind
    {
        First = 1,
        Second = 2
    }
}
