using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;using System.Runtime.InteropServices.ComTypes;

namespace AXSYCONLib
{
  //============================================================================
  // Event Provider class for _DAxProjectTreeEvents
  //============================================================================
  internal sealed partial class _DAxProjectTreeEvents_EventProvider : 
              AXSYCONLib._DAxProjectTreeEvents_Event,System.IDisposable {
    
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
               // The GUID names the source interface whose connection point is requested. An
               // unsupported interface comes back as a failed HRESULT and surfaces here as an
               // exception.
               Guid tmpGUID = new Guid(new byte[]{36,136,161,218,
          141,158,70,74,
          186,29,237,159,
          164,225,123,45});m_ConnectionPointContainer.FindConnectionPoint(
              ref tmpGUID,
              out tmp);
              

      m_ConnectionPoint = tmp;

      // initiate enumerable collection of event sink helpers m_aEventSinkHelpers.
      m_aEventSinkHelpers = new System.Collections.ArrayList();
    }

    // Constructor. Requires object implementing IConnectionPointContainer interface.
    public _DAxProjectTreeEvents_EventProvider(object obj)
    {
      // copy the ConnectionPointContainer pointer
      m_ConnectionPointContainer = (IConnectionPointContainer)obj;
    }

    public void Dispose()
    {
      ReleaseSinks();
      // Finalization is suppressed after cleanup has already run here, so the runtime does not run
      // it a second time for this object.
      System.GC.SuppressFinalize(this);
    }
  }
}
