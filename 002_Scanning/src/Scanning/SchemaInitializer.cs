using System;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace Scanning
{
    /// <summary>
    /// Makes the tables of the context's entity mappings that its database file lacks: each new
    /// crawl deletes the file and starts again at the same path.
    /// </summary>
    internal sealed class SchemaInitializer : IDbContextInitializer
    {
        private static readonly object Lock = new object();

        public void Initialize(DbContext context)
        {
            var workspace = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
            lock (Lock)
            {
                foreach (var set in workspace.GetItems<EntityContainer>(DataSpace.SSpace).SelectMany(container => container.BaseEntitySets.OfType<EntitySet>()))
                    context.Database.ExecuteSqlCommand(GetCreateTable(set));
            }
        }

        private static string GetCreateTable(EntitySet set)
        {
            var keys = set.ElementType.KeyMembers.Select(member => member.Name).ToList();
            var columns = set.ElementType.Properties.Select(property =>
            {
                var column = $"\"{property.Name}\" ";
                // A single whole-number key is the row id, which SQLite numbers itself.
                if (keys.Count == 1 && keys[0] == property.Name && IsInteger(property.TypeName))
                    return column + "INTEGER PRIMARY KEY";
                return column + property.TypeName + (property.Nullable ? string.Empty : " NOT NULL");
            }).ToList();
            if (keys.Count > 1 || !columns.Any(column => column.EndsWith("PRIMARY KEY")))
                columns.Add($"PRIMARY KEY ({string.Join(", ", keys.Select(key => $"\"{key}\""))})");
            return $"CREATE TABLE IF NOT EXISTS \"{set.Table ?? set.Name}\" ({string.Join(", ", columns)})";
        }

        private static bool IsInteger(string typeName)
        {
            return typeName.IndexOf("int", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
