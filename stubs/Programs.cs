// Stand-ins for the LANVILIN and NORTETIA optimization programs (their _clsInterOp), and their
// registration as the COM classes clsInterOpClass through libole32.so's CoRegisterClassObject.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Stubs
{
    public abstract class OptimizationProgram : Server
    {
        string lastError;

        protected OptimizationProgram(Type sourceInterface) : base(sourceInterface.GUID)
        {
        }

        public string FileName { get; private set; }

        public void OpenFile(string FileName)
        {
            this.FileName = FileName;
            if (!File.Exists(FileName))
                lastError = "File not found: " + FileName;
        }

        public void LoadPosition(string Position)
        {
            this.Position = Position;
        }

        public void StartOptimization()
        {
            Save();
        }

        public string GetLastError()
        {
            return lastError ?? "";
        }

        /// <summary>There is no window.</summary>
        public int GetHwnd()
        {
            return 0;
        }
    }

    public class Lanvilin : OptimizationProgram, LANVILIN._clsInterOp
    {
        public Lanvilin() : base(typeof(LANVILIN.__clsInterOp))
        {
        }

        public int NewOptimization(int VOL, int dP, int LWA, string PosNr, int rB, int rH, int rL, int flags, int H1, int lType)
        {
            Position = PosNr;
            return 0;
        }
    }

    public class Nortetia : OptimizationProgram, NORTETIA._clsInterOp
    {
        int width, height;

        public Nortetia() : base(typeof(NORTETIA.__clsInterOp))
        {
        }

        public int NewOptimization(int VOL, int dP, int lwa, string PosNr, int B, int H, int L)
        {
            Position = PosNr;
            return 0;
        }

        public int get_Width() { return width; }
        public void set_Width(int value) { width = value; }
        public int get_Height() { return height; }
        public void set_Height(int value) { height = value; }
    }

    [ComImport]
    [Guid("00000001-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IClassFactory
    {
        [PreserveSig]
        int CreateInstance(IntPtr outer, ref Guid riid, out IntPtr ppv);

        [PreserveSig]
        int LockServer(bool fLock);
    }

    public class ClassFactory : IClassFactory
    {
        readonly Func<object> create;

        public ClassFactory(Func<object> create)
        {
            this.create = create;
        }

        /// <summary>
        /// outer is ignored: this creates the object even for aggregation, where a class factory
        /// that cannot aggregate returns CLASS_E_NOAGGREGATION.
        /// </summary>
        public int CreateInstance(IntPtr outer, ref Guid riid, out IntPtr ppv)
        {
            IntPtr unknown = Marshal.GetIUnknownForObject(create());
            try
            {
                return Marshal.QueryInterface(unknown, ref riid, out ppv);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }

        /// <summary>
        /// fLock is ignored; a COM LockServer keeps the server loaded while it is locked.
        /// </summary>
        public int LockServer(bool fLock)
        {
            return 0;
        }
    }

    public static class Programs
    {
        [DllImport("ole32.dll")]
        static extern int CoRegisterClassObject(ref Guid clsid, [MarshalAs(UnmanagedType.IUnknown)] object factory, int context, int flags, out int registration);

        /// <summary>Makes new LANVILIN.clsInterOp() and new NORTETIA.clsInterOp() reach the stand-ins.</summary>
        public static void Register()
        {
            Register(typeof(LANVILIN.clsInterOpClass).GUID, () => new Lanvilin());
            Register(typeof(NORTETIA.clsInterOpClass).GUID, () => new Nortetia());
        }

        static void Register(Guid clsid, Func<object> create)
        {
            Marshal.ThrowExceptionForHR(CoRegisterClassObject(ref clsid, new ClassFactory(create), 4, 1, out _));
        }
    }
}
