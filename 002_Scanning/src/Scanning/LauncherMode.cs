/*
 * Single-member enumeration; Launcher is 0, so it is also the default value.
 */
namespace Scanning
{
    enum LauncherMode
    {
        Launcher = 0
    }
}
