// Stand-in for the ASCOM Platform's DriverAccess assembly. It stands in for COM activation: the
// driver is made in this process from the public class whose [ProgId] matches, found among the
// loaded assemblies and those in the program's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.DriverAccess
{
    public class AscomDriver
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        protected readonly object Driver;

        public AscomDriver(string progID)
        {
            Type served = Assemblies().SelectMany(Types)
                .FirstOrDefault(t => t.IsPublic && t.GetCustomAttribute<ProgIdAttribute>()?.Value == progID);
            if (served == null)
                throw new COMException("No class is registered for " + progID, REGDB_E_CLASSNOTREG);
            Driver = Activator.CreateInstance(served);
        }

        private static IEnumerable<Assembly> Assemblies()
        {
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
                yield return loaded;
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory)
                .Where(f => f.EndsWith(".dll") || f.EndsWith(".exe")))
            {
                Assembly assembly = null;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException) { }
                if (assembly != null)
                    yield return assembly;
            }
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        /// <summary>Calls the driver's Action late-bound, as COM's IDispatch does.</summary>
        public string Action(string ActionName, string ActionParameters) =>
            (string)Driver.GetType().InvokeMember("Action", BindingFlags.InvokeMethod, null, Driver, new object[] { ActionName, ActionParameters });
    }

    /// <summary>
    /// This stub passes on only these members; the ASCOM DriverAccess CoverCalibrator also offers
    /// MaxBrightness, Description and the other interface members.
    /// </summary>
    public class CoverCalibrator : AscomDriver
    {
        public CoverCalibrator(string progID) : base(progID) { }

        /// <summary>
        /// Each member reaches the driver through this cast, so the served class must implement
        /// ICoverCalibratorV1; the ASCOM DriverAccess calls driver members late-bound by name.
        /// </summary>
        private ICoverCalibratorV1 Device => (ICoverCalibratorV1)Driver;

        public bool Connected
        {
            get => Device.Connected;
            set => Device.Connected = value;
        }

        public CoverStatus CoverState => Device.CoverState;

        public CalibratorStatus CalibratorState => Device.CalibratorState;

        public int Brightness => Device.Brightness;

        public void OpenCover() => Device.OpenCover();

        public void CloseCover() => Device.CloseCover();

        public void HaltCover() => Device.HaltCover();

        public void CalibratorOn(int Brightness) => Device.CalibratorOn(Brightness);

        public void CalibratorOff() => Device.CalibratorOff();

        public void SetupDialog() => Device.SetupDialog();
    }
}
