/*
 * Holds a setting's name and info text together with a WPF Style, all set once in the constructor
 * and read-only from outside.
 */
namespace Scanning
{
    internal sealed class SettingDescriptor
    {
        public SettingDescriptor(string name, string info, System.Windows.Style style)
        {
            this.Name = name;
            this.Info = info;
            this.Style = style;
        }

        public string Name { get; private set; }

        public string Info { get; private set; }

        public System.Windows.Style Style { get; private set; }
    }
}
