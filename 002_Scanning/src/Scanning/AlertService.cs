/*
 * Static relay for alerts: RaiseAlertShown passes an alert to AlertShown subscribers, and Close
 * notifies AlertClosed subscribers; either call does nothing without subscribers.
 */
using System;
using VelneRio.ViewHelper;

namespace Scanning
{
  internal static class AlertService
  {
    public static event Action<Alert> AlertShown;
    public static event Action AlertClosed;

    public static void Close()
    {
      AlertClosed?.Invoke();
    }

    public static void RaiseAlertShown(Alert alert)
    {
      AlertShown?.Invoke(alert);
    }
  }
}
