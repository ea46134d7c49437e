/*
 * Exposes a COM connection point as the .NET event PositionSaved. Each added handler gets its own
 * sink helper, which is advised on the connection point and keeps the cookie that Advise returns.
 * Init finds the connection point on the first add; it is released when the last sink is removed,
 * or later by the finalizer or Dispose. Add and remove both lock on the instance, so only one
 * caller at a time changes the sink list and the connection point.
 */
namespace LANVILIN
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class __clsInterOp_EventProvider : __clsInterOp_Event, IDisposable
    {
        /// <summary>
        /// Source object given to the constructor; its only use is to look up the connection point
        /// in Init.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink helper per added handler, in the order added; null before Init and after the
        /// last handler is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not yet connected or already released, which is how add decides to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint pIConnectionPoint = null;
            Guid iid = new Guid("{6E02687B-C812-4C40-8B51-DF44512B6CEB}");

            // The connection point found for this fixed IID is stored directly, so later adds skip
            // the lookup.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out pIConnectionPoint);
            this.m_ConnectionPoint = pIConnectionPoint;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public void add_PositionSaved(__clsInterOp_PositionSavedEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                // Each add makes a new sink, so adding the same delegate twice advises two sinks
                // and stores two list entries.
                __clsInterOp_SinkHelper item = new __clsInterOp_SinkHelper();
                int pdwCookie = 0;
                // Advise registers the sink with the source and returns a cookie; Unadvise later
                // needs that cookie to detach exactly this sink.
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_PositionSavedDelegate = value;
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_PositionSaved(__clsInterOp_PositionSavedEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        __clsInterOp_SinkHelper helper = (__clsInterOp_SinkHelper)this.m_aEventSinkHelpers[i];
                        // Delegate equality compares target and method, so only the first matching
                        // sink is removed, one per call.
                        if ((helper.m_PositionSavedDelegate != null) && helper.m_PositionSavedDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before RemoveAt, so count <= 1 means the list
                            // is now empty. The connection point is released and nulled, and the
                            // next add then finds it again through Init.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        event __clsInterOp_PositionSavedEventHandler __clsInterOp_Event.PositionSaved
        {
            add { this.add_PositionSaved(value); }
            remove { this.remove_PositionSaved(value); }
        }

        public __clsInterOp_EventProvider(object RCW)
        {
            // The cast throws if the object passed in does not implement
            // IConnectionPointContainer.
            this.m_ConnectionPointContainer = (IConnectionPointContainer)RCW;
        }

        /// <summary>
        /// Unadvises every remaining sink, then releases the connection point.
        /// </summary>
        ~__clsInterOp_EventProvider()
        {
            if (this.m_ConnectionPoint != null)
            {
                foreach (__clsInterOp_SinkHelper helper in this.m_aEventSinkHelpers)
                {
                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
            }
        }

        public void Dispose()
        {
            // Finalize is invoked by reflection and dispatches to the finalizer above, so its
            // cleanup runs now; SuppressFinalize then stops the collector from running it a second
            // time.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}
