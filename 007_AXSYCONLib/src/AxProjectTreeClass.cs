/*
 * Binds a second registered COM control, identified by its own Guid, to managed code in the same
 * way. Each member forwards through its DispId to the native object, and every member is
 * PreserveSig, so results come back unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AXSYCONLib
{
    /// <summary>
    /// This class is creatable and flagged as a control. It raises events through the project-tree
    /// event interface, which is listed in ComSourceInterfaces with a double-null terminator.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [Guid("820BA73F-95DE-429E-954B-A9861C0A5326")]
    [ComSourceInterfaces("AXSYCONLib._DAxProjectTreeEvents\0\0")]
    public class AxProjectTreeClass : _DAxProjectTree, AxProjectTree, _DAxProjectTreeEvents_Event
    {
        [DispId(-552)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void AboutBox();

        /// <summary>
        /// These DispIds match those of the same-named members on AxNetworkViewClass. Each class is
        /// still bound through its own interfaces.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void SetInterface([MarshalAs(UnmanagedType.IDispatch)] object pAIF);

        /// <summary>
        /// The int is the control's raw return value and is not mapped to an exception.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int OnBeforeClose();

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void OnAfterClose();

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void OnOpen([MarshalAs(UnmanagedType.BStr)] string strProjectName);

        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void SetLanguage(int lLCID);

        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void AdviseMenu([MarshalAs(UnmanagedType.IDispatch)] object pAIF);

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void UnAdviseMenu([MarshalAs(UnmanagedType.IDispatch)] object pAIF);
    }
}
