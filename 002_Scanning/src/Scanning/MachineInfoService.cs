/*
 * Builds a machine fingerprint by asking WMI for every processor and then the mainboard, appending
 * each returned property value in query order, and hashing the joined text. A null value appends
 * nothing, so a missing serial only shortens the text, while several processors add one id each.
 */
using System.Management;
using System.Text;

namespace Scanning
{
    internal static class MachineInfoService
    {
        /// <summary>
        /// MD5 of the processor ids and the mainboard serial number read through WMI.
        /// </summary>
        public static string HardwareHash()
        {
            var text = new StringBuilder();
            foreach (var query in new[] { "SELECT ProcessorId FROM Win32_Processor", "SELECT SerialNumber FROM Win32_BaseBoard" })
            {
                using (var searcher = new ManagementObjectSearcher(query))
                {
                    foreach (ManagementBaseObject item in searcher.Get())
                    {
                        foreach (var property in item.Properties)
                            text.Append(property.Value);
                    }
                }
            }
            return JsonHasher.ComputeMd5(text.ToString());
        }
    }
}
