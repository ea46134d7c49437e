/*
 * Routes PositionSaved subscriptions to a COM connection point found on the wrapped object. Each
 * added handler gets its own sink helper advised on that point, and the returned cookie is kept so
 * removal can unadvise it. The connection point is looked up on the first subscription and
 * released when the last handler is removed, or by Dispose or finalization.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace SOLLETEC
{
	internal sealed class __clsInterOp_EventProvider : __clsInterOp_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		public void add_PositionSaved(__clsInterOp_PositionSavedEventHandler value)
		{
			lock (this)
			{
				// The connection point and helper list exist only while at least one handler is
				// subscribed; after the last removal both are null again.
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				__clsInterOp_SinkHelper sinkHelper = new __clsInterOp_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_PositionSavedDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
		}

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

		public void remove_PositionSaved(__clsInterOp_PositionSavedEventHandler value)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						__clsInterOp_SinkHelper sinkHelper = (__clsInterOp_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sinkHelper.m_PositionSavedDelegate != null && sinkHelper.m_PositionSavedDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// count was taken before RemoveAt, so a count of 1 means the list is
							// now empty; only then is the point released and the fields reset, so
							// the next add calls Init again.
							if (count > 1)
							{
								break;
							}
							Marshal.ReleaseComObject(this.m_ConnectionPoint);
							this.m_ConnectionPoint = null;
							this.m_aEventSinkHelpers = null;
							break;
						}
					}
				}
			}
		}

		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			// Interface id handed to FindConnectionPoint to pick which source interface the
			// container returns.
			Guid iid = new Guid(new byte[]
			{
				76, 42, 47, 101, 193, 69, 168, 71,
				189, 213, 180, 237, 161, 83, 165, 45
			});
			this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new ArrayList();
		}

		~__clsInterOp_EventProvider()
		{
			this.ReleaseConnection();
		}

		private void ReleaseConnection()
		{
			if (this.m_ConnectionPoint != null)
			{
				for (int i = 0; i < this.m_aEventSinkHelpers.Count; i++)
				{
					__clsInterOp_SinkHelper sinkHelper = (__clsInterOp_SinkHelper)this.m_aEventSinkHelpers[i];
					this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
				}
				Marshal.ReleaseComObject(this.m_ConnectionPoint);
			}
		}

		public __clsInterOp_EventProvider(object RCWObject)
		{
			this.m_ConnectionPointContainer = (IConnectionPointContainer)RCWObject;
		}

		public void Dispose()
		{
			this.ReleaseConnection();
			// ReleaseConnection has already run, so the finalizer need not repeat it.
			GC.SuppressFinalize(this);
		}
	}
}
