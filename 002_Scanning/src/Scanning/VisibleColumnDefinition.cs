/*
 * A Grid column definition that can be hidden without being removed from the grid. An IsVisible
 * dependency property, true by default, controls the column. While it is false, coercion forces
 * both Width and MinWidth to zero. While it is true, the values set by layout or markup pass
 * through unchanged. Changing IsVisible re-runs both coercions. Coercion never overwrites the
 * stored base values, so a hidden column returns to its earlier width.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scanning
{
    internal sealed class VisibleColumnDefinition : ColumnDefinition
    {
        public static DependencyProperty IsVisibleProperty =
           DependencyProperty.Register("IsVisible", typeof(bool), typeof(VisibleColumnDefinition), new PropertyMetadata(true, OnIsVisibleChanged));

        static VisibleColumnDefinition()
        {
            // Width defaults to one star, like a plain column, and MinWidth defaults to 0. Each
            // default is paired with a coercion callback that can override it.
            WidthProperty.OverrideMetadata(typeof(VisibleColumnDefinition), new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), null, CoerceWidth));
            MinWidthProperty.OverrideMetadata(typeof(VisibleColumnDefinition), new FrameworkPropertyMetadata(0.0, null, CoerceMinWidth));
        }

        public bool IsVisible
        {
            get { return (bool) GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public static void SetIsVisible(DependencyObject obj, bool value)
        {
            obj.SetValue(IsVisibleProperty, value);
        }

        public static bool GetIsVisible(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsVisibleProperty);
        }

        private static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // For example, with Width set to 200, setting IsVisible to false makes the effective
            // width 0. Setting it back to true recomputes the width from the base value and yields
            // 200 again.
            d.CoerceValue(WidthProperty);
            d.CoerceValue(MinWidthProperty);
        }

        private static object CoerceWidth(DependencyObject d, object basevalue)
        {
            if (!((VisibleColumnDefinition)d).IsVisible)
            {
                // GridLength(0) is zero pixels rather than zero stars, so a hidden column takes no
                // space even inside a star-sized layout.
                return new GridLength(0);
            }
            return basevalue;
        }

        private static object CoerceMinWidth(DependencyObject d, object basevalue)
        {
            if (!((VisibleColumnDefinition)d).IsVisible)
            {
                return (double)0;
            }
            return basevalue;
        }
    }
}
