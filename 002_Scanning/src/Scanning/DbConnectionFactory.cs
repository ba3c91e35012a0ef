/*
 * Creates SQLite connections for the EF context. Each call makes a fresh connection through the
 * "System.Data.SQLite.EF6" provider factory and points it at the database path the manager reports
 * at that moment. It also hooks a handler that turns off synchronous writes whenever the
 * connection opens.
 */
using System.Data.Common;
using System.Data.Entity.Infrastructure;

namespace Scanning
{
    internal sealed class DbConnectionFactory : IDbConnectionProvider
    {
        private readonly IDatabaseManager _dbPathService;

        public DbConnectionFactory(IDatabaseManager dbPathService)
        {
            this._dbPathService = dbPathService;
        }
        
        /// <summary>
        /// Возвращает подключение к базе данных.
        /// </summary>
        /// <returns>Подключение к базе данных.</returns>
        public DbConnection GetConnection()
        {
            var conn = DbProviderFactories.GetFactory("System.Data.SQLite.EF6").CreateConnection();
            // The path is read on every call, so a change of current database affects only
            // connections created afterwards.
            var str = this._dbPathService.CurrentDbPath;

            if (conn != null)
            {
                conn.ConnectionString = $"data source = {str}";
                conn.StateChange += DbConnectionStateChanged;
            }

            return conn;
        }

        private void DbConnectionStateChanged(object sender, System.Data.StateChangeEventArgs e)
        {
            if (e.CurrentState != System.Data.ConnectionState.Open)
                return;

            var conn = (DbConnection) sender;
            var cmd = conn.CreateCommand();

            cmd.CommandText = "PRAGMA synchronous = OFF";
            cmd.ExecuteNonQuery();
        }
    }
}
