using System;

namespace VelneRio.Models.Common
{
    /// <summary>
    /// An enum value offered in a filter's combo box, with its display text.
    /// </summary>
    internal sealed class EnumComboBoxItem
    {
        public Enum EnumKey { get; }

        public string Text { get; }

        public EnumComboBoxItem(Enum enumKey, string text)
        {
            EnumKey = enumKey;
            Text = text;
        }
    }
}
