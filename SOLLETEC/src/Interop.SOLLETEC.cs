using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SOLLETEC
{
	[ComImport]
	[Guid("652F2A4C-45C1-47A8-BDD5-B4EDA153A52D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface __clsInterOp
	{
		/// <summary>
		/// A source calling through IDispatch reaches this method by DispId 1, not by its name.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void PositionSaved([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Position);
	}

	[ComVisible(false)]
	public delegate void __clsInterOp_PositionSavedEventHandler([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Position);

	[ComEventInterface(typeof(__clsInterOp), typeof(__clsInterOp_EventProvider))]
	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface __clsInterOp_Event
	{
		event __clsInterOp_PositionSavedEventHandler PositionSaved;
	}

	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class __clsInterOp_SinkHelper : __clsInterOp
	{
		public __clsInterOp_PositionSavedEventHandler m_PositionSavedDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Position is passed by reference, so a handler's change goes back to the caller; with no
		/// handler the call does nothing.
		/// </summary>
		public void PositionSaved(ref string Position)
		{
			if (this.m_PositionSavedDelegate != null)
			{
				this.m_PositionSavedDelegate(ref Position);
			}
		}

		internal __clsInterOp_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_PositionSavedDelegate = null;
		}
	}
}
