/*
 * Saves and opens projects asynchronously by path, each with its own cancel method, and reports
 * progress and errors through events. Saved carries a string and Opened carries a
 * ProjectPackModel, while GetProject returns a ProjectModel directly.
 */
using System;
using VelneRio.Models.Project;

namespace Scanning
{
    interface IProjectStorage
    {
        event Action SaveExists;
        event Action<string> Saved;
        event Action Saving;
        event Action SaveError;
        event Action OpenError;
        event Action<ProjectPackModel> Opened;
        event Action Opening;

        void SaveAsync(string path);

        void CancelSave();

        void OpenAsync(string path);

        void CancelOpen();

        ProjectModel GetProject(string path);
    }
}
