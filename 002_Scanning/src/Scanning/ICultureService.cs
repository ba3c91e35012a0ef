/*
 * Culture handling: sets the culture from a string, lists Language2 entries, and picks the current
 * or first match from a list. It also applies the app culture to a given Thread and exposes a
 * CultureChanged event.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Scanning
{
    interface ICultureService
    {
        event Action CultureChanged;

        void SetCulture(string culture);

        List<Language2> GetLanguages();

        string GetCurrent();

        Language2 GetCurrentOrFirst(IList<Language2> languages);

        Language2 GetFirst(IList<Language2> languages, string culture);

        void SetAppCulture(Thread thread);
    }
}
