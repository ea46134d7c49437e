/*
 * Bridges a COM connection point to a .NET event. Subscribing to PositionSaved finds the
 * connection point on the wrapped container on first use, advises a new sink helper for each
 * delegate and stores the returned cookie. Unsubscribing finds the first helper holding an equal
 * delegate and unadvises it, and the connection point is released once the last helper is gone.
 * Add and remove lock on this instance, and Dispose runs the finalizer's cleanup at once.
 */
namespace VSRDIM {
    internal sealed partial class __clsInterOp_EventProvider : __clsInterOp_Event, System.IDisposable {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the interface whose IID is built from the byte array,
        /// and starts an empty helper list; it is called only under the lock while
        /// m_ConnectionPoint is null.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempCP = null;
            System.Guid iid = new System.Guid(
                new byte[]
                {103, 52, 136, 112, 19, 29, 87, 65, 170, 72, 9, 217, 53, 208, 150, 147});
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out tempCP);
            m_ConnectionPoint = tempCP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public void add_PositionSaved(__clsInterOp_PositionSavedEventHandler NewDelegate) {
            System.Threading.Monitor.Enter(this);
            try {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                __clsInterOp_SinkHelper tempSinkHelper = new __clsInterOp_SinkHelper();

                int Cookie = 0;
                // Each subscription gets its own sink and cookie, so adding the same delegate
                // twice advises twice and needs two removes.
                m_ConnectionPoint.Advise(tempSinkHelper, out Cookie);
                tempSinkHelper.m_dwCookie = Cookie;
                tempSinkHelper.m_PositionSavedDelegate = NewDelegate;
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        public void remove_PositionSaved(__clsInterOp_PositionSavedEventHandler OldDelegate) {
            System.Threading.Monitor.Enter(this);
            try {
                if (m_aEventSinkHelpers != null) {
                    int Count = m_aEventSinkHelpers.Count;
                    // Count is read once before the loop; the loop breaks right after its single
                    // RemoveAt, so the stale Count is never used to index past the end.
                    for (int i = 0; i < Count; i++) {
                        __clsInterOp_SinkHelper tempSinkHelper = (__clsInterOp_SinkHelper)m_aEventSinkHelpers[i];
                        if (tempSinkHelper.m_PositionSavedDelegate != null &&
                            tempSinkHelper.m_PositionSavedDelegate.Equals(OldDelegate)) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                            // Count is the size before removal, so one helper gives Count 1 and
                            // triggers the release; clearing both fields makes the next add call
                            // Init again.
                            if (Count <= 1) {
                                //No more connections
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        event __clsInterOp_PositionSavedEventHandler __clsInterOp_Event.PositionSaved {
            add { add_PositionSaved(value); }
            remove { remove_PositionSaved(value); }
        }

        /// <summary>
        /// If pUnk does not implement IConnectionPointContainer, the cast throws here.
        /// </summary>
        public __clsInterOp_EventProvider(object pUnk) {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pUnk;
        }

        ~__clsInterOp_EventProvider() {
            // Unadvise every remaining sink, then release the connection point.
            if (m_ConnectionPoint != null) {
                // m_aEventSinkHelpers is non-null whenever m_ConnectionPoint is, because Init sets
                // both and remove clears both together.
                foreach (__clsInterOp_SinkHelper tempSinkHelper in m_aEventSinkHelpers) {
                    m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
            }
        }

        public void Dispose() {
            // Invoking Finalize by reflection dispatches to this class's finalizer, so cleanup
            // runs now, and SuppressFinalize keeps it from running a second time.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
