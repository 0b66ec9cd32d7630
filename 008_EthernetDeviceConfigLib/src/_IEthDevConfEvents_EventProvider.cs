/*
 * Bridges the COM connection-point event source for the _IEthDevConfEvents interface to five .NET
 * events: KeyDown, DeviceSelected, ScanProgress, ConfigProgress and Error. Each `add` lazily looks
 * up the connection point on the wrapped container and registers a new sink helper via `Advise`.
 * It keeps the returned cookie in that helper together with the subscriber's delegate. Each
 * `remove` finds the matching helper, unregisters it with `Unadvise` and, when it was the last
 * one, releases the connection point so a later `add` starts over. All accessors lock on the
 * provider instance, so subscription changes from several threads are serialized.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace EthernetDeviceConfigLib
{
    sealed internal partial class _IEthDevConfEvents_EventProvider : _IEthDevConfEvents_Event, IDisposable
    {
        /// <summary>
        /// Source object passed to the constructor; `Init` queries it for the connection point each
        /// time the provider starts from an empty state.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink helper per active subscription, across all five events. It is null before the
        /// first `add` and after the last `remove`, and `Init` recreates it.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means no live connection; every `add` tests this to decide whether `Init` must run
        /// first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint = null;

        /// <summary>
        /// Called only from the `add` accessors while the lock is held. It sets up both the
        /// connection point and a fresh helper list, so the two fields come into use together.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tempConnectionPoint = null;
            Guid tempGuid;

            // Interface identifier of the outgoing event interface, built from its 16 raw bytes
            // and passed by reference to the lookup.
            tempGuid = new Guid(new byte[] { 0x5d, 0xca, 0x44, 0xac, 0x5c, 0x91, 0x91, 0x4d, 0x93, 0xe8, 0x40, 0xb2, 0x9e, 0x1c, 0x9, 0x50 });
            // The found connection point lands in a local first and is stored in the field only
            // after the lookup returns.
            m_ConnectionPointContainer.FindConnectionPoint(ref tempGuid, out tempConnectionPoint);
            m_ConnectionPoint = tempConnectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        #region _IEthDevConfEvents_Event Members

        /// <summary>
        /// Every subscription gets its own sink helper and its own COM advise connection, so
        /// subscribing the same delegate twice creates two connections and two cookies.
        /// </summary>
        public event _IEthDevConfEvents_KeyDownEventHandler KeyDown
        {
            add
            {
                _IEthDevConfEvents_SinkHelper tempSinkHelper;
                int tempCookie;

                lock (this)
                {
                    // Runs on the first subscription and again after a `remove` has torn
                    // everything down, re-creating the connection point and list.
                    if (m_ConnectionPoint == null) Init();

                    tempSinkHelper = new _IEthDevConfEvents_SinkHelper();
                    tempCookie = 0;
                    // Registers the helper with the COM source. The out cookie identifies this
                    // single connection and is the only handle `Unadvise` accepts later.
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    // A helper carries just the delegate for the event it was created for; its
                    // other delegate fields stay unset, which is what lets `remove` tell helpers
                    // of different events apart.
                    tempSinkHelper.m_KeyDownDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            // Removes at most one subscription per call: the first helper whose KeyDown delegate
            // equals `value`. An unknown delegate, or a provider with no subscriptions, leaves
            // everything unchanged.
            remove
            {
                int tempIndex, tempCount;
                _IEthDevConfEvents_SinkHelper tempSinkHelper;

                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        tempCount = m_aEventSinkHelpers.Count;
                        // `tempCount` is the size before any removal. It also serves below to
                        // detect whether the helper being removed is the last one of all events.
                        for (tempIndex = 0; tempIndex < tempCount; tempIndex++)
                        {
                            tempSinkHelper = (_IEthDevConfEvents_SinkHelper)m_aEventSinkHelpers[tempIndex];
                            // The null check skips helpers registered for the other four events,
                            // whose KeyDown field was never set.
                            if ((tempSinkHelper.m_KeyDownDelegate != null) && tempSinkHelper.m_KeyDownDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(tempIndex);
                                // Uses the cookie saved at `add` time to end that one COM
                                // connection; other subscribers keep theirs.
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                // Example: with two helpers, removing one sees `tempCount` 2 and
                                // keeps the connection point. Removing the remaining one sees 1
                                // and releases it, nulling both fields, so the next `add` calls
                                // `Init` again.
                                if (tempCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }

                                // Required because `RemoveAt` shifted later entries down while
                                // `tempCount` still holds the old size; continuing the loop would
                                // skip an entry and index past the end.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as KeyDown, storing and matching the subscriber in the helper's
        /// DeviceSelected delegate field.
        /// </summary>
        public event _IEthDevConfEvents_DeviceSelectedEventHandler DeviceSelected
        {
            add
            {
                _IEthDevConfEvents_SinkHelper tempSinkHelper;
                int tempCookie;

                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();

                    tempSinkHelper = new _IEthDevConfEvents_SinkHelper();
                    tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_DeviceSelectedDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove
            {
                int tempIndex, tempCount;
                _IEthDevConfEvents_SinkHelper tempSinkHelper;

                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        tempCount = m_aEventSinkHelpers.Count;
                        for (tempIndex = 0; tempIndex < tempCount; tempIndex++)
                        {
                            tempSinkHelper = (_IEthDevConfEvents_SinkHelper)m_aEventSinkHelpers[tempIndex];
                            // Only helpers created by a DeviceSelected `add` have this field set,
                            // so other events' subscriptions are never removed here.
                            if ((tempSinkHelper.m_DeviceSelectedDelegate != null) && tempSinkHelper.m_DeviceSelectedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(tempIndex);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if (tempCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as KeyDown, storing and matching the subscriber in the helper's
        /// ScanProgress delegate field.
        /// </summary>
        public event _IEthDevConfEvents_ScanProgressEventHandler ScanProgress
        {
            add
            {
                _IEthDevConfEvents_SinkHelper tempSinkHelper;
                int tempCookie;

                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();

                    tempSinkHelper = new _IEthDevConfEvents_SinkHelper();
                    tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_ScanProgressDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove
            {
                int tempIndex, tempCount;
                _IEthDevConfEvents_SinkHelper tempSinkHelper;

                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        tempCount = m_aEventSinkHelpers.Count;
                        for (tempIndex = 0; tempIndex < tempCount; tempIndex++)
                        {
                            tempSinkHelper = (_IEthDevConfEvents_SinkHelper)m_aEventSinkHelpers[tempIndex];
                            if ((tempSinkHelper.m_ScanProgressDelegate != null) && tempSinkHelper.m_ScanProgressDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(tempIndex);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                // Counts helpers of all events, so the connection point stays
                                // alive while any other event still has a subscriber.
                                if (tempCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as KeyDown, storing and matching the subscriber in the helper's
        /// ConfigProgress delegate field.
        /// </summary>
        public event _IEthDevConfEvents_ConfigProgressEventHandler ConfigProgress
        {
            add
            {
                _IEthDevConfEvents_SinkHelper tempSinkHelper;
                int tempCookie;

                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();

                    tempSinkHelper = new _IEthDevConfEvents_SinkHelper();
                    tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_ConfigProgressDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove
            {
                int tempIndex, tempCount;
                _IEthDevConfEvents_SinkHelper tempSinkHelper;

                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        tempCount = m_aEventSinkHelpers.Count;
                        for (tempIndex = 0; tempIndex < tempCount; tempIndex++)
                        {
                            tempSinkHelper = (_IEthDevConfEvents_SinkHelper)m_aEventSinkHelpers[tempIndex];
                            if ((tempSinkHelper.m_ConfigProgressDelegate != null) && tempSinkHelper.m_ConfigProgressDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(tempIndex);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if (tempCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as KeyDown, storing and matching the subscriber in the helper's Error
        /// delegate field.
        /// </summary>
        public event _IEthDevConfEvents_ErrorEventHandler Error
        {
            add
            {
                _IEthDevConfEvents_SinkHelper tempSinkHelper;
                int tempCookie;

                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();

                    tempSinkHelper = new _IEthDevConfEvents_SinkHelper();
                    tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_ErrorDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove
            {
                int tempIndex, tempCount;
                _IEthDevConfEvents_SinkHelper tempSinkHelper;

                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        tempCount = m_aEventSinkHelpers.Count;
                        for (tempIndex = 0; tempIndex < tempCount; tempIndex++)
                        {
                            tempSinkHelper = (_IEthDevConfEvents_SinkHelper)m_aEventSinkHelpers[tempIndex];
                            if ((tempSinkHelper.m_ErrorDelegate != null) && tempSinkHelper.m_ErrorDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(tempIndex);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                // As in the other `remove` accessors, a count of one means this
                                // was the final subscription, so the shared connection point is
                                // released here.
                                if (tempCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }

                                break;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Takes the COM source object; no connection is made until the first subscription.
        /// </summary>
        public _IEthDevConfEvents_EventProvider(object objSource)
        {
            // The cast throws `InvalidCastException` if the source does not implement
            // `IConnectionPointContainer`, so construction fails at once rather than on the first
            // `add`.
            m_ConnectionPointContainer = (IConnectionPointContainer)objSource;
        }

        #region IDisposable implementation

        public void Dispose()
        {
            // Hands teardown of the current subscriptions to `ReleaseSinks` before finalization is
            // suppressed.
            this.ReleaseSinks();
            // Tells the runtime not to run a finalizer for this instance once `Dispose` has done
            // its work.
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
