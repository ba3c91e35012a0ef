using System;
using VelneRio.Models.Types;

namespace VelneRio.Models.Project
{
    /// <summary>
    /// The description saved with a crawl project: what was crawled, when, and how far it got.
    /// Version is the project format; 0 means the file could not be read.
    /// </summary>
    internal sealed class ProjectModel
    {
        public string Name { get; set; }

        public string Domain { get; set; }

        public string RootName { get; set; }

        public string URL { get; set; }

        public ScanType ScanType { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public TimeSpan ScanTime { get; set; }

        public int CrawledURLs { get; set; }

        public int ResultCount { get; set; }

        public bool IsComplete { get; set; }

        public int Version { get; set; }
    }
}
