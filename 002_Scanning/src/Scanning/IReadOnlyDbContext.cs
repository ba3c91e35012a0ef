/*
 * Disposable context exposing IQueryable queries for any class entity type.
 */
using System;
using System.Linq;

namespace Scanning
{
    interface IReadOnlyDbContext : IDisposable
    {
        IQueryable<TEntity> Query<TEntity>() where TEntity : class;
    }
}
