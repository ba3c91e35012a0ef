namespace VelbeZa
{
	using System;

	public static class UserAgentHelper
	{
		/// <summary>
		/// Returns "" for null, blank or a value starting with a character outside letters, '-' and
		/// '_'.
		/// </summary>
		public static string ExtractUserAgent(string userAgent)
		{
			userAgent = userAgent?.Trim();
			if (string.IsNullOrEmpty(userAgent)) return string.Empty;

			// Handle special-case of "*" which should be matched as-is
			if (userAgent.Length >= 1 && userAgent[0] == '*')
			{
				// "*" counts only alone or followed by whitespace; "*bot" yields "".
				if (userAgent.Length == 1 || char.IsWhiteSpace(userAgent[1]))
				{
					return "*";
				}
			}

			// NOTE: This pattern might be too strict:
			// "Value MUST contain only US-ASCII letters [a-zA-Z], and MAY contain dashes (-)"

			int i = 0;
			// Stops at the first other character, so "Bingbot/2.0 (x)" becomes "Bingbot".
			for (; i < userAgent.Length; i++)
			{
				var c = userAgent[i];

				var isUpper = 'A' <= c && c <= 'Z';
				var isLower = 'a' <= c && c <= 'z';
				var isOther = c == '-' || c == '_';

				if (isUpper == false && isLower == false && isOther == false)
				{
					break;
				}
			}

			if (i == 0)
			{
				return string.Empty;
			}

			return userAgent.Substring(0, i);
		}
	}
}
