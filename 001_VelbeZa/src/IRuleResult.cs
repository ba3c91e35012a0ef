/*
 * Outcome of a path check: the allowed flag plus the deciding rule's line.
 */
namespace VelbeZa
{
	public interface IRuleResult
	{
		bool IsAllowed { get; }
		int LineNumber { get; }
		string LineRaw { get; }
	}
}
