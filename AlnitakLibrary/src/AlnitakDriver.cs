using System;
using System.Reflection;
using AlnitakLibrary.Management;
using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

namespace AlnitakLibrary
{
    /// <summary>
    /// The CoverCalibrator driver of one instance. The unit chosen in the setup dialog (port, serial
    /// number, kind) is kept in the ASCOM profile under the instance's ProgID, and every device call
    /// goes to that unit over one serial link.
    /// </summary>
    public class AlnitakDriver
    {
        private readonly string progID;
        private readonly Profile profile = new Profile { DeviceType = "CoverCalibrator" };
        private DeviceLink link;

        public AlnitakDriver(string progID)
        {
            this.progID = progID;
            SavedComPort = profile.GetValue(progID, "COM Port", "", "");
            SerialNumber = profile.GetValue(progID, "Serial Number", "", "");
            DriverType = (Drivers)Enum.Parse(typeof(Drivers), profile.GetValue(progID, "Driver Type", "", nameof(Drivers.FlipFlat)));
        }

        public string Description => "Alnitak cover/calibrator";

        public string DriverInfo => "ASCOM CoverCalibrator driver for Alnitak units, version " + DriverVersion;

        public string DriverVersion
        {
            get
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                return version.Major + "." + version.Minor;
            }
        }

        public short InterfaceVersion => 1;

        public string Name => "Alnitak CoverCalibrator";

        public int MaxBrightness => 255;

        /// <summary>The actions that AlnitakInstance handles.</summary>
        public string[] SupportedActions => new[]
        {
            "AACmd", "BrightnessSet", "LampOn", "DeviceName", "DeviceNameRaw", "ProductNumber",
            "COMPort", "ForceDisconnect", "SerialNumber", "FirmwareVersion"
        };

        // The unit chosen in the setup dialog, read from the profile once and kept there by ChangeConnection.
        public string SavedComPort { get; private set; }

        public bool COMPortSaved => SavedComPort != "";

        public string SerialNumber { get; private set; }

        public Drivers DriverType { get; private set; }

        public string DeviceName => DeviceInfo.NameOf(DriverType);

        /// <summary>Keeps the given unit as the one this instance connects to.</summary>
        public void ChangeConnection(DeviceInfo device)
        {
            profile.WriteValue(progID, "COM Port", device.ComPort);
            profile.WriteValue(progID, "Serial Number", device.SerialNumber);
            profile.WriteValue(progID, "Driver Type", device.DriverType.ToString());
            SavedComPort = device.ComPort;
            SerialNumber = device.SerialNumber;
            DriverType = device.DriverType;
        }

        /// <summary>Opens the link to the saved unit, pinging it and reading its firmware version.</summary>
        public bool Connected
        {
            get => link != null;
            set
            {
                if (value && link == null)
                {
                    if (!COMPortSaved)
                        throw new NotConnectedException("No unit has been chosen: choose one in the setup dialog.");
                    var opened = new DeviceLink(SavedComPort);
                    try
                    {
                        ProductNumber = opened.Ping();
                        FirmwareVersion = opened.Command('V');
                    }
                    catch
                    {
                        opened.Dispose();
                        throw;
                    }
                    link = opened;
                }
                else if (!value && link != null)
                {
                    link.Dispose();
                    link = null;
                }
            }
        }

        private DeviceLink Link => link ?? throw new NotConnectedException();

        /// <summary>The product number the unit answered with when it was last connected.</summary>
        public int ProductNumber { get; private set; }

        /// <summary>The firmware version the unit reported when it was last connected, such as "203".</summary>
        public string FirmwareVersion { get; private set; } = string.Empty;

        public int Brightness => int.Parse(Link.Command('J'));

        public CoverStatus CoverState => DeviceLink.DecodeCover(Link.Command('S'), DriverType);

        public CalibratorStatus CalibratorState => DeviceLink.DecodeCalibrator(Link.Command('S'), DriverType);

        public void OpenCover() => Link.Command('O');

        public void CloseCover() => Link.Command('C');

        public void HaltCover() => Link.Command('H');

        /// <summary>Stores the brightness on the unit; the lamp stays as it is.</summary>
        public void SetBrightnessWhenOff(int brightness) => Link.Command('B', brightness.ToString("000"));

        /// <summary>Lights the lamp at the stored brightness.</summary>
        public void LampOn() => Link.Command('L');

        public void CalibratorOn(int brightness)
        {
            SetBrightnessWhenOff(brightness);
            LampOn();
        }

        public void CalibratorOff() => Link.Command('D');

        public void KeepLightOn() => Link.Ping();

        // The motor options: G reads "0cr" (c current sense, r reverse motor) and T writes both.
        public bool UseCurrentSense
        {
            get => Link.Command('G')[1] == '1';
            set => SetMotorOptions(value, ReverseMotor);
        }

        public bool ReverseMotor
        {
            get => Link.Command('G')[2] == '1';
            set => SetMotorOptions(UseCurrentSense, value);
        }

        private void SetMotorOptions(bool currentSense, bool reverse) =>
            Link.Command('T', "0" + (currentSense ? "1" : "0") + (reverse ? "1" : "0"));

        public string Action(string actionName, string actionParameters) => throw new ActionNotImplementedException(actionName);

        /// <summary>Sends a command, framed as ">XNNN" and CR unless raw, and returns the unit's reply.</summary>
        public string CommandString(string command, bool raw) => Link.Transact(raw ? command : ">" + command + "\r");

        public void CommandBlind(string command, bool raw) => CommandString(command, raw);

        /// <summary>True when the unit acknowledged the command.</summary>
        public bool CommandBool(string command, bool raw) => CommandString(command, raw).StartsWith("*");

        /// <summary>
        /// Holds nothing of its own: the link is shared by the instance's clients and closed when the
        /// last of them disconnects.
        /// </summary>
        public void Dispose() { }
    }
}
