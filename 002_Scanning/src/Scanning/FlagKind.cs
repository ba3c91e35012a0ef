/*
 * Apart from None, every member is a distinct power of two, so a combination such as First|Third
 * gives 5 and stays distinct from each single member.
 */
namespace Scanning
{
    enum FlagKind
    {
        None = 0,
        First = 1,
        Second = 2,
        Third = 4
    }
}
