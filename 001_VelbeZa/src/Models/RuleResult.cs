/*
 * Immutable check outcome; Empty means allowed with line number 0 and empty text, used when no
 * rule applies or the file is blank.
 */
namespace VelbeZa.Models
{
	using System;

	sealed class RuleResult: IRuleResult
	{
		public static readonly RuleResult Empty = new RuleResult(true, 0, string.Empty);

		public bool IsAllowed { get; }
		public int LineNumber { get; }
		public string LineRaw { get; }

		public RuleResult(bool isAllowed, int lineNumber, string lineRaw)
		{
			this.IsAllowed = isAllowed;
			this.LineNumber = lineNumber;
			this.LineRaw = lineRaw ?? throw new ArgumentNullException(nameof(lineRaw));
		}
	}
}
