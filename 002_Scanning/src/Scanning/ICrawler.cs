/*
 * Crawler driven by a ScanModel: Initialize prepares it with or without a start URL, and Start and
 * Pause control the run. Count, pause, finish and progress state are reported through events.
 */
using System;
using System.Windows.Shell;
using VelneRio.Models.Scan;

namespace Scanning
{
    interface ICrawler
    {
        /// <summary>
        /// The error arrives as a Func&lt;String&gt;, so the message text is built only when a
        /// handler invokes it.
        /// </summary>
        event Action<Func<String>> ErrorOccurred;
        event Action<Int32> CountChanged;
        event Action ScanPaused;
        event Action ScanFinished;
        /// <summary>
        /// Progress uses the WPF TaskbarItemProgressState values.
        /// </summary>
        event Action<TaskbarItemProgressState> ProgressStateChanged;

        Uri Seed { get; }
        bool Paused { get; }
        long CrawledURLs { get; }
        long WorkingThreads { get; }

        void Initialize(String url, ScanModel scanModel);

        void Initialize(ScanModel scanModel);

        void Start();

        void Pause();
    }
}
