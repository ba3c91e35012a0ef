using System.Data.Common;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}

namespace VelneRio.Tests
{
	internal static class TestHostSetup
	{
		/// <summary>
		/// Reads the test host's data providers (App.config) once, as the tests' assembly loads:
		/// Mono's configuration, first read by several threads at once, can leave them out.
		/// </summary>
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void ReadDataProviders()
		{
			DbProviderFactories.GetFactoryClasses();
		}
	}
}
