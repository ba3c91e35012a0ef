/*
 * Turns a saved ProjectModel into display-ready values for a project information view. The
 * constructor that takes a project copies its name, domain, start address, dates, scan time and
 * counts. It also turns the scan type and completion state into localized text from the resources,
 * and sets two flags: one for project version above 3 and one for scans that start from a single
 * address. The parameterless constructor leaves every property at its default and OpenStartURL
 * null. The command opens StartURL and ignores any failure.
 */
using VelneRio.Models.Project;
using System;
using VelneRio.Properties;
using System.Windows.Input;
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class ProjectInfoViewModel : ObservableViewModel
    {
        /// <summary>
        /// Created only by the project constructor; after the parameterless constructor it stays
        /// null.
        /// </summary>
        public ICommand OpenStartURL { get; private set; }

        public ProjectInfoViewModel() 
        {
        }

        public ProjectInfoViewModel(ProjectModel project)
        {
            // Only this constructor wires the command, so the same view model built without a
            // project has no action behind it.
            OpenStartURL = new RelayCommand(_OpenStartURLCommand);
            Name = project.Name;
            Domain = project.Domain;
            StartURL = project.URL;
            StartDate = project.StartDate;
            EndDate = project.EndDate;
            ScanTime = project.ScanTime;
            CrawledURLs = project.CrawledURLs;
            ResultCount = project.ResultCount;
            // The key is built from the scan type's name, so a CustomList type looks up
            // "CrawlingMode_ListBoxItem_CustomList"; ResourceManager.GetString returns null when
            // no resource has that key.
            ScanType = Resources.ResourceManager.GetString($"CrawlingMode_ListBoxItem_{project.ScanType}");
            // A finished project shows the Complete text; any other project shows the Suspended
            // text.
            State = project.IsComplete ? Resources.OpenProject_TextBlock_Complete : Resources.OpenProject_TextBlock_Suspended;
            // The comparison is strict, so a version 3 project gives false and only later versions
            // give true.
            IsMore_v3 = project.Version > 3;
            // A custom list has no single start address.
            ForOneURL = project.ScanType != VelneRio.Models.Types.ScanType.CustomList;
        }

        private String _name;
        public String Name
        {
            get => _name;
            set => this.SetProperty(ref _name, value, nameof(Name), null);
        }

        private String _domain;
        public String Domain
        {
            get => _domain;
            set => this.SetProperty(ref _domain, value, nameof(Domain), null);
        }

        private String _startURL;
        public String StartURL
        {
            get => _startURL;
            set => this.SetProperty(ref _startURL, value, nameof(StartURL), null);
        }

        private DateTime _startDate;
        public DateTime StartDate
        {
            get => _startDate;
            set => this.SetProperty(ref _startDate, value, nameof(StartDate), null);
        }

        private DateTime _endDate;
        public DateTime EndDate
        {
            get => _endDate;
            set => this.SetProperty(ref _endDate, value, nameof(EndDate), null);
        }

        private TimeSpan _scanTime;
        public TimeSpan ScanTime
        {
            get => _scanTime;
            set => this.SetProperty(ref _scanTime, value, nameof(ScanTime), null);
        }

        private String _state;
        public String State {
            get => _state;
            set => this.SetProperty(ref _state, value, nameof(State), null);
        }

        /// <summary>
        /// Copied from the project in the constructor.
        /// </summary>
        private Int32 _crawledURLs;
        public Int32 CrawledURLs
        {
            get => _crawledURLs;
            set => this.SetProperty(ref _crawledURLs, value, nameof(CrawledURLs), null);
        }

        private Int32 _resultCount;
        public Int32 ResultCount
        {
            get => _resultCount;
            set => this.SetProperty(ref _resultCount, value, nameof(ResultCount), null);
        }

        private String _scanType;
        public String ScanType
        {
            get => _scanType;
            set => this.SetProperty(ref _scanType, value, nameof(ScanType), null);
        }

        /// <summary>
        /// Neither constructor assigns this, so it stays null unless set from outside.
        /// </summary>
        private Version _appVersion;
        public Version AppVersion
        {
            get => _appVersion;
            set => SetProperty(ref _appVersion, value, nameof(AppVersion), null);
        }

        private Boolean _isMore_v3;
        public Boolean IsMore_v3
        {
            get => _isMore_v3;
            set => SetProperty(ref _isMore_v3, value, nameof(IsMore_v3), null);
        }

        private Boolean _forOneURL;
        public Boolean ForOneURL
        {
            get => _forOneURL;
            set => this.SetProperty(ref _forOneURL, value, nameof(ForOneURL), null);
        }

        /// <summary>
        /// The empty catch makes a failed open end quietly, whether StartURL is null, malformed or
        /// cannot be launched, so no exception leaves the command.
        /// </summary>
        private void _OpenStartURLCommand(Object value) {
            try
            {
                GoUrl(StartURL);
            }
            catch {}
        }


    }
}
