namespace VelneRio.Models.Project
{
    /// <summary>
    /// A project file that was opened.
    /// </summary>
    internal sealed class ProjectPackModel
    {
        public string Path { get; set; }
    }
}
