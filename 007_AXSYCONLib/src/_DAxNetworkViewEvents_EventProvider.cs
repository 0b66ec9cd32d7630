using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;using System.Runtime.InteropServices.ComTypes;

namespace AXSYCONLib
{
  //============================================================================
  // Event Provider class for _DAxNetworkViewEvents
  //============================================================================
  internal sealed partial class _DAxNetworkViewEvents_EventProvider : 
              AXSYCONLib._DAxNetworkViewEvents_Event,System.IDisposable {
    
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
               // The container must expose a connection point for this GUID. Otherwise Init
               // throws, and the add that triggered it registers nothing.
               Guid tmpGUID = new Guid(new byte[]{168,74,18,0,
          116,153,44,68,
          128,33,163,26,
          140,28,49,140});m_ConnectionPointContainer.FindConnectionPoint(
              ref tmpGUID,
              out tmp);
              

      m_ConnectionPoint = tmp;

      // initiate enumerable collection of event sink helpers m_aEventSinkHelpers.
      m_aEventSinkHelpers = new System.Collections.ArrayList();
    }
    
    /// <summary>
    /// Both events of this provider share one connection point and one helper list. The first
    /// handler added to either event initializes them, and only removing the very last helper of
    /// either event releases them.
    /// </summary>
    public event _DAxNetworkViewEvents_OnConfigurationUpdatedEventHandler OnConfigurationUpdated
    {
      add
      {
        // Adds and removes for every event on this provider lock the same object, which keeps
        // Init, Advise and the list in step.
        lock(this)
        {
          // check if initialized
          if(m_ConnectionPoint == null)
            Init();

          // instantiate _DAxNetworkViewEvents_SinkHelper helper class
          var eventSinkHelper = new _DAxNetworkViewEvents_SinkHelper();
        
          // Advise the connection point. Event sink helper's IDispatch implementation will
          // be called when the event is fired.

          int connectionPointCookie = 0;
          // Advise runs before the helper is recorded. If it throws, nothing is added to the list
          // and no cookie is left to unadvise.
          m_ConnectionPoint.Advise(eventSinkHelper, out connectionPointCookie);
          // The cookie is the only handle Unadvise accepts, so each helper keeps the one returned
          // for its own connection.
          eventSinkHelper.m_dwCookie = connectionPointCookie;

          // register user event handler
          eventSinkHelper.m_OnConfigurationUpdatedDelegate = value;
        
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
          // nCount is read before RemoveAt shrinks the list. The loop breaks right after the
          // removal, so the stale bound is never used as an index.
          for(int nIndex=0;nIndex<nCount;nIndex++)
          {
            var eventSinkHelper = (_DAxNetworkViewEvents_SinkHelper)m_aEventSinkHelpers[nIndex];

            // check if this event sink helper contains the passed in event handler reference
            if(!(eventSinkHelper.m_OnConfigurationUpdatedDelegate == null) && eventSinkHelper.m_OnConfigurationUpdatedDelegate.Equals(value))
            {
              // Event sink helper found containing the passed in event
              // handler reference. Find and remove the event handler contained within
              // the helper event sink class.
              m_aEventSinkHelpers.RemoveAt(nIndex);
            
              // Unadvise the connection point
              m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

              // A count of one before removal means the list is now empty for both events, not
              // just this one.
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
    /// Each add creates its own helper and connection, so adding the same handler twice needs two
    /// removes. A remove matches only helpers whose OnPrepareConfigurationUpdate field is set,
    /// which skips helpers of the other event.
    /// </summary>
    public event _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEventHandler OnPrepareConfigurationUpdate
    {
      add
      {
        lock(this)
        {
          // check if initialized
          if(m_ConnectionPoint == null)
            Init();

          // instantiate _DAxNetworkViewEvents_SinkHelper helper class
          var eventSinkHelper = new _DAxNetworkViewEvents_SinkHelper();
        
          // Advise the connection point. Event sink helper's IDispatch implementation will
          // be called when the event is fired.

          int connectionPointCookie = 0;
          m_ConnectionPoint.Advise(eventSinkHelper, out connectionPointCookie);
          eventSinkHelper.m_dwCookie = connectionPointCookie;

          // register user event handler
          eventSinkHelper.m_OnPrepareConfigurationUpdateDelegate = value;
        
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
            var eventSinkHelper = (_DAxNetworkViewEvents_SinkHelper)m_aEventSinkHelpers[nIndex];

            // check if this event sink helper contains the passed in event handler reference
            if(!(eventSinkHelper.m_OnPrepareConfigurationUpdateDelegate == null) && eventSinkHelper.m_OnPrepareConfigurationUpdateDelegate.Equals(value))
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
    public _DAxNetworkViewEvents_EventProvider(object obj)
    {
      // copy the ConnectionPointContainer pointer
      m_ConnectionPointContainer = (IConnectionPointContainer)obj;
    }

    public void Dispose()
    {
      ReleaseSinks();
      System.GC.SuppressFinalize(this);
    }
  }
}
