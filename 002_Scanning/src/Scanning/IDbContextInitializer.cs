/*
 * Prepares an Entity Framework DbContext passed in by the caller.
 */
using System.Data.Entity;

namespace Scanning
{
    interface IDbContextInitializer
    {
        void Initialize(DbContext context);
    }
}
