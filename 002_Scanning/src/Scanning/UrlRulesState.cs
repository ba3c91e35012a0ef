/*
 * Decides whether an address may enter the crawl queue by testing it against the saved rules. Each
 * rule compares either the address text or its length; And logic needs every rule to pass, Or
 * logic needs at least one.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using VelneRio.Models.Filters;
using VelneRio.Models.Types.Filters;

namespace Scanning
{
    /// <summary>
    /// The user's crawl rules: while they are in use, an address is let in only when it passes
    /// them, every rule (And) or any rule (Or).
    /// </summary>
    internal sealed class UrlRulesState : IUrlQueueState
    {
        private readonly FiltersSaveModel _rules;

        public UrlRulesState(ISettingsProvider settings)
        {
            var scan = settings.Scan;
            // With rules switched off, none are kept, so the state is inactive.
            _rules = scan.UseRules ? scan.RulesSaveModel : null;
        }

        public bool IsActive => _rules?.Filters != null && _rules.Filters.Count != 0;

        public bool AddURL(string url)
        {
            // No rules, or rules turned off, lets every address in.
            if (!IsActive)
                return true;

            // Two rules, "starts with https" and "contains /blog", let in an https blog address
            // under either logic; under And an http blog address is refused, under Or it is let
            // in.
            return _rules.FilterLogic == FilterLogicType.And
                ? _rules.Filters.All(rule => Passes(rule, url))
                : _rules.Filters.Any(rule => Passes(rule, url));
        }

        /// <summary>
        /// An Include rule passes when its comparison holds, an Exclude rule when it does not.
        /// </summary>
        private static bool Passes(FilterSaveModel rule, string url)
        {
            // A null address is tested as an empty string.
            var matches = Matches(rule, url ?? string.Empty);
            return rule.Condition == nameof(ConditionType.Exclude) ? !matches : matches;
        }

        private static bool Matches(FilterSaveModel rule, string url)
        {
            var value = rule.Value?.ToString() ?? string.Empty;
            if (rule.Compare == nameof(StringAdditionalCompareType.Length))
            {
                // A length that is not a number, or a comparison that cannot be read, makes the
                // rule not match: an Include rule then fails and an Exclude rule passes.
                if (!int.TryParse(value, out var length) || !Enum.TryParse(rule.SecondCompare, out ComparableCompareType lengthCompare))
                    return false;
                switch (lengthCompare)
                {
                    case ComparableCompareType.GreaterOrEqual: return url.Length >= length;
                    case ComparableCompareType.Greater: return url.Length > length;
                    case ComparableCompareType.LessOrEqual: return url.Length <= length;
                    case ComparableCompareType.Less: return url.Length < length;
                    // Any other length comparison means equal length.
                    default: return url.Length == length;
                }
            }

            // A Compare that cannot be parsed leaves the enum's zero value, which then chooses the
            // branch below.
            Enum.TryParse(rule.Compare, out StringCompareType compare);
            switch (compare)
            {
                case StringCompareType.Equal: return string.Equals(url, value, StringComparison.OrdinalIgnoreCase);
                case StringCompareType.Regex: return Regex.IsMatch(url, value, RegexOptions.IgnoreCase);
                case StringCompareType.Starts: return url.StartsWith(value, StringComparison.OrdinalIgnoreCase);
                case StringCompareType.Ends: return url.EndsWith(value, StringComparison.OrdinalIgnoreCase);
                // Any other comparison means contains; an empty value matches every address.
                default: return url.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }
    }
}
