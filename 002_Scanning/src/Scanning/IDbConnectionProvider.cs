/*
 * Hands out a System.Data.Common DbConnection, so callers depend only on the base type.
 */
using System.Data.Common;

namespace Scanning
{
    interface IDbConnectionProvider
    {
        DbConnection GetConnection();
    }
}
