using System.Runtime.InteropServices;

namespace ASCOM.Alnitak.Drivers
{
    /// <summary>The served driver of instance 0.</summary>
    [ComVisible(true)]
    [Guid("3f5c2a7e-8d41-4b6a-9c0e-1a2b3c4d5e60")]
    [ProgId("ASCOM.JalrobexAlnitak.CoverCalibrator")]
    [ClassInterface(ClassInterfaceType.None)]
    [InstanceID(0)]
    public class CoverCalibrator : AlnitakInstance
    {
    }

    /// <summary>The served driver of instance 1, for a second unit.</summary>
    [ComVisible(true)]
    [Guid("3f5c2a7e-8d41-4b6a-9c0e-1a2b3c4d5e61")]
    [ProgId("ASCOM.JalrobexAlnitak1.CoverCalibrator")]
    [ClassInterface(ClassInterfaceType.None)]
    [InstanceID(1)]
    public class CoverCalibrator1 : AlnitakInstance
    {
    }
}
