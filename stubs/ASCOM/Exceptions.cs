// Stand-in for the ASCOM Platform's exceptions: the two that the drivers throw.
using System;

namespace ASCOM
{
    public class NotConnectedException : Exception
    {
        public NotConnectedException() : base("The device is not connected.") { }
        public NotConnectedException(string message) : base(message) { }
    }

    public class ActionNotImplementedException : Exception
    {
        public ActionNotImplementedException(string action) : base("Action " + action + " is not implemented by this driver.") { }
    }
}
