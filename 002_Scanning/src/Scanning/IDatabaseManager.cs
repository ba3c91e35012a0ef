/*
 * Exposes the current database path, creates a new database, and clears temporary ones.
 */
namespace Scanning
{
    interface IDatabaseManager
    {
        string CurrentDbPath { get; }

        void CreateNew();

        void ClearTempDbs();
    }
}
