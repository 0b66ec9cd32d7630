using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;using System.Runtime.InteropServices.ComTypes;

namespace AXSYCONLib
{
  //============================================================================
  // Event Provider class for _IDeviceCatalogEvents
  //============================================================================
  internal sealed partial class _IDeviceCatalogEvents_EventProvider : 
              AXSYCONLib._IDeviceCatalogEvents_Event,System.IDisposable {
    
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
               // The container must expose a connection point for this GUID. Otherwise
               // FindConnectionPoint throws, and the add that triggered Init registers nothing.
               Guid tmpGUID = new Guid(new byte[]{50,180,105,198,
          182,181,251,76,
          175,207,14,177,
          44,153,183,175});m_ConnectionPointContainer.FindConnectionPoint(
              ref tmpGUID,
              out tmp);
              

      m_ConnectionPoint = tmp;

      // initiate enumerable collection of event sink helpers m_aEventSinkHelpers.
      m_aEventSinkHelpers = new System.Collections.ArrayList();
    }
    
    /// <summary>
    /// Init runs lazily on the first add. It runs again after the last handler is removed, because
    /// that removal clears both the connection point and the helper list.
    /// </summary>
    public event _IDeviceCatalogEvents_OnProgressEventHandler OnProgress
    {
      add
      {
        lock(this)
        {
          // check if initialized
          if(m_ConnectionPoint == null)
            Init();

          // instantiate _IDeviceCatalogEvents_SinkHelper helper class
          var eventSinkHelper = new _IDeviceCatalogEvents_SinkHelper();
        
          // Advise the connection point. Event sink helper's IDispatch implementation will
          // be called when the event is fired.

          int connectionPointCookie = 0;
          // Advise comes before the helper is recorded, so a failed Advise leaves the list
          // unchanged.
          m_ConnectionPoint.Advise(eventSinkHelper, out connectionPointCookie);
          eventSinkHelper.m_dwCookie = connectionPointCookie;

          // register user event handler
          eventSinkHelper.m_OnProgressDelegate = value;
        
          // add this to the list of event sink helpers.
          m_aEventSinkHelpers.Add(eventSinkHelper);
        }
      }

      // Removing a handler that was never added, or removing after everything is released, returns
      // with no effect. Delegate.Equals compares target and method, so an equal delegate instance
      // also matches.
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
            var eventSinkHelper = (_IDeviceCatalogEvents_SinkHelper)m_aEventSinkHelpers[nIndex];

            // check if this event sink helper contains the passed in event handler reference
            if(!(eventSinkHelper.m_OnProgressDelegate == null) && eventSinkHelper.m_OnProgressDelegate.Equals(value))
            {
              // Event sink helper found containing the passed in event
              // handler reference. Find and remove the event handler contained within
              // the helper event sink class.
              m_aEventSinkHelpers.RemoveAt(nIndex);
            
              // Unadvise the connection point
              m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

              // Only when this was the last helper is the connection point released and both
              // fields nulled. The next add then queries the container again.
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
    public _IDeviceCatalogEvents_EventProvider(object obj)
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
