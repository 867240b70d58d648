using System;
using System.Linq;
using System.Net;

namespace RalvaLix
{
    /// <summary>Asks the update server for the latest release of a product.</summary>
    public class NewVersionChecker
    {
        /// <summary>
        /// Reads the release list at the address in the UpdateServerUrl setting, one release a line as
        /// "product,version,file" with the file's address relative to the list's, and gives the
        /// product's latest version and the address of its file; false, with the reason in url, when
        /// it cannot.
        /// </summary>
        public bool GetLatestVersionInfo(string productName, out Version version, out string url)
        {
            version = null;
            try
            {
                var list = new Uri(Properties.Settings.Default.UpdateServerUrl);
                string releases;
                using (var client = new WebClient())
                {
                    releases = client.DownloadString(list);
                }
                string[] latest = releases.Split('\n').Select(line => line.Trim().Split(','))
                    .Where(fields => fields.Length == 3 && fields[0] == productName)
                    .OrderByDescending(fields => new Version(fields[1])).FirstOrDefault();
                if (latest == null)
                {
                    url = "The update server lists no release of " + productName + ".";
                    return false;
                }
                version = new Version(latest[1]);
                url = new Uri(list, latest[2]).ToString();
                return true;
            }
            catch (Exception ex)
            {
                url = ex.Message;
                return false;
            }
        }
    }
}
