/*
 * An exception that carries only the message its thrower passes in.
 */
using System;

namespace Misc.Legacy
{
	internal sealed class CrawlerLibException : Exception
	{
		public CrawlerLibException(string message)
			: base(message)
		{
		}
	}
}
