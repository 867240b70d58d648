using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using ASCOM.Alnitak.Drivers;
using ASCOM.Utilities;
using Microsoft.Win32;

namespace ASCOM.Alnitak
{
    /// <summary>
    /// The COM local server of the driver. /regserver and /unregserver register and remove the served
    /// classes with COM and the ASCOM profile; with no argument it hands COM a class factory per served
    /// class and runs until the last driver object and lock are gone.
    /// </summary>
    public static class LocalServer
    {
        private static int objectCount;
        private static int lockCount;
        private static readonly ManualResetEvent lastGone = new ManualResetEvent(false);

        /// <summary>The public subclasses of AlnitakInstance that carry a ProgID.</summary>
        internal static IEnumerable<Type> ServedClasses => typeof(LocalServer).Assembly.GetTypes()
            .Where(t => t.IsPublic && t.IsSubclassOf(typeof(AlnitakInstance)) && t.GetCustomAttribute<ProgIdAttribute>() != null);

        public static void IncrementObjectCount() => Interlocked.Increment(ref objectCount);

        public static void DecrementObjectCount()
        {
            Interlocked.Decrement(ref objectCount);
            ExitIf();
        }

        public static void IncrementLockCount() => Interlocked.Increment(ref lockCount);

        public static void DecrementLockCount()
        {
            Interlocked.Decrement(ref lockCount);
            ExitIf();
        }

        /// <summary>Lets Main end once neither a driver object nor a lock is left.</summary>
        private static void ExitIf()
        {
            if (objectCount <= 0 && lockCount <= 0)
                lastGone.Set();
        }

        [STAThread]
        public static int Main(string[] args)
        {
            switch (args.FirstOrDefault()?.TrimStart('/', '-').ToLowerInvariant())
            {
                case "regserver":
                    Register();
                    return 0;
                case "unregserver":
                    Unregister();
                    return 0;
            }

            var factories = ServedClasses.Select(t => new ClassFactory(t)).ToList();
            try
            {
                factories.ForEach(f => f.RegisterClassObject());
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("COM did not take the class factories: " + ex.Message);
                return 1;
            }
            // Released objects are counted off by their finalizers, so the collector runs while waiting.
            while (!lastGone.WaitOne(TimeSpan.FromSeconds(10)))
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            factories.ForEach(f => f.RevokeClassObject());
            return 0;
        }

        private static string DescriptionOf(Type served)
        {
            int instanceID = served.GetCustomAttribute<InstanceIDAttribute>(false)?.InstanceID ?? 1;
            return "Alnitak CoverCalibrator" + (instanceID == 0 ? "" : " " + instanceID);
        }

        private static void Register()
        {
            string server = Assembly.GetExecutingAssembly().Location;
            foreach (Type served in ServedClasses)
            {
                string clsid = served.GUID.ToString("B").ToUpperInvariant();
                string progID = Marshal.GenerateProgIdForType(served);
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid))
                {
                    key.SetValue(null, DescriptionOf(served));
                    key.CreateSubKey("LocalServer32").SetValue(null, server);
                    key.CreateSubKey("ProgId").SetValue(null, progID);
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progID))
                {
                    key.SetValue(null, DescriptionOf(served));
                    key.CreateSubKey("CLSID").SetValue(null, clsid);
                }
                new Profile { DeviceType = "CoverCalibrator" }.Register(progID, DescriptionOf(served));
                Console.WriteLine("Registered " + progID + " " + clsid);
            }
        }

        private static void Unregister()
        {
            foreach (Type served in ServedClasses)
            {
                string progID = Marshal.GenerateProgIdForType(served);
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + served.GUID.ToString("B").ToUpperInvariant(), false);
                Registry.ClassesRoot.DeleteSubKeyTree(progID, false);
                new Profile { DeviceType = "CoverCalibrator" }.Unregister(progID);
                Console.WriteLine("Unregistered " + progID);
            }
        }
    }
}
