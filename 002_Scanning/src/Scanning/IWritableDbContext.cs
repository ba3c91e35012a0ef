/*
 * Extends the read-only context with adding an entity, clearing an entity type, and Push.
 */
namespace Scanning
{
    interface IWritableDbContext : IReadOnlyDbContext
    {
        void Add<T>(T entity) where T : class;
        void Clear<T>() where T : class;
        void Push();
    }
}
