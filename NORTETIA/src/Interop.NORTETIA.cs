/*
 * Describes a COM component to .NET so managed code can drive it. Incoming calls go through the
 * dual interface _clsInterOp: opening a file, starting or creating an optimization, loading a
 * position, reading and setting width and height, reading the last error text and the window
 * handle. The component reports back through the PositionSaved event on the dispatch-only source
 * interface __clsInterOp. A sink object implements that interface and forwards each callback to
 * one stored managed delegate. Writing `new clsInterOp()` creates a clsInterOpClass instance,
 * because of the CoClass attribute.
 */
namespace NORTETIA {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Receives PositionSaved callbacks from the component and relays each one to the delegate in
    /// m_PositionSavedDelegate. The constructor is internal, so only code in this assembly can
    /// create a sink.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class __clsInterOp_SinkHelper : __clsInterOp {
        /// <summary>
        /// Holds the single handler this sink calls. While it is null, incoming callbacks are
        /// dropped.
        /// </summary>
        public __clsInterOp_PositionSavedEventHandler m_PositionSavedDelegate;
        /// <summary>
        /// Starts at zero and is not read by any code in this file.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Position is passed by ref, so a handler may replace the string. With In/Out BStr
        /// marshaling, the new value goes back to the component.
        /// </summary>
        public void PositionSaved(ref string Position) {
            // With no delegate stored, the callback returns without action and raises no
            // NullReferenceException.
            if (m_PositionSavedDelegate != null) {
                m_PositionSavedDelegate(ref Position);
            }
        }

        internal __clsInterOp_SinkHelper() {
            m_dwCookie = 0;
            m_PositionSavedDelegate = null;
        }
    }

    /// <summary>
    /// The component calls this interface through IDispatch by DispId 1. Any sink must keep that id
    /// and the by-ref BStr parameter for calls to reach it.
    /// </summary>
    [ComImport()]
    [Guid("97BC0DDC-A282-40C6-B3C4-4C563B9B8206")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface __clsInterOp {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void PositionSaved([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Position);
    }

    /// <summary>
    /// Delegate type for PositionSaved handlers. It is marked ComVisible(false), so it stays on the
    /// managed side.
    /// </summary>
    [ComVisible(false)]
    public delegate void __clsInterOp_PositionSavedEventHandler([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Position);

    /// <summary>
    /// The DispIds here must match the component's own ids, because late-bound calls are routed by
    /// id. Width and Height are exposed as separate get_ and set_ methods, each with its own id.
    /// </summary>
    [ComImport()]
    [Guid("318BC45D-F5C0-4C8C-ADE8-61E6AB9CABDC")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface _clsInterOp {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809345)]
        void OpenFile([In] [MarshalAs(UnmanagedType.BStr)] string FileName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        void StartOptimization();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809347)]
        void LoadPosition([In] [MarshalAs(UnmanagedType.BStr)] string Position);
        [DispId(1610809349)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int get_Width();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809350)]
        void set_Width([In] int value);
        [DispId(1610809351)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int get_Height();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809352)]
        void set_Height([In] int value);
        [DispId(1610809353)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int NewOptimization(
            [In] int VOL, 
            [In] int dP, 
            [In] int lwa, 
            [In] [MarshalAs(UnmanagedType.BStr)] string PosNr, 
            [In] int B, 
            [In] int H, 
            [In] int L);
        [DispId(1610809354)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string GetLastError();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809355)]
        int GetHwnd();
    }

    /// <summary>
    /// Links the managed PositionSaved event to the COM source interface __clsInterOp. Adding or
    /// removing handlers goes through the event provider type named in the attribute.
    /// </summary>
    [ComEventInterface(typeof(__clsInterOp), typeof(__clsInterOp_EventProvider))]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface __clsInterOp_Event {
        event __clsInterOp_PositionSavedEventHandler PositionSaved;
    }

    /// <summary>
    /// Uses the same Guid as _clsInterOp and adds the event members, so one reference gives both
    /// calls and events.
    /// </summary>
    [ComImport()]
    [Guid("318BC45D-F5C0-4C8C-ADE8-61E6AB9CABDC")]
    [CoClass(typeof(clsInterOpClass))]
    public interface clsInterOp : _clsInterOp, __clsInterOp_Event {
    }

    /// <summary>
    /// The bodies are extern InternalCall, so the runtime sends each call to the underlying COM
    /// object. ComSourceInterfaces names the event interface in a string ended by two nulls.
    /// </summary>
    [ComImport()]
    [Guid("3632A14A-1FEA-41D5-AF13-21D65062F555")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("NORTETIA.__clsInterOp\0\0")]
    public class clsInterOpClass : _clsInterOp, clsInterOp, __clsInterOp_Event {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809345)]
        public virtual extern void OpenFile([In] [MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(1610809346)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StartOptimization();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809347)]
        public virtual extern void LoadPosition([In] [MarshalAs(UnmanagedType.BStr)] string Position);
        [DispId(1610809349)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_Width();
        [DispId(1610809350)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_Width([In] int value);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809351)]
        public virtual extern int get_Height();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809352)]
        public virtual extern void set_Height([In] int value);
        [DispId(1610809353)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int NewOptimization(
            [In] int VOL, 
            [In] int dP, 
            [In] int lwa, 
            [In] [MarshalAs(UnmanagedType.BStr)] string PosNr, 
            [In] int B, 
            [In] int H, 
            [In] int L);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809354)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastError();
        [DispId(1610809355)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetHwnd();
        /// <summary>
        /// The managed event that handlers attach to, typed with the same ref-string delegate the
        /// sink forwards to.
        /// </summary>
        public virtual extern event __clsInterOp_PositionSavedEventHandler PositionSaved;
    }
}
