/*
 * Restricts the application culture to a fixed list of two languages. SetCulture maps any
 * requested name onto a supported language through GetFirst and returns early when the current
 * thread already uses it. Otherwise it applies the culture to the process-wide thread defaults,
 * the calling thread and LangHelper, then raises CultureChanged. The chosen CultureInfo is kept so
 * SetAppCulture can copy it onto other threads; until SetCulture has changed the culture once,
 * SetAppCulture does nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VelneRio.Components.Helpers;

namespace Scanning
{
    internal sealed class LocalizationManager : ICultureService
    {
        private CultureInfo _currentCultureInfo;

        public event Action CultureChanged;
        
        public void SetCulture(string culture)
        {
            culture = GetFirst(GetLanguages(), culture).Code;
            if (string.Equals(GetCurrentCultureName(), culture, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            _SetCulture(culture);
            OnCultureChanged();
        }

        /// <summary>
        /// A new list is built on each call, and its order matters: GetFirst falls back to the
        /// first entry, English.
        /// </summary>
        public List<Language2> GetLanguages()
        {
            return new List<Language2>
            {
                new Language2("English", "en-gb"),
                new Language2("Русский", "ru-ru")
            };
        }

        public string GetCurrent()
        {
            return GetCurrentOrFirst(GetLanguages()).Code;
        }

        public Language2 GetCurrentOrFirst(IList<Language2> languages)
        {
            return GetFirst(languages, GetCurrentCultureName());
        }

        public Language2 GetFirst(IList<Language2> languages, string culture)
        {
            // Exact, case-insensitive match first; "ru-ru" matches both "ru-ru" and "ru-RU".
            Language2 match = languages.FirstOrDefault(language => string.Equals(language.Code, culture, StringComparison.OrdinalIgnoreCase));
            if (match!=null)
            {
                return match;
            }

            // This second pass picks a language whose code appears inside the requested name, so
            // "en-gb-oxendict" maps to English; null is treated as empty and matches nothing.
            match = languages.FirstOrDefault(language => (culture ?? string.Empty).IndexOf(language.Code, StringComparison.OrdinalIgnoreCase) >= 0);
            if (match!=null)
            {
                return match;
            }

            // Unsupported names such as "de-DE" end here; an empty list would make First throw.
            return languages.First();
        }

        public void SetAppCulture(Thread thread) 
        {
            if (_currentCultureInfo == null)
            {
                return;
            }
            thread.CurrentCulture = _currentCultureInfo; 
            thread.CurrentUICulture = _currentCultureInfo; 
        }

        private void _SetCulture(string cip)
        {
            this._currentCultureInfo = new CultureInfo(cip);
            CultureInfo.DefaultThreadCurrentCulture = this._currentCultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = this._currentCultureInfo;
            SetAppCulture(Thread.CurrentThread);
            // LangHelper gets its own CultureInfo, built from the thread culture that
            // SetAppCulture has just set, not the shared instance.
            LangHelper.SetDefaultCultureInfo(new CultureInfo(CultureInfo.CurrentCulture.Name));
        }

        private string GetCurrentCultureName()
        {
            return Thread.CurrentThread.CurrentCulture.Name;
        }

        private void OnCultureChanged()
        {
            var handler = CultureChanged;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
