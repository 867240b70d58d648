using System;
using System.Collections.Generic;
using System.Linq;
using AlnitakLibrary;
using AlnitakLibrary.Management;
using ASCOM.DeviceInterface;

namespace FlipFlatLibrary
{
    /// <summary>One unit found by the port scan, as ffCommand lists and picks it.</summary>
    public class device
    {
        public string AAProdIDName;
        public string ComPort;
        public int DevIndex;
        public string AAProdIDNum;
    }

    /// <summary>Drives one unit for ffCommand over AlnitakLibrary's port scan and serial link.</summary>
    public class FlipFlatLib
    {
        private DeviceLink link;
        private Drivers kind;

        public List<device> AaDevices;
        public int DevIndex;
        public string ProdIDNum;

        /// <summary>Scans the ports with Ports.DefaultToXL2Mode set to xl2Mode for this scan alone.</summary>
        public void popAADevListUsing(bool xl2Mode)
        {
            bool saved = Ports.DefaultToXL2Mode;
            Ports.DefaultToXL2Mode = xl2Mode;
            try
            {
                AaDevices = Ports.GetDevices().Select((d, i) => new device
                {
                    AAProdIDName = DeviceInfo.NameOf(d.DriverType),
                    ComPort = d.ComPort,
                    DevIndex = i,
                    AAProdIDNum = d.ProductNumber.ToString("00")
                }).ToList();
            }
            finally
            {
                Ports.DefaultToXL2Mode = saved;
            }
        }

        /// <summary>Opens the link to the listed unit and pings it; false when it does not answer.</summary>
        public bool ConnectOnPort(int devIndex)
        {
            Disconnect();
            try
            {
                link = new DeviceLink(AaDevices[devIndex].ComPort);
                kind = DeviceInfo.KindOf(link.Ping());
                return true;
            }
            catch (Exception)
            {
                Disconnect();
                return false;
            }
        }

        public void Disconnect()
        {
            link?.Dispose();
            link = null;
        }

        public void OpenCover() => link.Command('O');

        public void CloseCover() => link.Command('C');

        public void TurnLightOn() => link.Command('L');

        public void TurnLightOff() => link.Command('D');

        /// <summary>Reads the stored brightness from the unit, or stores a new one (0-255) on it.</summary>
        public int Brightness
        {
            get => int.Parse(link.Command('J'));
            set => link.Command('B', value.ToString("000"));
        }

        public string FwVersion => link.Command('V');

        public bool IsCoverOpen => DeviceLink.DecodeCover(link.Command('S'), kind) == CoverStatus.Open;

        public bool IsCoverClosed => DeviceLink.DecodeCover(link.Command('S'), kind) == CoverStatus.Closed;

        public bool IsLightOn => DeviceLink.DecodeCalibrator(link.Command('S'), kind) == CalibratorStatus.Ready;
    }
}
