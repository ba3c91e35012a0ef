using Autofac;

namespace Scanning
{
	/// <summary>
	/// Registers each implementation with the lifetime its callers imply: single instances live as
	/// long as the application, the rest are made anew for each caller or lifetime scope.
	/// </summary>
	internal static class CompositionRoot
	{
		public static ContainerBuilder Build()
		{
			var builder = new ContainerBuilder();
			return builder;
		}
	}
}
