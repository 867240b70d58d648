using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AlnitakLibrary;
using ASCOM.Alnitak.Drivers;

namespace ASCOM.Alnitak
{
    /// <summary>
    /// What the driver objects of the server share: one driver per instance number, and the clients
    /// that asked to connect. The unit is opened when the first client of an instance connects and
    /// closed when the last one leaves.
    /// </summary>
    public static class SharedResources
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<int, AlnitakDriver> drivers = new Dictionary<int, AlnitakDriver>();
        private static readonly Dictionary<string, int> clients = new Dictionary<string, int>();
        private static int lastClient;

        /// <summary>A client id of its own for every driver object, made from its ProgID.</summary>
        public static string GetUniqueDriverId(string progID) => progID + "#" + Interlocked.Increment(ref lastClient);

        public static AlnitakDriver GetDriver(int instanceID)
        {
            lock (sync)
            {
                if (!drivers.TryGetValue(instanceID, out AlnitakDriver driver))
                {
                    driver = new AlnitakDriver(AlnitakInstance.GetProgIDForInstanceID(instanceID));
                    drivers[instanceID] = driver;
                }
                return driver;
            }
        }

        public static bool IsClientConnected(string clientID)
        {
            lock (sync)
            {
                return clients.ContainsKey(clientID);
            }
        }

        public static void ConnectClient(string clientID, int instanceID)
        {
            lock (sync)
            {
                GetDriver(instanceID).Connected = true;
                clients[clientID] = instanceID;
            }
        }

        public static void DisconnectClient(string clientID, int instanceID)
        {
            lock (sync)
            {
                if (clients.Remove(clientID) && !clients.ContainsValue(instanceID))
                {
                    GetDriver(instanceID).Connected = false;
                }
            }
        }

        public static void DisconnectAllClients(int instanceID)
        {
            lock (sync)
            {
                foreach (string clientID in clients.Where(c => c.Value == instanceID).Select(c => c.Key).ToList())
                {
                    clients.Remove(clientID);
                }
                GetDriver(instanceID).Connected = false;
            }
        }
    }
}
