/*
 * Public entry point: stores the text and, unless it is blank, builds a WorkingState that parses
 * rules and sitemaps once. Checks reduce the agent to its product token, canonicalize the path and
 * ask the state for the longest matching rule; blank files allow everything.
 */
namespace VelbeZa
{
	using System;
	using VelbeZa.States;
	using VelbeZa.Models;

	public sealed class RobotsTxt: IRobotsTxt
	{
		private readonly WorkingState _state;
		private readonly bool _isEmpty;

		public string Raw { get; private set; }
		public string[] Sitemaps { get { return _isEmpty == true ? new string[0] : _state.Sitemaps; } }

		public RobotsTxt(string content)
		{
			this.Raw = content ?? throw new ArgumentNullException(nameof(content));

			_isEmpty = string.IsNullOrWhiteSpace(content) == true;
			if (_isEmpty == false)
			{
				_state = new VelbeZa.States.WorkingState(content);
			}
		}

		public IRuleResult IsPathAllowedInUri(string userAgent, Uri uri)
		{
			if (uri == null)
			{
				throw new ArgumentNullException(nameof(uri));
			}

			if (_isEmpty == true)
			{
				return RuleResult.Empty;
			}

			// The path is taken from the Uri as is, without PathHelper normalization.
			return IsCanonicalizedPathAllowed(userAgent, uri.PathAndQuery);
		}

		public IRuleResult IsPathAllowed(string userAgent, string path)
		{
			if (_isEmpty == true)
			{
				return RuleResult.Empty;
			}

			return IsCanonicalizedPathAllowed(userAgent, PathHelper.CanonicalizePath(path));
		}

		private IRuleResult IsCanonicalizedPathAllowed(string userAgent, string path)
		{
			// E.g. "Googlebot/2.1" becomes "Googlebot"; an empty agent or empty path throws
			// ArgumentException.
			userAgent = UserAgentHelper.ExtractUserAgent(userAgent);
			if (string.IsNullOrEmpty(userAgent)) throw new ArgumentException(nameof(userAgent));
			if (string.IsNullOrEmpty(path)) throw new ArgumentException(nameof(path));

			return _state.IsPathAllowed(userAgent, path);
		}
	}
}
