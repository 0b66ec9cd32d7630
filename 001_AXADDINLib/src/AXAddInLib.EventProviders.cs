/*
 * Bridges COM connection-point events to .NET events for three event sources, and all three
 * classes follow the same pattern. The constructor keeps only a weak reference to the source
 * object. The first handler added calls Init, which asks that object's connection-point container
 * for the connection point of a fixed interface GUID and creates the sink list. Each add creates
 * its own sink helper, advises it to get a cookie, stores the delegate in one field of that helper
 * and records the helper. Each remove finds the first helper whose matching field equals the
 * handler, unadvises its cookie, and releases the connection point once the last helper is gone.
 * Every add and remove locks on the provider instance, so m_ConnectionPoint and
 * m_aEventSinkHelpers always change together.
 */
using System;
using System.Runtime.InteropServices;

namespace AXADDINLib
{
	internal sealed partial class _DDeviceOnlineManagerEvent_EventProvider : _DDeviceOnlineManagerEvent_Event, IDisposable
	{
		/// <summary>
		/// A weak reference does not keep the source object alive. Init reads Target, so the source
		/// must still be reachable when the first handler is added; otherwise Target is null and
		/// the FindConnectionPoint call fails.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;

		/// <summary>
		/// Holds one sink helper per added handler, in the order they were added. It is null before
		/// the first add and after the last remove, in step with m_ConnectionPoint.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null means not connected. Add tests this field, not the list, to decide whether Init
		/// must run.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint = null;

		/// <summary>
		/// Runs only from an add accessor, while the lock is held and m_ConnectionPoint is null. It
		/// resolves the connection point for the GUID built below and starts an empty sink list.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
			Guid rRIID = new Guid(new byte[]
			{
				183,
				218,
				10,
				14,
				138,
				32,
				167,
				70,
				160,
				160,
				236,
				86,
				126,
				137,
				90,
				225
			});
			((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref rRIID, out connectionPoint);
			// Assigned only after FindConnectionPoint returns, so if the lookup throws, the
			// provider stays unconnected and the next add retries Init.
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		public event _DDeviceOnlineManagerEvent_BeforeDTMConnectEventHandler BeforeDTMConnect
		{
			add
		{
			// lockTaken lets the finally block exit the monitor only if Enter actually acquired
			// it, even when an exception interrupts Enter.
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				// Connects lazily on the first handler, or again after a remove has released the
				// connection point.
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Each handler gets its own sink and its own Advise cookie. Adding the same
				// delegate twice produces two sinks, and each needs its own remove.
				_DDeviceOnlineManagerEvent_SinkHelper sinkHelper = new _DDeviceOnlineManagerEvent_SinkHelper();
				int pdwCookie = 0;
				// Advise runs before the helper is recorded. If it throws, the list is left
				// unchanged and the finally block still releases the lock.
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_BeforeDTMConnectDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

			remove
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				// Null when no handler has been added yet or the last one was removed; removing in
				// that state does nothing.
				if (this.m_aEventSinkHelpers != null)
				{
					// count is the size before removal. The loop breaks right after RemoveAt, so
					// later indexes never shift under it.
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_DDeviceOnlineManagerEvent_SinkHelper sinkHelper = (_DDeviceOnlineManagerEvent_SinkHelper)this.m_aEventSinkHelpers[i];
						// Only the first helper whose BeforeDTMConnect field equals the handler is
						// removed. Helpers for the other events of this interface share the list
						// and are skipped. A handler that was never added leaves everything
						// unchanged.
						if (sinkHelper.m_BeforeDTMConnectDelegate != null && sinkHelper.m_BeforeDTMConnectDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// count <= 1 means the removed helper was the only one (count 1 leaves
							// 0). In that case the connection point is released and both fields
							// are reset, so the next add calls Init again. With count 3, only this
							// cookie is unadvised.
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
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		}

		/// <summary>
		/// Follows the same add and remove pattern as BeforeDTMConnect, but keeps the handler in
		/// the helper's AfterDTMConnected field.
		/// </summary>
		public event _DDeviceOnlineManagerEvent_AfterDTMConnectedEventHandler AfterDTMConnected
		{
			add
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DDeviceOnlineManagerEvent_SinkHelper sinkHelper = new _DDeviceOnlineManagerEvent_SinkHelper();
				int pdwCookie = 0;
				// The cookie returned by Advise is kept on the helper because remove must pass it
				// to Unadvise.
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_AfterDTMConnectedDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

			remove
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_DDeviceOnlineManagerEvent_SinkHelper sinkHelper = (_DDeviceOnlineManagerEvent_SinkHelper)this.m_aEventSinkHelpers[i];
						// Matches on the AfterDTMConnected field only, so the same delegate added
						// for a different event is not removed here.
						if (sinkHelper.m_AfterDTMConnectedDelegate != null && sinkHelper.m_AfterDTMConnectedDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		}

		/// <summary>
		/// Same pattern again, with the handler held in the BeforeDTMDisconnect field of its own
		/// helper.
		/// </summary>
		public event _DDeviceOnlineManagerEvent_BeforeDTMDisconnectEventHandler BeforeDTMDisconnect
		{
			add
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DDeviceOnlineManagerEvent_SinkHelper sinkHelper = new _DDeviceOnlineManagerEvent_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_BeforeDTMDisconnectDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

			remove
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_DDeviceOnlineManagerEvent_SinkHelper sinkHelper = (_DDeviceOnlineManagerEvent_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sinkHelper.m_BeforeDTMDisconnectDelegate != null && sinkHelper.m_BeforeDTMDisconnectDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		}

		/// <summary>
		/// Same pattern, with the handler held in the AfterDTMDisconnected field.
		/// </summary>
		public event _DDeviceOnlineManagerEvent_AfterDTMDisconnectedEventHandler AfterDTMDisconnected
		{
			add
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DDeviceOnlineManagerEvent_SinkHelper sinkHelper = new _DDeviceOnlineManagerEvent_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_AfterDTMDisconnectedDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

			remove
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_DDeviceOnlineManagerEvent_SinkHelper sinkHelper = (_DDeviceOnlineManagerEvent_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sinkHelper.m_AfterDTMDisconnectedDelegate != null && sinkHelper.m_AfterDTMDisconnectedDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								// Nulling the list along with m_ConnectionPoint keeps both in the
								// state that add expects before it calls Init.
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		}

		/// <summary>
		/// obj must implement IConnectionPointContainer, or the cast throws here, before any
		/// handler can be added.
		/// </summary>
		public _DDeviceOnlineManagerEvent_EventProvider(object obj)
		{
			this.m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)obj, false);
		}

		/// <summary>
		/// Disposal goes through ReleaseSinks; SuppressFinalize then stops the runtime from queuing
		/// this instance for finalization.
		/// </summary>
		public void Dispose()
		{
			this.ReleaseSinks();
			GC.SuppressFinalize(this);
		}
	}
}

namespace AXADDINLib
{
	internal sealed partial class _DnetDeviceEvents_EventProvider : _DnetDeviceEvents_Event, IDisposable
	{
		/// <summary>
		/// Same weak hold on the source as in _DDeviceOnlineManagerEvent_EventProvider; only the
		/// GUID and the sink helper type differ.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;

		private System.Collections.ArrayList m_aEventSinkHelpers;

		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint = null;

		/// <summary>
		/// Resolves the connection point for this interface's own fixed GUID and starts a fresh
		/// sink list, under the same lock and null-check conditions as the other Init methods.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
			Guid rRIID = new Guid(new byte[]
			{
				119,
				187,
				136,
				167,
				18,
				43,
				69,
				72,
				189,
				93,
				6,
				130,
				50,
				177,
				255,
				201
			});
			((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref rRIID, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Each handler gets a separate _DnetDeviceEvents_SinkHelper advised on the shared
		/// connection point, with the handler stored in its OnConfigurationUpdated field.
		/// </summary>
		public event _DnetDeviceEvents_OnConfigurationUpdatedEventHandler OnConfigurationUpdated
		{
			add
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DnetDeviceEvents_SinkHelper sinkHelper = new _DnetDeviceEvents_SinkHelper();
				int pdwCookie = 0;
				// If the connection point rejects the sink, the exception leaves the list
				// untouched and the finally block exits the monitor.
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_OnConfigurationUpdatedDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

			remove
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_DnetDeviceEvents_SinkHelper sinkHelper = (_DnetDeviceEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Helpers added for OnPrepareConfigurationUpdate sit in the same list but
						// have a null field here, so the null check skips them.
						if (sinkHelper.m_OnConfigurationUpdatedDelegate != null && sinkHelper.m_OnConfigurationUpdatedDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// When this was the last helper of either event, the connection point
							// is released and the next add of either event reconnects through
							// Init.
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
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		}

		/// <summary>
		/// Uses the same lifecycle as OnConfigurationUpdated, with the delegate kept in the
		/// helper's OnPrepareConfigurationUpdate field.
		/// </summary>
		public event _DnetDeviceEvents_OnPrepareConfigurationUpdateEventHandler OnPrepareConfigurationUpdate
		{
			add
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DnetDeviceEvents_SinkHelper sinkHelper = new _DnetDeviceEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_OnPrepareConfigurationUpdateDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

			remove
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_DnetDeviceEvents_SinkHelper sinkHelper = (_DnetDeviceEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnPrepareConfigurationUpdateDelegate != null && sinkHelper.m_OnPrepareConfigurationUpdateDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// As an example, with one helper per event (count 2), removing this
							// one only unadvises it, and the connection point stays open for the
							// other.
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
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		}

		/// <summary>
		/// The cast to IConnectionPointContainer checks obj right away; the connection point itself
		/// is only looked up on the first add.
		/// </summary>
		public _DnetDeviceEvents_EventProvider(object obj)
		{
			this.m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)obj, false);
		}

		public void Dispose()
		{
			this.ReleaseSinks();
			GC.SuppressFinalize(this);
		}
	}
}

namespace AXADDINLib
{
	internal sealed partial class _DReloadCatalogEvents_EventProvider : _DReloadCatalogEvents_Event, IDisposable
	{
		/// <summary>
		/// Weak reference to the event source for _DReloadCatalogEvents; Init relies on it still
		/// being alive.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;

		private System.Collections.ArrayList m_aEventSinkHelpers;

		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint = null;

		/// <summary>
		/// Same lazy connect as the other providers, using this interface's own fixed GUID.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
			Guid rRIID = new Guid(new byte[]
			{
				115,
				42,
				174,
				74,
				231,
				39,
				225,
				78,
				130,
				138,
				165,
				100,
				88,
				216,
				6,
				134
			});
			((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref rRIID, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// This interface exposes a single event here, so every helper in the list carries an
		/// OnProgress delegate.
		/// </summary>
		public event _DReloadCatalogEvents_OnProgressEventHandler OnProgress
		{
			add
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DReloadCatalogEvents_SinkHelper sinkHelper = new _DReloadCatalogEvents_SinkHelper();
				int pdwCookie = 0;
				// Advise hands the new sink to the connection point and returns the cookie that
				// remove later passes to Unadvise.
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_OnProgressDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

			remove
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_DReloadCatalogEvents_SinkHelper sinkHelper = (_DReloadCatalogEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The first helper whose OnProgress delegate equals the handler is
						// removed. With duplicates, later copies stay advised.
						if (sinkHelper.m_OnProgressDelegate != null && sinkHelper.m_OnProgressDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// Removing the only remaining OnProgress handler releases the
							// connection point, so adding a handler afterwards looks it up again.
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
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		}

		/// <summary>
		/// The constructor does no COM work beyond the cast; connecting waits until the first
		/// OnProgress handler is added.
		/// </summary>
		public _DReloadCatalogEvents_EventProvider(object obj)
		{
			this.m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)obj, false);
		}

		/// <summary>
		/// Disposal delegates to ReleaseSinks, then SuppressFinalize stops this instance from being
		/// queued for finalization.
		/// </summary>
		public void Dispose()
		{
			this.ReleaseSinks();
			GC.SuppressFinalize(this);
		}
	}
}
