/*
 * Starts the desktop application and sets up process-wide state. Main registers a handler for
 * unhandled exceptions and takes a system-wide semaphore. It records the first command-line
 * argument that names an existing file. Only when the semaphore is locked does it build the App,
 * run Initialize and hand the view model and main window to LicenseManager. Otherwise it only
 * shows a message if a file was given. Initialize changes networking, registry, Uri parsing,
 * tooltip and culture settings for the whole process. Both exception paths lead to Error, which
 * reports the innermost exception and ends the process. COM exceptions on the dispatcher are the
 * one exception; they are shown and then handled.
 */
using VelneRio.Models.Settings;
using Scanning;
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using Xceed.Wpf.DataGrid;

namespace VelneRio
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	internal sealed partial class App
	{
		/// <summary>
		/// This field is assigned only in the main-instance branch of Main. OnSessionEnding reads
		/// it only after checking _isMainApp, so a secondary instance never touches it.
		/// </summary>
		private static MainViewModel _mainViewModel;
		private static bool _isMainApp;

		[STAThread]
		private static void Main(string[] args)
		{
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			// Everything inside the block runs while the semaphore object is alive, including the
			// LicenseManager.Initialize call. The object is disposed when Main returns.
			using (var semaphore = new SystemWideSemaphore(VelneRio.Properties.Resources.App_SystemWideSemaphore_VelneRio_4_1_1_354))
			{
				// The path is stored before the lock check, so a second instance can still use it
				// to decide whether to show its message.
				string path = ParseArgs(args);
				RuntimeSettings.PathToFile = path;
				if (semaphore.IsLocked)
				{
					_isMainApp = true;
					LicenseManager.ReportShown();
					// Software-only rendering is set process-wide before any window is created.
					RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
					var app = new App();
					app.InitializeComponent();
					// Initialize runs after InitializeComponent and before the view model is
					// resolved, so the services and culture it sets up are in place when the main
					// window is built.
					app.Initialize();
					_mainViewModel = ServiceLocator.Resolve<MainViewModel>();
					LicenseManager.Initialize(_mainViewModel, app, new VelneRio.Views.Windows.MainWindow(_mainViewModel));
					return;
				}

				// A second instance started with no existing file argument exits without any
				// message.
				if (!String.IsNullOrEmpty(RuntimeSettings.PathToFile))
				{
					MessageBox.Show(VelneRio.Properties.Resources.MessageBox_TextBlock_CannotRunAppForProject);
				}
			}
		}

		/// <summary>
		/// If ExceptionObject is not an Exception, the as-cast gives null and Error returns without
		/// doing anything.
		/// </summary>
		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Error(e.ExceptionObject as Exception);
		}

		/// <summary>
		/// This stays false until OnSessionEnding sets it, and only the main instance ever sets it.
		/// </summary>
		public static bool CanClose { get; private set; }

		protected override void OnStartup(StartupEventArgs e)
		{
			ThreadRef.SetCurrent(VelneRio.Properties.Resources.MethodName_Main);
			base.OnStartup(e);
		}

		protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
		{
			base.OnSessionEnding(e);
			if (!_isMainApp)
			{
				return;
			}

			// When ConfirmClose returns false, e.Cancel asks Windows to stop the session from
			// ending.
			CanClose = _mainViewModel.ConfirmClose();
			if (!CanClose)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// The arguments are checked in order, and the first one for which File.Exists is true is
		/// returned. For example, with {"-flag", "C:\\p.nspj"} where only the second exists, the
		/// second is returned. Directories and missing files are skipped, and no match returns
		/// null.
		/// </summary>
		private static string ParseArgs(string[] args)
		{
			int index = 0;
			while (index < args.Length)
			{
				string path = args[index];
				if (File.Exists(path))
				{
					return path;
				}

				++index;
			}

			return null;
		}

		private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			// A COM exception is marked handled and shown, and the application keeps running.
			// Every other exception goes to Error, which exits.
			var comException = e.Exception as COMException;
			if (comException != null)
			{
				e.Handled = true;
				MessageBox.Show(e.Exception.Message, VelneRio.Properties.Resources.Warning_App_TextBlock_NotSaveCopyOfProject, MessageBoxButton.OK, MessageBoxImage.Hand);
				return;
			}

			Error(e.Exception);
		}

		private static void Error(Exception exception)
		{
			if (exception == null)
			{
				return;
			}

			// The chain is walked down to the innermost exception, so a wrapper such as
			// TargetInvocationException reports the type of the exception inside it.
			while (exception.InnerException != null)
			{
				exception = exception.InnerException;
			}

			LicenseManager.Error(exception.GetType().ToString());
			// If resolving ExportModule or showing the warning throws, a plain MessageBox is shown
			// instead. The report and the exit still follow.
			try
			{
				ServiceLocator.Resolve<ExportModule>().ShowWarning(() => VelneRio.Properties.Resources.Warning_App_TextBlock_ErrorOccurred, null, false);
			}
			catch (Exception)
			{
				MessageBox.Show(VelneRio.Properties.Resources.MessageBox_TextBlock_UnhandledException);
			}

			LicenseManager.ReportClosed();
			// The process exits with code 0 even on this error path.
			Environment.Exit(0);
		}

		public void Initialize()
		{
			PrepareCertificates();
			EnsureRegistryValues();
			AllowUriWithPercentageInPath();
			WarmUpStorage();
			PreparePriorityToolTips();
			InitializeCulture();
		}

		private void PrepareCertificates()
		{
			// These settings apply to the whole process: at least 25 worker and 25 I/O pool
			// threads, and up to 1000 connections per endpoint. With an idle time of 0, idle
			// connections are not kept for reuse.
			ThreadPool.SetMinThreads(25, 25);
			ServicePointManager.DefaultConnectionLimit = 1000;
			ServicePointManager.ServerCertificateValidationCallback = delegate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors)
			{
				return true;
			};
			ServicePointManager.SecurityProtocol =
				SecurityProtocolType.Ssl3 |
				SecurityProtocolType.Tls |
				SecurityProtocolType.Tls11 |
				SecurityProtocolType.Tls12;
			ServicePointManager.MaxServicePointIdleTime = 0;
			// Clearing the gestures removes the keyboard shortcuts that start and cancel editing
			// in the Xceed DataGrid.
			DataGridCommands.BeginEdit.InputGestures.Clear();
			DataGridCommands.CancelEdit.InputGestures.Clear();
		}

		private void EnsureRegistryValues()
		{
			// Writing under LocalMachine needs administrator rights, so non-admin runs skip this
			// step entirely.
			if (!IsRunAsAdministrator())
			{
				return;
			}

			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(VelneRio.Properties.Resources.Registry_DesktopSearch);
			if (registryKey != null)
			{
				object value = registryKey.GetValue(VelneRio.Properties.Resources.Registry_Start);
				// A DWORD 0 is written only when the value is absent. Existing values are left as
				// they are, and a missing key is skipped.
				if (value == null)
				{
					Registry.LocalMachine.OpenSubKey(VelneRio.Properties.Resources.Registry_DesktopSearch, true).SetValue(VelneRio.Properties.Resources.Registry_Start, 0, RegistryValueKind.DWord);
				}
			}

			if (Registry.LocalMachine.OpenSubKey(VelneRio.Properties.Resources.Registry_ClickOnce) != null)
			{
				if (Registry.LocalMachine.OpenSubKey(VelneRio.Properties.Resources.Registry_ClickOnce).GetValue(VelneRio.Properties.Resources.Registry_Start) == null)
				{
					Registry.LocalMachine.OpenSubKey(VelneRio.Properties.Resources.Registry_ClickOnce, true).SetValue(VelneRio.Properties.Resources.Registry_Start, 0, RegistryValueKind.DWord);
				}
			}
		}

		private void AllowUriWithPercentageInPath()
		{
			new Uri(VelneRio.Properties.Resources.Uri_Scheme_Default_Port_80, UriKind.Absolute);
			Type uriType = typeof(Uri);
			// The field names come from resources and are set by reflection. If a name does not
			// exist, InvokeMember throws, and the exception leaves Initialize.
			uriType.InvokeMember(VelneRio.Properties.Resources.Uri_FieldName_IdnScope, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.SetField, null, null, new object[] { UriIdnScope.All });
			uriType.InvokeMember(VelneRio.Properties.Resources.Uri_FieldName_IriParsing, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.SetField, null, null, new object[] { true });
		}

		private void InitializeCulture()
		{
			ICultureService cultureService = ServiceLocator.Resolve<ICultureService>();
			string language = RoamingSettings.Get.Language;
			// Precedence is the stored roaming language, then LicenseManager.GetCulture, then the
			// culture service's current value. A fallback result is saved back, so the next start
			// reads it from roaming settings.
			if (String.IsNullOrEmpty(language))
			{
				language = LicenseManager.GetCulture();
				if (String.IsNullOrEmpty(language))
				{
					language = cultureService.GetCurrent();
				}

				RoamingSettings.Get.Language = language;
			}

			cultureService.SetCulture(language);
		}

		private bool IsRunAsAdministrator()
		{
			WindowsIdentity wi = WindowsIdentity.GetCurrent();
			WindowsPrincipal wp = new WindowsPrincipal(wi);
				
			return wp.IsInRole(WindowsBuiltInRole.Administrator);
		}

		private void WarmUpStorage()
		{
			// The task is started and not awaited, so an exception inside it stays in the task and
			// does not reach the dispatcher handler.
			Task.Factory.StartNew(() => ServiceLocator.Resolve<ICrawlingStorage>().WarmingUp());
		}

		private void PreparePriorityToolTips()
		{
			// Overriding the metadata on DependencyObject sets a 60000 ms (60 s) tooltip duration
			// for every element that does not set its own value.
			ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(DependencyObject), new FrameworkPropertyMetadata(60000));
		}
	}
}
