/*
 * Contract for a parsed robots.txt: raw text, sitemaps and per-agent path checks.
 */
namespace VelbeZa
{
	using System;

	public interface IRobotsTxt
	{
		string Raw { get; }
		string[] Sitemaps { get; }

		IRuleResult IsPathAllowedInUri(string userAgent, Uri uri);

		IRuleResult IsPathAllowed(string userAgent, string path);
	}
}
