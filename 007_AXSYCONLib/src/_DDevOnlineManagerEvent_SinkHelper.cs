/*
 * Forwards the four connect and disconnect events of _DDevOnlineManagerEvent, each carrying a dtm
 * string, to delegates kept in public fields, and skips any event whose field is null. The two
 * Before methods take cancel by reference, so a delegate can set it and the calling code sees that
 * value when the method returns. The After methods only report the event. The internal constructor
 * clears all four fields and the cookie.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;
using System.Security.Permissions;

namespace AXSYCONLib
{
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DDevOnlineManagerEvent_SinkHelper : _DDevOnlineManagerEvent
    {
        public _DDevOnlineManagerEvent_BeforeDTMConnectEventHandler m_BeforeDTMConnectDelegate;

        public _DDevOnlineManagerEvent_AfterDTMConnectedEventHandler m_AfterDTMConnectedDelegate;

        public _DDevOnlineManagerEvent_BeforeDTMDisconnectEventHandler m_BeforeDTMDisconnectDelegate;

        public _DDevOnlineManagerEvent_AfterDTMDisconnectedEventHandler m_AfterDTMDisconnectedDelegate;

        public int m_dwCookie;

        public void BeforeDTMConnect(string dtm, ref bool cancel)
        {
            // Copying the field to a local before checking it keeps the check and the call on the
            // same delegate, even if the field is reassigned in between.
            _DDevOnlineManagerEvent_BeforeDTMConnectEventHandler beforeDTMConnectDelegate = this.m_BeforeDTMConnectDelegate;
            if (beforeDTMConnectDelegate != null)
            {
                beforeDTMConnectDelegate(dtm, ref cancel);
            }
        }

        public void AfterDTMConnected(string dtm)
        {
            _DDevOnlineManagerEvent_AfterDTMConnectedEventHandler afterDTMConnectedDelegate = this.m_AfterDTMConnectedDelegate;
            if (afterDTMConnectedDelegate != null)
            {
                afterDTMConnectedDelegate(dtm);
            }
        }

        public void BeforeDTMDisconnect(string dtm, ref bool cancel)
        {
            _DDevOnlineManagerEvent_BeforeDTMDisconnectEventHandler beforeDTMDisconnectDelegate = this.m_BeforeDTMDisconnectDelegate;
            // When no delegate is set, cancel keeps the value the caller passed in.
            if (beforeDTMDisconnectDelegate != null)
            {
                beforeDTMDisconnectDelegate(dtm, ref cancel);
            }
        }

        public void AfterDTMDisconnected(string dtm)
        {
            _DDevOnlineManagerEvent_AfterDTMDisconnectedEventHandler afterDTMDisconnectedDelegate = this.m_AfterDTMDisconnectedDelegate;
            if (afterDTMDisconnectedDelegate != null)
            {
                afterDTMDisconnectedDelegate(dtm);
            }
        }

        internal _DDevOnlineManagerEvent_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_BeforeDTMConnectDelegate = null;
            this.m_AfterDTMConnectedDelegate = null;
            this.m_BeforeDTMDisconnectDelegate = null;
            this.m_AfterDTMDisconnectedDelegate = null;
            return;
        }
    }
}
