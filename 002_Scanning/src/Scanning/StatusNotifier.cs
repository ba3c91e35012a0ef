/*
 * Keeps the current AppStatus and raises StatusMessageChanged with a resource string keyed by it;
 * SetStatus raises only when the status changes, Refresh re-raises unconditionally.
 */
using System;

using VelneRio.Properties;

using VelneRio.ViewHelper;

namespace Scanning {
	internal static class StatusNotifier {
		public static event Action<string> StatusMessageChanged;
		static AppStatus currentStatus;
		public static AppStatus Status {
			get {
				return currentStatus;
			}
			private set {
				currentStatus = value;
			}
		}
		public static void SetStatus(
			AppStatus status) {
			// Repeating the current status raises nothing.
			if (Status == status) {
				return;
			}
			Status = status;
			RaiseStatusChanged();

		}
		public static void Refresh() {
			RaiseStatusChanged();
		}
		static void RaiseStatusChanged() {
			InvokeOnDispatcher(
				delegate {
					EventInvoker.Raise(StatusMessageChanged, Resources.ResourceManager.GetString(StringTable.a(9956) + Status));
				});
		}
		static void InvokeOnDispatcher(
			Action action) {
			// If GridLoader.a() returns null, no message is raised, though Status stays updated.
			if (GridLoader.a() == null) {
				return;
			}
			OrderLoader.a(NetLoader.a(GridLoader.a()), action);
		}
	}
}
