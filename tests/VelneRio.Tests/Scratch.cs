using System;
using Xunit;
using Scanning;
using Autofac;
namespace VelneRio.Tests
{
	public sealed class Scratch
	{
		[Fact] public void Storage() { using (var s = ServiceLocator.BeginLifetimeScope()) { var db = s.Resolve<IWritableDbContext>(); Assert.NotNull(db); } }
	}
}
