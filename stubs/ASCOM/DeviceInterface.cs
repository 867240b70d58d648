// Stand-in for the ASCOM Platform's device interface assembly, which no package registry serves:
// the CoverCalibrator interface and its two state enums, with only the members the drivers use.
using System.Collections;
using System.Runtime.InteropServices;

namespace ASCOM.DeviceInterface
{
    public enum CoverStatus { NotPresent, Closed, Moving, Open, Unknown, Error }

    public enum CalibratorStatus { NotPresent, Off, NotReady, Ready, Unknown, Error }

    [ComVisible(true)]
    [Guid("6c0b1b4a-2f4e-4a55-9d0e-8c3f3f1e7a21")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICoverCalibratorV1
    {
        bool Connected { get; set; }
        string Description { get; }
        string DriverInfo { get; }
        string DriverVersion { get; }
        short InterfaceVersion { get; }
        string Name { get; }
        ArrayList SupportedActions { get; }
        int Brightness { get; }
        int MaxBrightness { get; }
        CoverStatus CoverState { get; }
        CalibratorStatus CalibratorState { get; }
        string Action(string ActionName, string ActionParameters);
        void CommandBlind(string Command, bool Raw = false);
        bool CommandBool(string Command, bool Raw = false);
        string CommandString(string Command, bool Raw = false);
        void Dispose();
        void SetupDialog();
        void OpenCover();
        void CloseCover();
        void HaltCover();
        void CalibratorOn(int Brightness);
        void CalibratorOff();
    }
}
