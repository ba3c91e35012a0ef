using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Scanning;

namespace VelneRio.Components.Markup
{
    /// <summary>
    /// Расширение разметки для синтаксиса XAML для применения нескольких стилей к одному элементу управления
    /// </summary>
    [MarkupExtensionReturnType(typeof(Style))]
    internal sealed class MultiStyleExtension : MarkupExtension
    {
        /// <summary>
        /// This pool is static and is never cleared: a combined style stays for the lifetime of the
        /// process and is shared by every element using the same key list (and, for the self-type key,
        /// the same element type).
        /// </summary>
        private static Dictionary<string, Style> StylePool;
        private string[] _resourceKeys;

        static MultiStyleExtension()
        {
            StylePool = new Dictionary<string, Style>();
        }

        public MultiStyleExtension(string resources)
        {
            if (resources == null)
                throw new ArgumentNullException("resources");

            // Keys are separated by spaces, and repeated spaces are ignored. Input made only of
            // spaces is rejected below.
            _resourceKeys = resources.Split(new[]{' '}, StringSplitOptions.RemoveEmptyEntries);

            if (_resourceKeys.Length == 0)
                throw new ArgumentException("resources");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The keys are joined without a separator, so different lists can collide. For
            // example, "a bc" and "ab c" both give "abc" and would share one cached style.
            var key = String.Join(null, _resourceKeys);
            if (Array.IndexOf(_resourceKeys, StringTable.Get(50704)) >= 0)
                key += "|" + ((IProvideValueTarget) serviceProvider.GetService(typeof(IProvideValueTarget))).TargetObject.GetType().AssemblyQualifiedName;

            Style resultStyle;
            if (StylePool.TryGetValue(key, out resultStyle))
                return resultStyle;

            resultStyle = new Style();

            foreach (var resKey in _resourceKeys)
            {
                object resourceKey = resKey;
                // This special key stands for the target element's own type, so its implicit style
                // can be merged in.
                if (resKey == StringTable.Get(50704))
                {
                    var target = (IProvideValueTarget) serviceProvider.GetService(typeof(IProvideValueTarget));
                    resourceKey = target.TargetObject.GetType();
                }

                // Resolves the key the way StaticResource would, relative to where the extension
                // is used. A missing key throws here.
                var currentRes = new StaticResourceExtension(resourceKey).ProvideValue(serviceProvider);
                var currentStyle = currentRes as Style;

                if (currentStyle == null)
                    throw new InvalidOperationException(
                        String.Format(StringTable.Get(58830), resKey, StringTable.Get(50704)));

                // Each style is merged in turn in the order written, so later keys build on
                // earlier ones.
                resultStyle.BasedOn = currentStyle;
            }

            // Добавляем в пул готовый стиль, чтобы каждый раз его не создать заново
            StylePool.Add(key, resultStyle);

            return resultStyle;
        }
    }
}
