using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ASCOM.Alnitak
{
    /// <summary>The COM class factory of one served class.</summary>
    [ComVisible(false)]
    public class ClassFactory : IClassFactory
    {
        private const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);
        private const int E_NOINTERFACE = unchecked((int)0x80004002);
        private const uint CLSCTX_LOCAL_SERVER = 4;
        private const uint REGCLS_MULTIPLEUSE = 1;
        private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
        private static readonly Guid IID_IDispatch = new Guid("00020400-0000-0000-C000-000000000046");

        private readonly Type classType;
        private uint cookie;

        public ClassFactory(Type classType)
        {
            this.classType = classType;
        }

        /// <summary>Makes an object of the served class and returns the interface asked for.</summary>
        public void CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;
            if (pUnkOuter != IntPtr.Zero)
                throw new COMException("The served classes cannot be aggregated.", CLASS_E_NOAGGREGATION);
            Guid iid = riid;
            Type asked = classType.GetInterfaces().FirstOrDefault(i => i.GUID == iid);
            if (iid != IID_IUnknown && iid != IID_IDispatch && asked == null)
                throw new COMException(classType.Name + " does not implement the interface asked for.", E_NOINTERFACE);

            object instance = Activator.CreateInstance(classType);
            if (iid == IID_IUnknown)
                ppvObject = Marshal.GetIUnknownForObject(instance);
            else if (iid == IID_IDispatch)
                ppvObject = Marshal.GetIDispatchForObject(instance);
            else
                ppvObject = Marshal.GetComInterfaceForObject(instance, asked);
        }

        public void LockServer(bool fLock)
        {
            if (fLock)
                LocalServer.IncrementLockCount();
            else
                LocalServer.DecrementLockCount();
        }

        [DllImport("ole32.dll")]
        private static extern int CoRegisterClassObject(ref Guid rclsid, [MarshalAs(UnmanagedType.IUnknown)] object pUnk,
            uint dwClsContext, uint flags, out uint lpdwRegister);

        [DllImport("ole32.dll")]
        private static extern int CoRevokeClassObject(uint dwRegister);

        /// <summary>Hands this factory to COM for the served class.</summary>
        public void RegisterClassObject()
        {
            Guid clsid = classType.GUID;
            Marshal.ThrowExceptionForHR(CoRegisterClassObject(ref clsid, this, CLSCTX_LOCAL_SERVER, REGCLS_MULTIPLEUSE, out cookie));
        }

        public void RevokeClassObject()
        {
            CoRevokeClassObject(cookie);
        }
    }
}
