using System;
using System.Collections;

namespace IXRATIX
{

    sealed internal class __clsInterOp_EventProvider : __clsInterOp_Event, System.IDisposable
    {
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            //  Get the IConnectionPoint reference for our event interface.
            Guid iid = new Guid(0x2471ca80, 0x6a48, 0x4da0, 0x88, 0xfc, 0xe5, 0xc3, 0xf1, 0xf9, 0x27, 0xc5);
            // If this throws, m_ConnectionPoint stays null and the next add retries Init.
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out tempConnectionPoint);

            m_ConnectionPoint = tempConnectionPoint;

            //  Initialize the arrayList which will contain our __clsInterOp_SinkHelper 
            //  object required for connection point management
            m_aEventSinkHelpers = new ArrayList();
        }

        public void add_PositionSaved(__clsInterOp_PositionSavedEventHandler Handler)
        {
            // Locking serializes add and remove, so Init runs once and the list is never changed
            // while being searched.
            System.Threading.Monitor.Enter(this);
            try
            {
                //  Init event provider for initial add
                if (m_ConnectionPoint == null)
                    Init();

                //  Create new sinkhelper
                __clsInterOp_SinkHelper aSinkHelper = new __clsInterOp_SinkHelper();

                //  Register sink with connectionpoint
                int cookie = 0;
                m_ConnectionPoint.Advise(aSinkHelper, out cookie);
                // The cookie is the only key Unadvise accepts, so it is kept on the sink.
                aSinkHelper.m_dwCookie = cookie;

                //  Associate the cookie so that it can be removed later when remove 
                //  is called
                aSinkHelper.m_PositionSavedDelegate = Handler;
                m_aEventSinkHelpers.Add(aSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        public void remove_PositionSaved(__clsInterOp_PositionSavedEventHandler Handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                //  Return if there are no event sink helpers
                if (m_aEventSinkHelpers == null)
                    return;

                //  Get the current event sink helpers count
                int count = m_aEventSinkHelpers.Count;

                //  Find the event sink helper associated with the specified event handler
                for (int i = 0; i < count; i++)
                {
                    __clsInterOp_SinkHelper tempSinkHelper = (__clsInterOp_SinkHelper)m_aEventSinkHelpers[i];
                    // Delegate equality compares target and method. Each add creates its own sink,
                    // so a handler added twice needs two removes, and each remove drops only the
                    // first match.
                    if ((tempSinkHelper.m_PositionSavedDelegate != null) && (tempSinkHelper.m_PositionSavedDelegate.Equals(Handler)))
                    {
                        //  Remove the specified event sink helper
                        m_aEventSinkHelpers.RemoveAt(i);

                        //  Unregister the sink from the connection point
                        m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);

                        //  If the event sink list count is equal to one on entry then there are
                        //  no outstanding events and the ConnectionPoint
                        //  should be released.
                        if (count == 1)
                        {
                            // count was read before RemoveAt, so 1 means the list is now empty.
                            // Releasing and nulling the connection point makes the next add call
                            // Init again.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        event __clsInterOp_PositionSavedEventHandler __clsInterOp_Event.PositionSaved
        {
            add { add_PositionSaved(value); }
            remove { remove_PositionSaved(value); }
        }

        public __clsInterOp_EventProvider(Object pUnk)
        {
            // The constructor does not connect; the connection is made on the first add.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pUnk;
        }

        ~__clsInterOp_EventProvider()
        {
            //  Unadvise every remaining sink, then release the connection point
            if (m_ConnectionPoint != null)
            {
                for (int i = 0; i < m_aEventSinkHelpers.Count; i++)
                    m_ConnectionPoint.Unadvise(((__clsInterOp_SinkHelper)m_aEventSinkHelpers[i]).m_dwCookie);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
            }
        }

        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }

        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private ArrayList m_aEventSinkHelpers;
    }
}
