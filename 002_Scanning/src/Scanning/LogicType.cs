/*
 * Or is 0, so a default-initialized LogicType is Or; And is 1.
 */
namespace Scanning
{
    enum LogicType
    {
        Or = 0,
        And = 1
    }
}
