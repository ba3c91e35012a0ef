// Stand-in launcher (another program, not part of this repository): hosts the service VelneRio
// calls on the named-pipe address of App.config's ServicePipeUrl until Enter is pressed.
using System;
using System.Configuration;
using System.ServiceModel;

namespace Launcher
{
    internal static class Program
    {
        private static void Main()
        {
            var address = ConfigurationManager.AppSettings["ServicePipeUrl"];
            using (var host = new ServiceHost(new LauncherService()))
            {
                host.AddServiceEndpoint(typeof(ICommunicationService), new NetNamedPipeBinding(NetNamedPipeSecurityMode.Transport), address);
                host.Open();
                Console.WriteLine("Stand-in launcher listening on " + address + "; press Enter to stop.");
                Console.ReadLine();
            }
        }
    }
}
