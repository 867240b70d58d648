using System.Runtime.InteropServices;

namespace ASCOM.Alnitak
{
    /// <summary>Counts the live driver objects, so that the local server ends when the last one is gone.</summary>
    [ComVisible(false)]
    public class ReferenceCountedObjectBase
    {
        public ReferenceCountedObjectBase()
        {
            LocalServer.IncrementObjectCount();
        }

        ~ReferenceCountedObjectBase()
        {
            LocalServer.DecrementObjectCount();
        }
    }
}
