/*
 * Backs the about dialog. The constructor wires four commands, reads the running build's version
 * and its display text, and builds the release history once. GetLogs pairs each hard-coded version
 * with a resource text, which GetChanges splits into change lines, and returns the notes sorted
 * newest version first. Three commands pass resource-held addresses to the inherited GoUrl. The
 * fourth resolves a NewVersionViewModel and shows it in a NewVersionDialog. Because the history is
 * built in the constructor, an empty release text makes creating the view model itself throw.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using VelneRio.Core;
using VelneRio.Views.Dialogs;
using Resources = VelneRio.Properties.Resources;

#endregion

namespace Scanning
{
    internal sealed class AboutViewModel : DialogViewModel
    {
        /// <summary>
        /// These back the read-only properties below. They are set only in the constructor, through
        /// private setters that assign directly, so unlike SetProperty-based properties they raise
        /// no change notification.
        /// </summary>
        private Version _version;
        private string _versionText;
        private List<ReleaseNote> _logs;

        /// <summary>
        /// Each of these handlers ignores its command parameter and opens a fixed address.
        /// </summary>
        public ICommand WebsiteDeveloperUrlCommand { get; private set; }
        public ICommand AppWebsiteUrlCommand { get; private set; }
        public ICommand CommunityUrlCommand { get; private set; }

        /// <summary>
        /// This command shows a dialog rather than opening an address.
        /// </summary>
        public ICommand NewVersionDialogUrlCommand { get; private set; }

        public Version Version
        {
            get { return _version; }
            private set { _version = value; }
        }
        public string VersionText
        {
            get { return _versionText; }
            private set { _versionText = value; }
        }
        public List<ReleaseNote> Logs 
        {
            get { return _logs; } 
            private set { _logs = value; } 
        }

        public AboutViewModel()
        {
            WebsiteDeveloperUrlCommand = new RelayCommand(OnWebsiteDeveloperUrlCommandExecuted);
            AppWebsiteUrlCommand = new RelayCommand(OnAppWebsiteUrlCommandExecuted);
            CommunityUrlCommand = new RelayCommand(OnCommunityUrlCommandExecuted);

            NewVersionDialogUrlCommand = new RelayCommand(OnNewVersionDialogUrlCommandCommandExecuted);

            // Version must be assigned before VersionText, which is formatted from it; swapping
            // these lines would format a Version that is still null.
            Version = BuildHelper.GetVersion();
            VersionText = Version.ToFullStringWithoutRevision();
            // Every release resource is read and split here, when the view model is created.
            // GetChanges throws on an empty text, so one bad resource makes construction fail.
            Logs = GetLogs();
        }

        /// <summary>
        /// Each entry pairs a date, a version and the lines of one release resource. A new release
        /// can be added as another entry in any position, because the list is sorted by version
        /// before it is returned.
        /// </summary>
        public List<ReleaseNote> GetLogs()
        {
            var lst = new List<ReleaseNote>();

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 11, 8),
                Version = new Version(2, 1, 1, 2),
                Changes = GetChanges(Resources.Release_2_1_1_2)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 10, 19),
                Version = new Version(2, 1, 1, 1),
                Changes = GetChanges(Resources.Release_2_1_1_1)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 10, 6),
                Version = new Version(2, 1, 1, 0),
                Changes = GetChanges(Resources.Release_2_1_1_0)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 9, 29),
                Version = new Version(2, 1, 0, 9),
                Changes = GetChanges(Resources.Release_2_1_0_9)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 9, 27),
                Version = new Version(2, 1, 0, 8),
                Changes = GetChanges(Resources.Release_2_1_0_8)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 9, 20),
                Version = new Version(2, 1, 0, 7),
                Changes = GetChanges(Resources.Release_2_1_0_7)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 9, 1),
                Version = new Version(2, 1, 0, 6),
                Changes = GetChanges(Resources.Release_2_1_0_6)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 8, 23),
                Version = new Version(2, 1, 0, 5),
                Changes = GetChanges(Resources.Release_2_1_0_5)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 8, 18),
                Version = new Version(2, 1, 0, 4),
                Changes = GetChanges(Resources.Release_2_1_0_4)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 8, 10),
                Version = new Version(2, 1, 0, 3),
                Changes = GetChanges(Resources.Release_2_1_0_3)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 8, 8),
                Version = new Version(2, 1, 0, 2),
                Changes = GetChanges(Resources.Release_2_1_0_2)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 8, 5),
                Version = new Version(2, 1, 0, 1),
                Changes = GetChanges(Resources.Release_2_1_0_1)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 8, 3),
                Version = new Version(2, 1, 0, 0),
                Changes = GetChanges(Resources.Release_2_1_0_0)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 5, 25),
                Version = new Version(2, 0, 3, 1),
                Changes = GetChanges(Resources.Release_2_0_3_1)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 5, 24),
                Version = new Version(2, 0, 3, 0),
                Changes = GetChanges(Resources.Release_2_0_3_0)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 5, 10),
                Version = new Version(2, 0, 1, 0),
                Changes = GetChanges(Resources.Release_2_0_1_0)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 4, 1),
                Version = new Version(2, 0, 0, 42),
                Changes = GetChanges(Resources.Release_2_0_0_42)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 3, 31),
                Version = new Version(2, 0, 0, 41),
                Changes = GetChanges(Resources.Release_2_0_0_41)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 3, 23),
                Version = new Version(2, 0, 0, 40),
                Changes = GetChanges(Resources.Release_2_0_0_40)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 3, 18),
                Version = new Version(2, 0, 0, 39),
                Changes = GetChanges(Resources.Release_2_0_0_39)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 2, 25),
                Version = new Version(2, 0, 0, 38),
                Changes = GetChanges(Resources.Release_2_0_0_38)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 2, 23),
                Version = new Version(2, 0, 0, 37),
                Changes = GetChanges(Resources.Release_2_0_0_37)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 2, 20),
                Version = new Version(2, 0, 0, 36),
                Changes = GetChanges(Resources.Release_2_0_0_36)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 2, 15),
                Version = new Version(2, 0, 0, 35),
                Changes = GetChanges(Resources.Release_2_0_0_35)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 2, 8),
                Version = new Version(2, 0, 0, 34),
                Changes = GetChanges(Resources.Release_2_0_0_34)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 1, 15),
                Version = new Version(2, 0, 0, 33),
                Changes = GetChanges(Resources.Release_2_0_0_33)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 1, 12),
                Version = new Version(2, 0, 0, 32),
                Changes = GetChanges(Resources.Release_2_0_0_32)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 1, 8),
                Version = new Version(2, 0, 0, 31),
                Changes = GetChanges(Resources.Release_2_0_0_31)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 1, 6),
                Version = new Version(2, 0, 0, 30),
                Changes = GetChanges(Resources.Release_2_0_0_30)
            });

            lst.Add(new ReleaseNote
            {
                Date = new DateTime(2016, 1, 5),
                Version = new Version(2, 0, 0, 29),
                Changes = GetChanges(Resources.Release_2_0_0_29)
            });

            return lst.OrderByDescending(x => x.Version).ToList();
        }

        /// <summary>
        /// Turns one release resource text into the array of its change lines.
        /// </summary>
        private string[] GetChanges(string changes)
        {
            // Empty text is rejected with an exception rather than yielding a note with no
            // changes.
            if (changes.IsEmpty())
            {
                throw new Exception(Resources.Exception_about_app_string_isEmpty_or_null);
            }
            // Splits on both the platform newline and the Resources.OS_NewLine_With_Rash
            // separator, dropping empty pieces. With Environment.NewLine as \r\n, "A\r\n\r\nB"
            // yields two lines, A and B, because the empty piece between the two breaks is
            // removed.
            return changes.Split(new[] { Environment.NewLine, Resources.OS_NewLine_With_Rash }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The view model comes from the service locator rather than being constructed here, and
        /// the inherited ShowDialog then displays it in its dialog.
        /// </summary>
        private void OnNewVersionDialogUrlCommandCommandExecuted(object p)
        {
            var viewModel = ServiceLocator.Resolve<NewVersionViewModel>();
            ShowDialog(new NewVersionDialog(viewModel), false);
        }
        /// <summary>
        /// Each URL handler ignores its parameter and hands one resource-held address to the
        /// inherited GoUrl.
        /// </summary>
        private void OnWebsiteDeveloperUrlCommandExecuted(object p)
        {
            GoUrl(Resources.URL_OfficialWebsite);
        }
        private void OnAppWebsiteUrlCommandExecuted(object p)
        {
            GoUrl(Resources.URL_About_AppPage);
        }
        private void OnCommunityUrlCommandExecuted(object p)
        {
            GoUrl(Resources.URL_Community);
        }
    }
}
