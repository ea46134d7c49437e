namespace IXRATIX
{

    //  Source interface of the component; events arrive through IDispatch by DispId.
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("2471CA80-6A48-4DA0-88FC-E5C3F1F927C5")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface __clsInterOp
    {
        /// <summary>
        /// The component raises this event through IDispatch::Invoke with DispId 1. The method name
        /// plays no part in dispatch, so the DispId must stay 1.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PositionSaved([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Position);
    }

    /// <summary>
    /// This signature must match __clsInterOp.PositionSaved, including ref and BStr marshaling, or
    /// a value the handler writes back is lost.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void __clsInterOp_PositionSavedEventHandler([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Position);

    //  The event interface; the runtime hands its events to __clsInterOp_EventProvider.
    [System.Runtime.InteropServices.ComEventInterface(typeof(__clsInterOp), typeof(__clsInterOp_EventProvider))]
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface __clsInterOp_Event
    {
        event __clsInterOp_PositionSavedEventHandler PositionSaved;
    }

    //  One sink is advised per handler; the component calls it back through __clsInterOp.
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class __clsInterOp_SinkHelper : __clsInterOp
    {
        /// <summary>
        /// This field holds one delegate. Assigning to it replaces any earlier handler instead of
        /// adding one.
        /// </summary>
        public __clsInterOp_PositionSavedEventHandler m_PositionSavedDelegate;
        public int m_dwCookie;

        /// <summary>
        /// With no handler attached, the call does nothing and Position comes back unchanged. A
        /// handler's write to Position returns to the component as a BSTR.
        /// </summary>
        public void PositionSaved(ref string Position)
        {
            if (m_PositionSavedDelegate != null)
                m_PositionSavedDelegate(ref Position);
        }

        /// <summary>
        /// The provider sets the cookie and the delegate only after Advise returns. Until then the
        /// sink holds zero and null.
        /// </summary>
        internal __clsInterOp_SinkHelper()
        {
            m_dwCookie = 0;
            m_PositionSavedDelegate = null;
        }
    }
}
