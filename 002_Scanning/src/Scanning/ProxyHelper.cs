using System.Net;

namespace Misc.Helpers
{
	internal static class ProxyHelper
	{
		/// <summary>
		/// The proxy the system is set to use, with the user's own credentials.
		/// </summary>
		public static IWebProxy GetSystemProxy()
		{
			IWebProxy proxy = WebRequest.GetSystemWebProxy();
			proxy.Credentials = CredentialCache.DefaultCredentials;
			return proxy;
		}
	}
}
