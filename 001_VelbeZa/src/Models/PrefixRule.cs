/*
 * Plain rule: matches any path starting with the rule text, and every empty path.
 */
namespace VelbeZa.Models
{
	using System;

	sealed class PrefixRule: BaseRule
	{
		public PrefixRule(string rule, Line line)
			: base(rule, line)
		{
		}

		public override bool IsMatch(string path)
		{
			return path.Length == 0 || path.StartsWith(this.Rule, StringComparison.Ordinal) == true;
		}
	}
}
