/*
 * Receives network view events through the _DAxNetworkViewEvents interface and forwards each one
 * to a delegate stored in a public field, doing nothing when that field is null. The prepare event
 * passes its flag and text arguments by reference, so whatever the delegate writes to them reaches
 * the caller of OnPrepareConfigurationUpdate.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;
using System.Security.Permissions;

namespace AXSYCONLib
{
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DAxNetworkViewEvents_SinkHelper : _DAxNetworkViewEvents
    {
        public _DAxNetworkViewEvents_OnConfigurationUpdatedEventHandler m_OnConfigurationUpdatedDelegate;

        public _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEventHandler m_OnPrepareConfigurationUpdateDelegate;

        public int m_dwCookie;

        public void OnConfigurationUpdated(string name, UpdateDevice device, UpdateAction action)
        {
            // Reading the field into a local first means that a delegate cleared by another thread
            // between the null check and the call cannot cause a NullReferenceException.
            _DAxNetworkViewEvents_OnConfigurationUpdatedEventHandler onConfigurationUpdatedDelegate = this.m_OnConfigurationUpdatedDelegate;
            if (onConfigurationUpdatedDelegate != null)
            {
                onConfigurationUpdatedDelegate(name, device, action);
            }
        }

        public void OnPrepareConfigurationUpdate(string name, UpdateDevice device, UpdateAction action, ref bool flag, ref string text)
        {
            _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEventHandler onPrepareConfigurationUpdateDelegate = this.m_OnPrepareConfigurationUpdateDelegate;
            if (onPrepareConfigurationUpdateDelegate != null)
            {
                onPrepareConfigurationUpdateDelegate(name, device, action, ref flag, ref text);
            }
        }

        internal _DAxNetworkViewEvents_SinkHelper()
        {
            // Fields start at zero and null, so no event is forwarded until a delegate is
            // assigned.
            this.m_dwCookie = 0;
            this.m_OnConfigurationUpdatedDelegate = null;
            this.m_OnPrepareConfigurationUpdateDelegate = null;
            return;
        }
    }
}
