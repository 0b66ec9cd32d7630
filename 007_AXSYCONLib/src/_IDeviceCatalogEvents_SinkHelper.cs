/*
 * Passes each progress report of _IDeviceCatalogEvents, made up of a step number, a text and a
 * total, unchanged to the delegate in m_OnProgressDelegate, and drops the report when that field
 * is null.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;
using System.Security.Permissions;

namespace AXSYCONLib
{
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IDeviceCatalogEvents_SinkHelper : _IDeviceCatalogEvents
    {
        public _IDeviceCatalogEvents_OnProgressEventHandler m_OnProgressDelegate;

        public int m_dwCookie;

        public void OnProgress(int step, string text, int total)
        {
            // The local copy guards against the field turning null between the check and the call.
            _IDeviceCatalogEvents_OnProgressEventHandler onProgressDelegate = this.m_OnProgressDelegate;
            if (onProgressDelegate != null)
            {
                onProgressDelegate(step, text, total);
            }
        }

        internal _IDeviceCatalogEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnProgressDelegate = null;
            return;
        }
    }
}
