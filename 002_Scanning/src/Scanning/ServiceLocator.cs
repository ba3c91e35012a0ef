using System;
using Autofac;

namespace Scanning
{
	/// <summary>
	/// The application's container, built by the composition root on first use.
	/// </summary>
	internal static class ServiceLocator
	{
		private static readonly Lazy<IContainer> _container = new Lazy<IContainer>(() => CompositionRoot.Build().Build());

		public static T Resolve<T>()
		{
			return _container.Value.Resolve<T>();
		}

		public static T Resolve<T>(object key)
		{
			return _container.Value.ResolveKeyed<T>(key);
		}

		public static ILifetimeScope BeginLifetimeScope()
		{
			return _container.Value.BeginLifetimeScope();
		}
	}
}
