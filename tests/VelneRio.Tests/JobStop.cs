using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Xunit;

namespace VelneRio.Tests
{
	/// <summary>
	/// Where a job stops: runs the call, expects it to fail, and checks the chain of exceptions.
	/// </summary>
	internal static class JobStop
	{
		/// <summary>
		/// The call fails; the first exception's message names the container's activation path (when
		/// one is given), the innermost is the missing resource, and its stack passes through the
		/// given method.
		/// Returns the chain, outermost first.
		/// </summary>
		public static List<Exception> AtResource(Action call, string activationPath, string methodOnStack)
		{
			var error = Record.Exception(call);
			Assert.NotNull(error);
			var chain = new List<Exception>();
			for (var e = error; e != null; e = e.InnerException)
				chain.Add(e);
			if (activationPath != null)
				Assert.Contains(activationPath, chain[0].Message);
			var innermost = chain.Last();
			Assert.IsType<MissingManifestResourceException>(innermost);
			Assert.Contains(methodOnStack, innermost.StackTrace);
			return chain;
		}

		/// <summary>
		/// The app's data folder comes from AppPathProvider, whose static constructor asks the
		/// launcher for the user folder; the launcher's address is a resource.
		/// </summary>
		public static void AtUserFolder(Action call, string activationPath)
		{
			var chain = AtResource(call, activationPath, "LicenseManager.CreateClient");
			var typeInit = Assert.Single(chain.OfType<TypeInitializationException>());
			Assert.Equal("Scanning.AppPathProvider", typeInit.TypeName);
		}
	}
}
