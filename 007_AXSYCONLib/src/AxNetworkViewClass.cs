/*
 * Exposes a registered COM control, chosen by the class Guid, to managed code. Every member is an
 * extern call that the runtime forwards to the native object under that member's DispId, so no
 * logic runs here. Events from the control reach managed handlers through the implemented event
 * interface, which matches the source interface named in ComSourceInterfaces. Members marked
 * PreserveSig hand back the component's own return value unchanged. The others let the runtime
 * turn a failure result into an exception and deliver their data through ref or out parameters.
 * Strings cross as BSTRs and object arguments as IDispatch pointers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AXSYCONLib
{
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [Guid("79E18913-623B-413F-9C6C-8B8F246A0BFB")]
    [ComSourceInterfaces("AXSYCONLib._DAxNetworkViewEvents\0\0")]
    public partial class AxNetworkViewClass : _DAxNetworkView, AxNetworkView, _DAxNetworkViewEvents_Event
    {
        /// <summary>
        /// The object is passed to the control as an IDispatch pointer. AdviseMenu and UnAdviseMenu
        /// take an argument of the same kind.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void SetInterface([MarshalAs(UnmanagedType.IDispatch)] object pAIF);

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void OnCompile();

        /// <summary>
        /// Because of PreserveSig, the int comes straight from the control. Its meaning is set by
        /// the component and is not checked here.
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

        /// <summary>
        /// Like OnBeforeClose, this returns the control's int as is, with no conversion to an
        /// exception.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int OnDownload();

        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void Save();

        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void SetLanguage(int lLCID);

        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void AdviseMenu([MarshalAs(UnmanagedType.IDispatch)] object pAIF);

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void UnAdviseMenu([MarshalAs(UnmanagedType.IDispatch)] object pAIF);

        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void SetRights([MarshalAs(UnmanagedType.BStr)] string strRight);

        /// <summary>
        /// This returns an int rather than a bool, so callers must compare it against the values
        /// the component uses.
        /// </summary>
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int IsDirty();

        /// <summary>
        /// This member lacks PreserveSig, so a failure result throws instead of returning a code.
        /// The mode arrives in the ref int, and the caller's incoming value is also sent to the
        /// control.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetWorkingMode(ref int plWorkingMode);

        /// <summary>
        /// The outcome comes back in pvaSuccess. If the control reports a failure result, the
        /// runtime throws before the caller can read that flag.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetWorkingMode(int lWorkingMode, ref bool pvaSuccess);

        /// <summary>
        /// Both a status int and a string come back. The ref BSTR is marshaled in both directions,
        /// so whatever the caller passes in is also sent to the control.
        /// </summary>
        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int GetTopology([MarshalAs(UnmanagedType.BStr)] ref string pstrTopology);

        /// <summary>
        /// This and the next Get members that take a tag share one shape: the tag goes in, the
        /// control fills a ref string, and an int is returned raw.
        /// </summary>
        [DispId(41)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int GetDevParameter([MarshalAs(UnmanagedType.BStr)] string strSystemTag, [MarshalAs(UnmanagedType.BStr)] ref string pstrParameter);

        [DispId(42)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int GetIconPath([MarshalAs(UnmanagedType.BStr)] string strSystemTag, [MarshalAs(UnmanagedType.BStr)] ref string pstrIconPath);

        [DispId(43)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int GetSymbolicName([MarshalAs(UnmanagedType.BStr)] string strSystemTag, [MarshalAs(UnmanagedType.BStr)] ref string pstrSymbolicName);

        /// <summary>
        /// This has the same shape as its neighbours, except that the device type comes back
        /// through a ref int instead of a string.
        /// </summary>
        [DispId(44)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int GetDeviceType([MarshalAs(UnmanagedType.BStr)] string strSystemTag, ref int psDevType);

        [DispId(45)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int GetMasterId([MarshalAs(UnmanagedType.BStr)] string strSystemTag, [MarshalAs(UnmanagedType.BStr)] ref string pstrMasterId);

        [DispId(46)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int GetProcessDataInfoBySystemTag([MarshalAs(UnmanagedType.BStr)] string bstrSystemtag, [MarshalAs(UnmanagedType.BStr)] ref string pbstrProcessDataInfo);

        /// <summary>
        /// This works like GetProcessDataInfoBySystemTag but takes no tag.
        /// </summary>
        [DispId(47)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int GetProcessDataInfo([MarshalAs(UnmanagedType.BStr)] ref string pbstrProcessDataInfo);

        /// <summary>
        /// The result flag pfResult replaces a return value. A failure result from the control is
        /// raised as an exception instead of being written to the flag.
        /// </summary>
        [DispId(60)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ExportConfigDataBySystemTag([MarshalAs(UnmanagedType.BStr)] string strSystemTag, [MarshalAs(UnmanagedType.BStr)] string strType, [MarshalAs(UnmanagedType.BStr)] string strFileName, ref bool pfResult);

        [DispId(61)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ExportConfigData([MarshalAs(UnmanagedType.BStr)] string strType, [MarshalAs(UnmanagedType.BStr)] string strPath, ref bool pfResult);

        /// <summary>
        /// This has the same tag-in, ref-string-out, raw-int shape as GetDevParameter under a
        /// different DispId.
        /// </summary>
        [DispId(62)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern int GetDtmParameter([MarshalAs(UnmanagedType.BStr)] string strSystemTag, [MarshalAs(UnmanagedType.BStr)] ref string pstrParameter);

        /// <summary>
        /// No value comes back. Without PreserveSig, a failure result from the control becomes an
        /// exception.
        /// </summary>
        [DispId(70)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute(int lCommandId);

        /// <summary>
        /// The status for the given command id is written into plStatus.
        /// </summary>
        [DispId(71)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStatus(int lCommandId, ref int plStatus);

        [DispId(80)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetFilter([In][MarshalAs(UnmanagedType.BStr)] string strFilter);

        /// <summary>
        /// The out BSTR named strFilter is only written by the control. Unlike the ref strings
        /// above, the caller's prior value is not sent.
        /// </summary>
        [DispId(81)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetCatalog([MarshalAs(UnmanagedType.BStr)] out string strFilter);

        [DispId(82)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetXmlSchemaPath([MarshalAs(UnmanagedType.BStr)] out string pstrSchemaPath);

        /// <summary>
        /// The out string is named as the new system tag, which is the same kind of value that the
        /// tag-based members take. vaProtected is passed by value and marked [In], so it is only
        /// sent.
        /// </summary>
        [DispId(90)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddRoot([In][MarshalAs(UnmanagedType.BStr)] string strDTMProgId, [In][MarshalAs(UnmanagedType.BStr)] string strDeviecName, [In] bool vaProtected, [MarshalAs(UnmanagedType.BStr)] out string pstrNewSystemTag);

        /// <summary>
        /// This works like AddRoot, plus a parent tag and a channel path. GetChannels returns a
        /// string for a given tag through pstrCatalog.
        /// </summary>
        [DispId(91)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddChild([In][MarshalAs(UnmanagedType.BStr)] string strDTMProgId, [In][MarshalAs(UnmanagedType.BStr)] string strDeviecName, [In][MarshalAs(UnmanagedType.BStr)] string strParentSystemTag, [In][MarshalAs(UnmanagedType.BStr)] string strChannelPath, [In] bool vaProtected, [MarshalAs(UnmanagedType.BStr)] out string pstrNewSystemTag);

        /// <summary>
        /// An error code comes back through the out int peError instead of a return value.
        /// vaRemoveSlaves is forwarded as given.
        /// </summary>
        [DispId(92)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveRoot([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In] bool vaRemoveSlaves, out int peError);

        /// <summary>
        /// This has the same shape as RemoveRoot, including the out error code, under its own
        /// DispId.
        /// </summary>
        [DispId(93)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveChild([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In] bool vaRemoveSlaves, out int peError);

        [DispId(94)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetChannels([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [MarshalAs(UnmanagedType.BStr)] out string pstrCatalog);

        /// <summary>
        /// This reads the tag that SetSelectedDevice sets, through an out BSTR. No prior value is
        /// sent.
        /// </summary>
        [DispId(95)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSelectedDevice([MarshalAs(UnmanagedType.BStr)] out string pstrSystemTag);

        [DispId(96)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSelectedDevice([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag);

        [DispId(97)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSymbolicName([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][MarshalAs(UnmanagedType.BStr)] string strSymbolicName);

        /// <summary>
        /// SetDriver and GetDriver are a pair keyed by the same system tag. SetBrowseProperty and
        /// GetBrowseProperty follow the same pattern.
        /// </summary>
        [DispId(100)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetDriver([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][MarshalAs(UnmanagedType.BStr)] string strDriver);

        [DispId(101)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDriver([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [MarshalAs(UnmanagedType.BStr)] out string pstrDriver);

        [DispId(102)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetBrowseProperty([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][MarshalAs(UnmanagedType.BStr)] string strBrowseProperty);

        [DispId(103)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetBrowseProperty([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [MarshalAs(UnmanagedType.BStr)] out string pstrBrowseProperty);

        /// <summary>
        /// The only output is the out int peError. No result comes back through a return value.
        /// </summary>
        [DispId(110)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetProjectState(out int peError);

        /// <summary>
        /// -552 is the standard about-box dispatch id that ActiveX controls expose.
        /// </summary>
        [DispId(-552)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        public virtual extern void AboutBox();
    }
}
