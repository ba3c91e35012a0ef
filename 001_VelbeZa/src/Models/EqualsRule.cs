/*
 * Rule ending in '$' without wildcards: matches only a path exactly equal to the rule minus that
 * '$', e.g. "/a$" matches "/a" only.
 */
namespace VelbeZa.Models
{
	using System;

	sealed class EqualsRule: BaseRule
	{
		private readonly string _value;

		public EqualsRule(string rule, Line line)
			: base(rule, line)
		{
			if (rule.Length == 0 || rule[rule.Length - 1] != '$')
			{
				throw new ArgumentException(nameof(rule));
			}

			_value = rule.Substring(0, rule.Length - 1);
		}

		public override bool IsMatch(string path)
		{
			return path.Equals(_value, StringComparison.Ordinal) == true;
		}
	}
}
