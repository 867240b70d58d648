/*
 * Exposes a COM-visible cover calibrator that holds no device state of its own: each member looks
 * up the driver for its InstanceID through SharedResources.GetDriver and forwards the call. The
 * instance number comes either from an InstanceIDAttribute on the runtime type or from a
 * constructor argument. That number sets the ProgID, and through SharedResources.GetUniqueDriverId
 * it also sets the client ID used for connect and disconnect. Action handles a fixed set of named
 * actions itself before falling back to the driver's own Action.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

namespace ASCOM.Alnitak.Drivers
{
    /// <summary>
    /// Gives a class the instance number that the parameterless AlnitakInstance constructor reads.
    /// Inherited is false and the lookup also passes false, so a subclass must carry its own
    /// attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class InstanceIDAttribute : Attribute
    {
        /// <summary>
        /// Defaults to 1, the same value the constructor falls back to when no attribute is present
        /// at all.
        /// </summary>
        public int InstanceID { get; set; } = 1;

        public InstanceIDAttribute() { }
        public InstanceIDAttribute(int instanceID) { InstanceID = instanceID; }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AlnitakInstance : ReferenceCountedObjectBase, ICoverCalibratorV1
    {
        internal readonly int InstanceID; // Remembers my instance number
        /// <summary>
        /// Instance 0 keeps the plain ProgID, and any other number is embedded in it, e.g. 2 gives
        /// "ASCOM.JalrobexAlnitak2.CoverCalibrator".
        /// </summary>
        internal static string GetProgIDForInstanceID(int instanceID)
        {
            if (instanceID == 0)
            {
                return "ASCOM.JalrobexAlnitak.CoverCalibrator";
            }
            else
            {
                return $"ASCOM.JalrobexAlnitak{instanceID}.CoverCalibrator";
            }
        }
        /// <summary>
        /// Both constructors replace these initial values, so they only hold until a constructor
        /// body runs.
        /// </summary>
        internal readonly string ProgID = "ASCOM.JalrobexAlnitak.CoverCalibrator";
        internal readonly string ClientID = "AlnitakInstance";
        /// <summary>
        /// Reads the attribute from the actual runtime type, so a derived class tagged
        /// [InstanceID(2)] gets instance 2. An untagged type gets 1, not 0.
        /// </summary>
        public AlnitakInstance()
        {
            var attribute = this.GetType().GetCustomAttribute<InstanceIDAttribute>(false);
            InstanceID = attribute?.InstanceID ?? 1;
            ProgID = GetProgIDForInstanceID(InstanceID);
            // ProgID must be set before this line because the client ID is derived from it.
            ClientID = SharedResources.GetUniqueDriverId(ProgID);
        }

        public AlnitakInstance(int instanceID)
        {
            InstanceID = instanceID;
            ProgID = GetProgIDForInstanceID(InstanceID);
            ClientID = SharedResources.GetUniqueDriverId(ProgID);
        }

        public bool Connected
        {
            get
            {
                // Both checks are needed: the driver may be connected for another client while
                // this client is not registered, and then this object reports false.
                return SharedResources.IsClientConnected(ClientID) && SharedResources.GetDriver(InstanceID).Connected;
            }
            set
            {
                // Only registers or unregisters this client with SharedResources for the instance;
                // the driver is not addressed directly here.
                if (value)
                {
                    SharedResources.ConnectClient(ClientID, InstanceID);
                }
                else
                {
                    SharedResources.DisconnectClient(ClientID, InstanceID);

                }
            }
        }


        public string Description => SharedResources.GetDriver(InstanceID).Description;

        public string DriverInfo => SharedResources.GetDriver(InstanceID).DriverInfo;

        public string DriverVersion => SharedResources.GetDriver(InstanceID).DriverVersion;

        public short InterfaceVersion => SharedResources.GetDriver(InstanceID).InterfaceVersion;

        public string Name => SharedResources.GetDriver(InstanceID).Name;

        public int Brightness => SharedResources.GetDriver(InstanceID).Brightness;

        public int MaxBrightness => SharedResources.GetDriver(InstanceID).MaxBrightness;

        /// <summary>
        /// Builds a new ArrayList from the driver's list on every read.
        /// </summary>
        ArrayList ICoverCalibratorV1.SupportedActions => new ArrayList(SharedResources.GetDriver(InstanceID).SupportedActions.ToList());

        CoverStatus ICoverCalibratorV1.CoverState => SharedResources.GetDriver(InstanceID).CoverState;

        CalibratorStatus ICoverCalibratorV1.CalibratorState => SharedResources.GetDriver(InstanceID).CalibratorState;

        public string Action(string ActionName, string ActionParameters)
        {
            // BrightnessSet, ProductNumber, SerialNumber and FirmwareVersion connect this client
            // as a side effect. LampOn instead throws NotConnectedException when not connected.
            switch (ActionName)
            {
                case "AACmd":
                    SharedResources.GetDriver(InstanceID).KeepLightOn();
                    return string.Empty; // Return string empty just to trigger lively keep alive
                case "BrightnessSet":
                    Connected = true;
                    int brightness;
                    if (int.TryParse(ActionParameters, out brightness))
                    {
                        // Out-of-range values become 0 rather than the nearest limit, so 300 sends
                        // 0. Text that does not parse sends nothing.
                        if (brightness > 255 || brightness < 0) brightness = 0;
                        SharedResources.GetDriver(InstanceID).SetBrightnessWhenOff(brightness);
                    }
                    return string.Empty;

                case "LampOn":
                    if (!Connected) throw new NotConnectedException();
                    SharedResources.GetDriver(InstanceID).LampOn();
                    return string.Empty;

                case "DeviceName":
                    // Instance 0 gets the bare device name; for instance 2 the result is the name
                    // followed by " (2)". DeviceNameRaw always gives the bare name.
                    if (InstanceID == 0) return SharedResources.GetDriver(InstanceID).DeviceName;
                    return $"{SharedResources.GetDriver(InstanceID).DeviceName} ({InstanceID})";


                case "DeviceNameRaw":
                    return SharedResources.GetDriver(InstanceID).DeviceName;


                case "ProductNumber":
                    Connected = true;
                    return SharedResources.GetDriver(InstanceID).ProductNumber.ToString();


                case "COMPort":
                    if (SharedResources.GetDriver(InstanceID).COMPortSaved)
                    {
                        return SharedResources.GetDriver(InstanceID).SavedComPort.ToString();
                    }
                    // Empty when no port has been saved.
                    return string.Empty;


                case "ForceDisconnect":
                    // Removes every client of this instance, not only this one.
                    SharedResources.DisconnectAllClients(InstanceID);
                    return string.Empty;


                case "SerialNumber":
                    Connected = true;
                    return SharedResources.GetDriver(InstanceID).SerialNumber.ToString();


                case "FirmwareVersion":
                    Connected = true;
                    return SharedResources.GetDriver(InstanceID).FirmwareVersion;


                default:
                    // Any other name passes unchanged to the driver.
                    return SharedResources.GetDriver(InstanceID).Action(ActionName, ActionParameters);
            }
        }

        public void CalibratorOff() => SharedResources.GetDriver(InstanceID).CalibratorOff();

        public void CalibratorOn(int Brightness) => SharedResources.GetDriver(InstanceID).CalibratorOn(Brightness);

        public void CloseCover() => SharedResources.GetDriver(InstanceID).CloseCover();

        public void CommandBlind(string Command, bool Raw = false) => SharedResources.GetDriver(InstanceID).CommandBlind(Command, Raw);

        public bool CommandBool(string Command, bool Raw = false) => SharedResources.GetDriver(InstanceID).CommandBool(Command, Raw);

        public string CommandString(string Command, bool Raw = false) => SharedResources.GetDriver(InstanceID).CommandString(Command, Raw);

        /// <summary>
        /// This client is unregistered first, and only then is the instance's driver disposed.
        /// </summary>
        public void Dispose()
        {
            // Properly disconnect this driver's client
            SharedResources.DisconnectClient(ClientID, InstanceID);

            SharedResources.GetDriver(InstanceID).Dispose();
        }

        public void HaltCover() => SharedResources.GetDriver(InstanceID).HaltCover();

        public void OpenCover() => SharedResources.GetDriver(InstanceID).OpenCover();

        public void SetupDialog()
        {
            // The form receives the instance number so it works on this instance's driver, and it
            // is disposed once the modal dialog closes.
            using (var form = new SetupDialogForm(InstanceID))
            {
                form.ShowDialog();
            }
        }
    }
}
