/*
 * Wildcard rule: turns robots.txt '*' and trailing '$' syntax into an anchored regex with escaped
 * literal parts, and tests paths against it. The regex is built once, in the constructor.
 */
namespace VelbeZa.Models
{
	using System;
	using System.Text;
	using System.Linq;
	using System.Text.RegularExpressions;

	sealed class RegexRule: BaseRule
	{
		private readonly Regex _regex;

		public RegexRule(string rule, Line line)
			: base(rule, line)
		{
			_regex = CreateRegex(rule);
		}

		public override bool IsMatch(string path)
		{
			return _regex.IsMatch(path);
		}

		static Regex CreateRegex(string rule)
		{
			if (rule.Length == 0)
			{
				throw new ArgumentException(nameof(rule));
			}
			var isMatchEnd = rule[rule.Length - 1] == '$';
			if (isMatchEnd == true)
			{
				// Strip ending
				rule = rule.Substring(0, rule.Length - 1);
			}

			var parts = !string.IsNullOrEmpty(rule) ? rule.Split('*').ToArray() : new string[0];
			var escapedPattern = new StringBuilder();
			escapedPattern.Append('^');

			var lengthWhenLastGroupWasAdded = -1;
			for (var idx = 0; idx < parts.Length; idx++)
			{
				var string_ = parts[idx];
				if (string.IsNullOrEmpty(string_) == false)
				{
					escapedPattern.Append(Regex.Escape(string_));
				}

				// A '.*' follows every part except a non-empty last one, and never twice in a row;
				// e.g. "/a*" splits into "/a" and "", giving "^/a.*".
				if (lengthWhenLastGroupWasAdded != escapedPattern.Length // Group wasn't added for empty string after last star
					&& (string.IsNullOrEmpty(string_) == true || idx != parts.Length - 1))
				{
					escapedPattern.Append(".*");
					lengthWhenLastGroupWasAdded = escapedPattern.Length;
				}
			}

			// '$' is skipped when the pattern already ends in '.*'; "/a*b$" yields "^/a.*b$".
			if (isMatchEnd == true && lengthWhenLastGroupWasAdded != escapedPattern.Length)
			{
				escapedPattern.Append('$');
			}

			return new Regex(escapedPattern.ToString(), RegexOptions.Compiled | RegexOptions.ExplicitCapture);
		}
	}
}
