using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using FontAwesome.WPF;

namespace VelneRio.Components.Infrastructure
{
    /// <summary>
    /// Используется для объявления вложенных свойств
    /// </summary>
    internal sealed class AttachedProperties : DependencyObject
    {
        /// <summary>
        /// Вложенное свойство Icon
        /// </summary>
        public static readonly DependencyProperty IconProperty;
        
        /// <summary>
        /// Вложенное свойство PopupIsOpen
        /// </summary>
        public static readonly DependencyProperty PopupIsOpenProperty;
        
        /// <summary>
        /// Attached property used to set Window.DialogResult from bindings. It has only a setter
        /// accessor.
        /// </summary>
        public static readonly DependencyProperty DialogResultProperty;

        /// <summary>
        /// Получает значение вложенного свойства Icon для определенного объекта.
        /// </summary>
        /// <param name="obj">Объект, для которого необходимо получить значение вложенного свойства</param>
        /// <returns>Значение вложенного свойства</returns>
        public static FontAwesomeIcon GetIcon(DependencyObject obj)
        {
            return (FontAwesomeIcon) obj.GetValue(AttachedProperties.IconProperty);
        }

        /// <summary>
        /// Задает значение вложенного свойства Icon для определенного объекта.
        /// </summary>
        /// <param name="obj">Объект, для которого необходимо задать значение вложенного свойства.</param>
        /// <param name="value">Значение вложенного свойства</param>
        public static void SetIcon(DependencyObject obj, FontAwesomeIcon value)
        {
            obj.SetValue(IconProperty, value);
        }

        /// <summary>
        /// Получает значение вложенного свойства PopupIsOpen для определенного объекта.
        /// </summary>
        /// <param name="obj">Объект, для которого необходимо получить значение вложенного свойства</param>
        /// <returns>Значение вложенного свойства</returns>
        public static bool GetPopupIsOpen(DependencyObject obj)
        {
            return (bool)obj.GetValue(PopupIsOpenProperty);
        }

        /// <summary>
        /// Задает значение вложенного свойства PopupIsOpen для определенного объекта.
        /// </summary>
        /// <param name="obj">Объект, для которого необходимо задать значение вложенного свойства.</param>
        /// <param name="value">Значение вложенного свойства</param>
        public static void SetPopupIsOpen(DependencyObject obj, bool value)
        {
            obj.SetValue(PopupIsOpenProperty, value);
        }
        
        /// <summary>
        /// Accepts only Window, unlike the other setters, because the change handler acts only on
        /// windows.
        /// </summary>
        public static void SetDialogResult(Window window, bool? value)
        {
            window.SetValue(DialogResultProperty, value);
        }

        /// <summary>
        /// Does nothing on non-Window objects. A null or non-bool value sets DialogResult to null.
        /// </summary>
        private static void OnAttachedPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var window = dependencyObject as Window;

            if (window != null)
            {
                // Setting DialogResult on a window that was not shown with ShowDialog throws, so
                // this property must only be bound on modal windows.
                window.DialogResult = e.NewValue as bool?;
            }
        }

        /// <summary>
        /// Статический конструктор. Используется для определения зависимых свойств.
        /// </summary>
        static AttachedProperties()
        {
            // None is the default, so an element without an icon set reports no icon.
            IconProperty = DependencyProperty.RegisterAttached("Icon", typeof(FontAwesomeIcon), typeof(AttachedProperties), new PropertyMetadata(FontAwesomeIcon.None));
            
            PopupIsOpenProperty = DependencyProperty.RegisterAttached("PopupIsOpen", typeof(bool), typeof(AttachedProperties), new PropertyMetadata(false));

            // No default value is given, so it defaults to null. The callback fires only when the
            // value actually changes.
            DialogResultProperty = DependencyProperty.RegisterAttached("DialogResult",
                typeof (bool?),
                typeof (AttachedProperties),
                new PropertyMetadata(OnAttachedPropertyChanged));
        }
    }
}
