/*
 * Exposes a COM component to managed code: the dual interface _clsInterOp carries the methods
 * managed code calls, the dispatch interface __clsInterOp describes the single outgoing
 * PositionSaved callback, and clsInterOp joins both so that constructing it yields a
 * clsInterOpClass COM object. Calls go from clsInterOpClass's extern members to the COM object,
 * matched by DispId. Callbacks run the other way: the COM object invokes PositionSaved on a
 * __clsInterOp sink, and __clsInterOp_SinkHelper forwards that call to the managed delegate stored
 * in its field. The sink field and the public event share one delegate type,
 * __clsInterOp_PositionSavedEventHandler.
 */
namespace LANVILIN
{
    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so COM reaches this sink only
    /// through __clsInterOp.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface( System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType( System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class __clsInterOp_SinkHelper :__clsInterOp
    {
        /// <summary>
        /// Each incoming PositionSaved call goes to this delegate, which may hold several handlers;
        /// while it is null, callbacks are dropped.
        /// </summary>
        public __clsInterOp_PositionSavedEventHandler m_PositionSavedDelegate;
        
        public int m_dwCookie;
        
        /// <summary>
        /// Position is passed by ref into the delegate, so a handler that assigns a new string
        /// changes the value that flows back to the COM caller through the [In, Out] BSTR
        /// parameter.
        /// </summary>
        public void PositionSaved (ref string  Position)
        {
            // The null check turns a callback with no subscriber into a no-op instead of a
            // NullReferenceException.
            if (this.m_PositionSavedDelegate != null)
                this.m_PositionSavedDelegate(ref Position);
        }

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink.
        /// </summary>
        internal __clsInterOp_SinkHelper()
        {
            // A new sink starts with a cookie of 0 and no delegate, so PositionSaved does nothing
            // until a delegate is assigned.
            this.m_dwCookie = 0;
            this.m_PositionSavedDelegate = null;
        }
    }
}

namespace LANVILIN
{
    /// <summary>
    /// Being IDispatch-only, this interface receives calls through IDispatch::Invoke by DispId
    /// rather than by vtable slot, so DispId 1 must match what the COM object fires.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceType( System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibType( System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.Guid( "6E02687B-C812-4C40-8B51-DF44512B6CEB")]
    public interface __clsInterOp
    {
        /// <summary>
        /// PreserveSig keeps the managed signature as the native one, with no HRESULT-to-exception
        /// translation on this callback.
        /// </summary>
        [System.Runtime.InteropServices.DispId( 1)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PositionSaved( [System.Runtime.InteropServices.In] [
                           System.Runtime.InteropServices.Out] [
                           System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr)]
                           ref  string Position);
    }
}

namespace LANVILIN
{
    /// <summary>
    /// ComVisible(false) keeps this delegate out of COM. Its parameter attributes mirror
    /// __clsInterOp.PositionSaved, so a handler sees the same by-ref BSTR string in both
    /// directions.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible( false)]
    public delegate void __clsInterOp_PositionSavedEventHandler([System.Runtime.InteropServices.In] [
                                                          System.Runtime.InteropServices.Out] [
                                                          System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr)]
                                                          ref  string Position);
}

namespace LANVILIN
{
    /// <summary>
    /// Without an InterfaceType attribute the runtime treats this interface as dual, so calls bind
    /// through the vtable in declaration order; reordering members here would call the wrong native
    /// method.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType( System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.Guid( "F886CDF9-E521-4322-8337-B3FB88397E1E")]
    public interface _clsInterOp
    {
        /// <summary>
        /// The file name is marshaled in only, as a BSTR; nothing is copied back.
        /// </summary>
        [System.Runtime.InteropServices.DispId( 1610809345)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OpenFile( [System.Runtime.InteropServices.In] [
                      System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr)]
                      string FileName);
        
        [System.Runtime.InteropServices.DispId( 1610809346)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartOptimization();
        
        [System.Runtime.InteropServices.DispId( 1610809347)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LoadPosition( [System.Runtime.InteropServices.In] [
                          System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr)]
                          string Position);
        
        /// <summary>
        /// All ten arguments are in-only, PosNr is the only string, and their order must match the
        /// COM signature exactly because the arguments bind by position.
        /// </summary>
        [System.Runtime.InteropServices.DispId( 1610809349)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int NewOptimization( [System.Runtime.InteropServices.In] int VOL, [System.Runtime.InteropServices.In] int dP, [System.Runtime.InteropServices.In] int LWA, [System.Runtime.InteropServices.In] [
                            System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr)]
                            string PosNr, [System.Runtime.InteropServices.In] int rB, [System.Runtime.InteropServices.In] int rH, [System.Runtime.InteropServices.In] int rL, [System.Runtime.InteropServices.In] int flags, [System.Runtime.InteropServices.In] int H1, [System.Runtime.InteropServices.In] int lType);
        
        /// <summary>
        /// The returned BSTR is converted to a managed string and the native BSTR is freed by the
        /// marshaler.
        /// </summary>
        [System.Runtime.InteropServices.DispId( 1610809350)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetLastError();
        
        [System.Runtime.InteropServices.DispId( 1610809351)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetHwnd();
    }
}

namespace LANVILIN
{
    /// <summary>
    /// The runtime hands the events of this interface to __clsInterOp_EventProvider.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterface( typeof(LANVILIN.__clsInterOp), typeof(LANVILIN.__clsInterOp_EventProvider))]
    [System.Runtime.InteropServices.ComVisible( false)]
    [System.Runtime.InteropServices.TypeLibType( System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface __clsInterOp_Event
    {
        /// <summary>
        /// Handlers attached here must match the by-ref delegate signature, so they can both read
        /// and replace the Position string.
        /// </summary>
        event __clsInterOp_PositionSavedEventHandler PositionSaved;
    }
}

namespace LANVILIN
{
    /// <summary>
    /// The coclass interface: new clsInterOp() creates clsInterOpClass.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid( "F886CDF9-E521-4322-8337-B3FB88397E1E")]
    [System.Runtime.InteropServices.CoClass( typeof(LANVILIN.clsInterOpClass))]
    public interface clsInterOp :
        _clsInterOp,
        __clsInterOp_Event
    {
    }
}

namespace LANVILIN
{
    /// <summary>
    /// ComImport with this Guid makes the runtime create the COM object for this CLSID when the
    /// class is instantiated; the members have no managed bodies.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType( System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ComSourceInterfaces( "LANVILIN.__clsInterOp\0\0")]
    [System.Runtime.InteropServices.ClassInterface( System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid( "ED897FF8-EA7C-4716-97B1-85FA0DF603F5")]
    public class clsInterOpClass :
        _clsInterOp,
        clsInterOp,
        __clsInterOp_Event
    {
        /// <summary>
        /// These DispIds must stay equal to those in _clsInterOp; changing one side alone breaks
        /// the mapping between the interface and the class members.
        /// </summary>
        [System.Runtime.InteropServices.DispId( 1610809345)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OpenFile( [System.Runtime.InteropServices.In] [
                                            System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr)]
                                            string FileName);
        
        [System.Runtime.InteropServices.DispId( 1610809346)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void StartOptimization();
        
        [System.Runtime.InteropServices.DispId( 1610809347)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void LoadPosition( [System.Runtime.InteropServices.In] [
                                                System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr)]
                                                string Position);
        
        [System.Runtime.InteropServices.DispId( 1610809349)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int NewOptimization( [System.Runtime.InteropServices.In] int VOL, [System.Runtime.InteropServices.In] int dP, [System.Runtime.InteropServices.In] int LWA, [System.Runtime.InteropServices.In] [
                                                  System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr)]
                                                  string PosNr, [System.Runtime.InteropServices.In] int rB, [System.Runtime.InteropServices.In] int rH, [System.Runtime.InteropServices.In] int rL, [System.Runtime.InteropServices.In] int flags, [System.Runtime.InteropServices.In] int H1, [System.Runtime.InteropServices.In] int lType);
        
        [System.Runtime.InteropServices.DispId( 1610809350)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetLastError();
        
        [System.Runtime.InteropServices.DispId( 1610809351)]
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetHwnd();
        
        /// <summary>
        /// The extern event's add and remove accessors are provided by the runtime through the
        /// ComEventInterface mapping on __clsInterOp_Event, not by code in this class.
        /// </summary>
        public virtual extern event __clsInterOp_PositionSavedEventHandler PositionSaved;
    }
}
