using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Scanning
{
    /// <summary>
    /// The SQLite provider of the crawl database. EF builds no schema there: the tables are made
    /// by the schema initializer.
    /// </summary>
    internal sealed class SpiderDbConfiguration : DbConfiguration
    {
        public SpiderDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetProviderFactoryResolver(new FactoryResolver());
            SetDatabaseInitializer<SpiderDbContext>(null);
        }

        /// <summary>
        /// This build of SQLiteConnection does not name its factory, so it is named here.
        /// </summary>
        private sealed class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
