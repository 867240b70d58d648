/*
 * Declares the COM class-factory interface, with CreateInstance and LockServer called through
 * IUnknown.
 */
using System;
using System.Runtime.InteropServices;

namespace ASCOM.Alnitak
{
    [ComImport]
    [Guid("00000001-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(false)]
    public interface IClassFactory
    {
        void CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject);
        void LockServer(bool fLock);
    }
}
