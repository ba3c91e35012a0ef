namespace Scanning
{
    /// <summary>
    /// An interface language on offer: the name shown and the culture code.
    /// </summary>
    internal sealed class Language2
    {
        public Language2(string name, string code)
        {
            Name = name;
            Code = code;
        }

        public string Name { get; private set; }

        public string Code { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
