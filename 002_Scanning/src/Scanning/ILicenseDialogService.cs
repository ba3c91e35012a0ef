/*
 * License dialogs that return a nullable bool. ShowCheckingLicense and ShowLicenseError take an
 * optional loadedCallback that defaults to null, and HideCheckingLicense closes the checking
 * dialog.
 */
using System;

namespace Scanning
{
    interface ILicenseDialogService
    {
        bool? ShowCheckingLicense(Action loadedCallback = null);
        void HideCheckingLicense();
        void DirectlyCloseApp();
        bool? ShowLicenseError(string error, Action loadedCallback = null);
        bool? ShowAbsentLauncherMessage();
    }
}
