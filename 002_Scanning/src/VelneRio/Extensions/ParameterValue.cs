using System;
using System.Windows;
using Scanning;

namespace VelneRio.Extensions
{
    /// <summary>
    /// A table cell: the value, its display text V (numbers written with the column's format)
    /// and the style picked from the row's errors. Changes notify, so a shown cell updates.
    /// </summary>
    internal class ParameterValue : ObservableViewModel
    {
        private object _value;
        private string _v;
        private Style _style;

        public object Value { get { return _value; } private set { SetProperty(ref _value, value); } }

        public string V { get { return _v; } private set { SetProperty(ref _v, value); } }

        public Style Style { get { return _style; } protected set { SetProperty(ref _style, value); } }

        public ParameterValue(object value, Style style, string format)
        {
            Style = style;
            SetValue(value, format);
        }

        public void SetValue(object value, string format)
        {
            Value = value;
            V = value is IFormattable formattable ? formattable.ToString(format, null) : value?.ToString();
        }
    }
}
