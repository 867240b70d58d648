using System;
using System.Collections.Generic;

namespace AlnitakLibrary.Management
{
    /// <summary>Finds the units on the serial ports.</summary>
    public static class Ports
    {
        /// <summary>When set, the scan lists every unit it finds as an XL2.</summary>
        public static bool DefaultToXL2Mode { get; set; }

        /// <summary>The units the last scan found.</summary>
        public static List<DeviceInfo> DeviceCache { get; private set; } = new List<DeviceInfo>();

        /// <summary>
        /// Opens COM1 to COM32 by name, pings each and reads its serial number; a port that does not
        /// open or does not answer is skipped.
        /// </summary>
        public static List<DeviceInfo> GetDevices()
        {
            var found = new List<DeviceInfo>();
            for (int n = 1; n <= 32; n++)
            {
                string name = "COM" + n;
                try
                {
                    using (var link = new DeviceLink(name))
                    {
                        int product = link.Ping();
                        found.Add(new DeviceInfo(name, product, link.Command('N'),
                            DefaultToXL2Mode ? Drivers.XL2 : DeviceInfo.KindOf(product)));
                    }
                }
                catch (Exception) { }
            }
            DeviceCache = found;
            return found;
        }
    }
}
