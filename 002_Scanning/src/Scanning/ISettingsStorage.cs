/*
 * Initialize takes a file name and a local-data flag. Save stores any object, and Get<T> returns a
 * T that has a parameterless constructor.
 */
namespace Scanning
{
    interface ISettingsStorage
    {
        string FilePath { get; }

        void Initialize(string fileName, bool isLocalData);

        void Save(object settings);

        T Get<T>() where T : new();
    }
}
