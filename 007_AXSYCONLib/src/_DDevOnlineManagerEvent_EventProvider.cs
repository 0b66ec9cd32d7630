using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;using System.Runtime.InteropServices.ComTypes;

namespace AXSYCONLib
{
  //============================================================================
  // Event Provider class for _DDevOnlineManagerEvent
  //============================================================================
  internal sealed partial class _DDevOnlineManagerEvent_EventProvider : 
              AXSYCONLib._DDevOnlineManagerEvent_Event,System.IDisposable {
    
    // connection point container object (provides FindConnectionPoint method)
    private IConnectionPointContainer m_ConnectionPointContainer;

    // collection of event sink helpers hooked up to this event handler.
    private System.Collections.ArrayList m_aEventSinkHelpers;

    // connection point on coclass for this event sink
    private IConnectionPoint m_ConnectionPoint;

    // Call Init to initialize the event provider
    private void Init()
    {
      // Initialize event handling by getting the connection point object
      // representing the source interface.
          IConnectionPoint tmp = null;
               // One connection point serves all four connect and disconnect events. If the GUID
               // is unsupported, FindConnectionPoint throws, so the add that called Init registers
               // nothing.
               Guid tmpGUID = new Guid(new byte[]{226,62,125,11,
          1,203,55,74,
          174,44,85,29,
          169,210,26,70});m_ConnectionPointContainer.FindConnectionPoint(
              ref tmpGUID,
              out tmp);
              

      m_ConnectionPoint = tmp;

      // initiate enumerable collection of event sink helpers m_aEventSinkHelpers.
      m_aEventSinkHelpers = new System.Collections.ArrayList();
    }
    
    /// <summary>
    /// All four events here share m_ConnectionPoint and m_aEventSinkHelpers. The first add on any
    /// of them runs Init, and the connection point is released only when the last helper of any
    /// event is removed.
    /// </summary>
    public event _DDevOnlineManagerEvent_BeforeDTMConnectEventHandler BeforeDTMConnect
    {
      add
      {
        // One lock on the provider orders adds and removes across all four events, so Init, Advise
        // and list changes never interleave.
        lock(this)
        {
          // check if initialized
          if(m_ConnectionPoint == null)
            Init();

          // instantiate _DDevOnlineManagerEvent_SinkHelper helper class
          var eventSinkHelper = new _DDevOnlineManagerEvent_SinkHelper();
        
          // Advise the connection point. Event sink helper's IDispatch implementation will
          // be called when the event is fired.

          int connectionPointCookie = 0;
          // Every add advises a new helper, even when the same delegate is already registered.
          // Each such registration is delivered separately and needs its own remove.
          m_ConnectionPoint.Advise(eventSinkHelper, out connectionPointCookie);
          // The cookie ties this helper to its own connection and is the only value Unadvise
          // accepts.
          eventSinkHelper.m_dwCookie = connectionPointCookie;

          // register user event handler
          eventSinkHelper.m_BeforeDTMConnectDelegate = value;
        
          // add this to the list of event sink helpers.
          m_aEventSinkHelpers.Add(eventSinkHelper);
        }
      }

      remove
      {
        lock(this)
        {
          // if no existing event sink helpers then return.
          if(m_aEventSinkHelpers == null)
            return;
          // else search sink helper collection for one containing the passed
          // in event handler reference.
          int nCount = m_aEventSinkHelpers.Count;
          // nCount is captured before RemoveAt. Breaking straight after the removal keeps the
          // stale bound from indexing past the shortened list.
          for(int nIndex = 0 ; nIndex < nCount ; nIndex++)
          {
            // Helpers added for the other three events leave this delegate field null, so the
            // check below skips them.
            var eventSinkHelper = (_DDevOnlineManagerEvent_SinkHelper)m_aEventSinkHelpers[nIndex];

            // check if this event sink helper contains the passed in event handler reference
            if(!(eventSinkHelper.m_BeforeDTMConnectDelegate == null) && eventSinkHelper.m_BeforeDTMConnectDelegate.Equals(value))
            {
              // Event sink helper found containing the passed in event
              // handler reference. Find and remove the event handler contained within
              // the helper event sink class.
              m_aEventSinkHelpers.RemoveAt(nIndex);
            
              // Unadvise the connection point
              m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

              // nCount of one means the list held only this helper, so no handler from any of the
              // four events is still listening.
              if(nCount == 1)
              {
                // Release the connection point object for this event
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);

                // Signal that this event is unhooked and local variables are no longer initialized.
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }

              // helper event sink found and event handler reference removed.
              break;
            }
          }
        }
      }
    }
    
    /// <summary>
    /// This event follows the same add and remove scheme as BeforeDTMConnect. Removal looks only at
    /// m_AfterDTMConnectedDelegate, so handlers of other events are never matched here.
    /// </summary>
    public event _DDevOnlineManagerEvent_AfterDTMConnectedEventHandler AfterDTMConnected
    {
      add
      {
        lock(this)
        {
          // check if initialized
          if(m_ConnectionPoint == null)
            Init();

          // instantiate _DDevOnlineManagerEvent_SinkHelper helper class
          var eventSinkHelper = new _DDevOnlineManagerEvent_SinkHelper();
        
          // Advise the connection point. Event sink helper's IDispatch implementation will
          // be called when the event is fired.

          int connectionPointCookie = 0;
          // If Advise throws, the helper is neither given the delegate nor added to the list.
          m_ConnectionPoint.Advise(eventSinkHelper, out connectionPointCookie);
          eventSinkHelper.m_dwCookie = connectionPointCookie;

          // register user event handler
          eventSinkHelper.m_AfterDTMConnectedDelegate = value;
        
          // add this to the list of event sink helpers.
          m_aEventSinkHelpers.Add(eventSinkHelper);
        }
      }

      remove
      {
        lock(this)
        {
          // if no existing event sink helpers then return.
          if(m_aEventSinkHelpers == null)
            return;
          // else search sink helper collection for one containing the passed
          // in event handler reference.
          int nCount = m_aEventSinkHelpers.Count;
          for(int nIndex = 0 ; nIndex < nCount ; nIndex++)
          {
            var eventSinkHelper = (_DDevOnlineManagerEvent_SinkHelper)m_aEventSinkHelpers[nIndex];

            // check if this event sink helper contains the passed in event handler reference
            if(!(eventSinkHelper.m_AfterDTMConnectedDelegate == null) && eventSinkHelper.m_AfterDTMConnectedDelegate.Equals(value))
            {
              // Event sink helper found containing the passed in event
              // handler reference. Find and remove the event handler contained within
              // the helper event sink class.
              m_aEventSinkHelpers.RemoveAt(nIndex);
            
              // Unadvise the connection point
              m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

              // Releasing here and nulling both fields makes the next add rerun Init and ask the
              // container for a fresh connection point.
              if(nCount == 1)
              {
                // Release the connection point object for this event
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);

                // Signal that this event is unhooked and local variables are no longer initialized.
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }

              // helper event sink found and event handler reference removed.
              break;
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Removing a handler that is not registered leaves state unchanged. So does removing any
    /// handler after the last one was released.
    /// </summary>
    public event _DDevOnlineManagerEvent_BeforeDTMDisconnectEventHandler BeforeDTMDisconnect
    {
      add
      {
        lock(this)
        {
          // check if initialized
          if(m_ConnectionPoint == null)
            Init();

          // instantiate _DDevOnlineManagerEvent_SinkHelper helper class
          var eventSinkHelper = new _DDevOnlineManagerEvent_SinkHelper();
        
          // Advise the connection point. Event sink helper's IDispatch implementation will
          // be called when the event is fired.

          int connectionPointCookie = 0;
          m_ConnectionPoint.Advise(eventSinkHelper, out connectionPointCookie);
          eventSinkHelper.m_dwCookie = connectionPointCookie;

          // register user event handler
          eventSinkHelper.m_BeforeDTMDisconnectDelegate = value;
        
          // add this to the list of event sink helpers.
          m_aEventSinkHelpers.Add(eventSinkHelper);
        }
      }

      remove
      {
        lock(this)
        {
          // if no existing event sink helpers then return.
          if(m_aEventSinkHelpers == null)
            return;
          // else search sink helper collection for one containing the passed
          // in event handler reference.
          int nCount = m_aEventSinkHelpers.Count;
          for(int nIndex = 0 ; nIndex < nCount ; nIndex++)
          {
            var eventSinkHelper = (_DDevOnlineManagerEvent_SinkHelper)m_aEventSinkHelpers[nIndex];

            // check if this event sink helper contains the passed in event handler reference
            if(!(eventSinkHelper.m_BeforeDTMDisconnectDelegate == null) && eventSinkHelper.m_BeforeDTMDisconnectDelegate.Equals(value))
            {
              // Event sink helper found containing the passed in event
              // handler reference. Find and remove the event handler contained within
              // the helper event sink class.
              m_aEventSinkHelpers.RemoveAt(nIndex);
            
              // Unadvise the connection point
              m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

              if(nCount == 1)
              {
                // Release the connection point object for this event
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);

                // Signal that this event is unhooked and local variables are no longer initialized.
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }

              // helper event sink found and event handler reference removed.
              break;
            }
          }
        }
      }
    }
    
    public event _DDevOnlineManagerEvent_AfterDTMDisconnectedEventHandler AfterDTMDisconnected
    {
      add
      {
        lock(this)
        {
          // check if initialized
          if(m_ConnectionPoint == null)
            Init();

          // instantiate _DDevOnlineManagerEvent_SinkHelper helper class
          var eventSinkHelper = new _DDevOnlineManagerEvent_SinkHelper();
        
          // Advise the connection point. Event sink helper's IDispatch implementation will
          // be called when the event is fired.

          int connectionPointCookie = 0;
          m_ConnectionPoint.Advise(eventSinkHelper, out connectionPointCookie);
          eventSinkHelper.m_dwCookie = connectionPointCookie;

          // register user event handler
          eventSinkHelper.m_AfterDTMDisconnectedDelegate = value;
        
          // add this to the list of event sink helpers.
          m_aEventSinkHelpers.Add(eventSinkHelper);
        }
      }

      remove
      {
        lock(this)
        {
          // if no existing event sink helpers then return.
          if(m_aEventSinkHelpers == null)
            return;
          // else search sink helper collection for one containing the passed
          // in event handler reference.
          int nCount = m_aEventSinkHelpers.Count;
          for(int nIndex = 0 ; nIndex < nCount ; nIndex++)
          {
            var eventSinkHelper = (_DDevOnlineManagerEvent_SinkHelper)m_aEventSinkHelpers[nIndex];

            // check if this event sink helper contains the passed in event handler reference
            if(!(eventSinkHelper.m_AfterDTMDisconnectedDelegate == null) && eventSinkHelper.m_AfterDTMDisconnectedDelegate.Equals(value))
            {
              // Event sink helper found containing the passed in event
              // handler reference. Find and remove the event handler contained within
              // the helper event sink class.
              m_aEventSinkHelpers.RemoveAt(nIndex);
            
              // Unadvise the connection point
              m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

              if(nCount == 1)
              {
                // Release the connection point object for this event
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);

                // Signal that this event is unhooked and local variables are no longer initialized.
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }

              // helper event sink found and event handler reference removed.
              break;
            }
          }
        }
      }
    }
    
    // Constructor. Requires object implementing IConnectionPointContainer interface.
    public _DDevOnlineManagerEvent_EventProvider(object obj)
    {
      // copy the ConnectionPointContainer pointer
      m_ConnectionPointContainer = (IConnectionPointContainer)obj;
    }

    public void Dispose()
    {
      ReleaseSinks();
      // Finalization is suppressed once cleanup has already run, so the runtime does not repeat
      // it.
      System.GC.SuppressFinalize(this);
    }
  }
}
