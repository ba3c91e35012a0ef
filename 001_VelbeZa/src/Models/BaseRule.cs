/*
 * Base for path rules: keeps the canonical rule text, whose length ranks matches, and its source
 * line.
 */
namespace VelbeZa.Models
{
	using System;

	abstract class BaseRule
	{
		public string Rule { get; }
		public Line Line { get; }

		public abstract bool IsMatch(string path);

		protected BaseRule(string rule, Line line)
		{
			this.Rule = rule ?? throw new ArgumentNullException(nameof(rule));
			this.Line = line ?? throw new ArgumentNullException(nameof(line));
		}
	}
}
