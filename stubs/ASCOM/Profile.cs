// Stand-in for the ASCOM Platform's Profile: each driver's values live in a text file of
// name=value lines, one file per ProgID, under the user's application data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ASCOM.Utilities
{
    public class Profile
    {
        public string DeviceType { get; set; } = "Telescope";

        private string FileOf(string DriverID) => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ASCOM", "Profile", DeviceType, DriverID + ".txt");

        private Dictionary<string, string> Read(string DriverID)
        {
            string file = FileOf(DriverID);
            if (!File.Exists(file)) return new Dictionary<string, string>();
            return File.ReadAllLines(file).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0], p => p[1]);
        }

        /// <summary>
        /// A missing value gives DefaultValue here without writing it, whereas the ASCOM Profile
        /// also stores the default it returns.
        /// </summary>
        public string GetValue(string DriverID, string Name, string SubKey, string DefaultValue)
        {
            return Read(DriverID).TryGetValue(SubKey == "" ? Name : SubKey + "\\" + Name, out string value) ? value : DefaultValue;
        }

        public void WriteValue(string DriverID, string Name, string Value)
        {
            var values = Read(DriverID);
            values[Name] = Value;
            Directory.CreateDirectory(Path.GetDirectoryName(FileOf(DriverID)));
            File.WriteAllLines(FileOf(DriverID), values.Select(p => p.Key + "=" + p.Value));
        }

        public void Register(string DriverID, string DescriptiveName) => WriteValue(DriverID, "", DescriptiveName);

        public void Unregister(string DriverID) => File.Delete(FileOf(DriverID));
    }
}
