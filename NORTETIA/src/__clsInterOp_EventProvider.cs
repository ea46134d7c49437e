namespace NORTETIA
{
    
    /// Provides a managed event source class.
    internal sealed partial class __clsInterOp_EventProvider : __clsInterOp_Event, System.IDisposable
    {
        /// Managed connection point container for our event source.
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// Private Array List for holding all our event helpers.
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// Our connection point for the connectable object.
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Runs lazily from the first add, and again after the last subscriber was removed.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid iid = new System.Guid(new byte[] {220, 13, 188, 151, 130, 162, 198, 64, 179, 196, 76, 86, 59, 155, 130, 6});
            // Find the connection point
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out pCP);
            m_ConnectionPoint = pCP;
            // Initialize the event sink helpers list
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        ///  Event PositionSaved
        public void add_PositionSaved(__clsInterOp_PositionSavedEventHandler value)
        {
            // Locks on this instance so adds and removes never interleave over the helper list and
            // connection point.
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __clsInterOp_SinkHelper helper = new __clsInterOp_SinkHelper();
                int cookie = 0;
                // Advise runs before the helper is stored, so if it throws, the list is unchanged;
                // the returned cookie is what Unadvise needs later.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_PositionSavedDelegate = value;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        ///  Event PositionSaved
        public void remove_PositionSaved(__clsInterOp_PositionSavedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Null before any subscriber is added and after the last one leaves; removal then
                // does nothing.
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        __clsInterOp_SinkHelper helper = (__clsInterOp_SinkHelper)m_aEventSinkHelpers[i];
                        // Only the first helper holding an equal delegate is removed, so a handler
                        // added twice needs two removals.
                        if ((helper.m_PositionSavedDelegate != null) 
                              && helper.m_PositionSavedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before removal, so 1 means the list is now
                            // empty; releasing and nulling both fields makes the next add run Init
                            // again.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        ///  Event PositionSaved of __clsInterOp_Event
        event __clsInterOp_PositionSavedEventHandler __clsInterOp_Event.PositionSaved
        {
            add
            {
                this.add_PositionSaved(value);
            }
            remove
            {
                this.remove_PositionSaved(value);
            }
        }
        
        public __clsInterOp_EventProvider(object pUnkCP)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pUnkCP;
        }
        
        /// Unadvises every remaining sink, then releases the connection point.
        ~__clsInterOp_EventProvider()
        {
            if (m_ConnectionPoint != null)
            {
                for (int i = 0; i < m_aEventSinkHelpers.Count; i++)
                {
                    m_ConnectionPoint.Unadvise(((__clsInterOp_SinkHelper)m_aEventSinkHelpers[i]).m_dwCookie);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
            }
        }
        
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
