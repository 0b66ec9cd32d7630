/*
 * Implements _DAxProjectTreeEvents with no event methods of its own and holds only an integer
 * cookie field, which the internal constructor sets to zero.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;
using System.Security.Permissions;

namespace AXSYCONLib
{
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DAxProjectTreeEvents_SinkHelper : _DAxProjectTreeEvents
    {
        public int m_dwCookie;

        internal _DAxProjectTreeEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            return;
        }
    }
}
