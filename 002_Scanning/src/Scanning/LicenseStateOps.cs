using System;
using System.ServiceModel;
using VelneRio.Launcher.WCF;
using VelneRio.Properties;

namespace Scanning
{
    /// <summary>
    /// A channel to the launcher kept open while the app runs; IsReady tells whether it is open.
    /// </summary>
    internal sealed class LicenseState
    {
        public LicenseServiceClient Client { get; set; }

        public bool IsReady { get; set; }
    }

    internal static class LicenseStateOps
    {
        public static LicenseState Create()
        {
            return new LicenseState();
        }

        /// <summary>
        /// Opens the channel to the launcher's pipe; without a launcher listening it stays not ready.
        /// </summary>
        public static void Initialize(LicenseState state)
        {
            state.Client = new LicenseServiceClient(new NetNamedPipeBinding(NetNamedPipeSecurityMode.Transport), new EndpointAddress(Resources.Launcher_LicenceService_ServicePipeUrl));
            try
            {
                state.Client.Open();
                state.IsReady = true;
            }
            catch (Exception)
            {
                state.Client.Abort();
                state.IsReady = false;
            }
        }

        public static bool IsLauncherRunning(LicenseState state)
        {
            try
            {
                return state.Client.IsRunning();
            }
            catch (Exception)
            {
                state.IsReady = false;
                return false;
            }
        }

        /// <summary>
        /// Opens the channel again when it has faulted or closed since.
        /// </summary>
        public static void Refresh(LicenseState state)
        {
            if (state.Client.State == CommunicationState.Opened)
                return;

            state.Client.Abort();
            Initialize(state);
        }

        public static void Release(LicenseState state)
        {
            try
            {
                state.Client.Close();
            }
            catch (Exception)
            {
                state.Client.Abort();
            }
            state.IsReady = false;
        }
    }
}
