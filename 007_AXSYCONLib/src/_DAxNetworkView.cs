/*
 * Declares a hidden, dispatch-only COM interface whose members have no managed body: the runtime
 * sends each call through IDispatch by the DispId on the member, so those numbers, not the method
 * names, are what binds to the control. Many members take a string system tag as their key.
 * Strings cross as BSTRs, and several come back through ref or out parameters. Some methods hand
 * back an int directly, while others report through ref bool, ref int or out int arguments, so
 * callers must check the kind of result each one uses.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AXSYCONLib;

/// <summary>
/// The Guid has to match the interface identifier the COM object answers to. TypeLibType 4112
/// combines the hidden (0x10) and dispatchable (0x1000) type-library flags. InterfaceType 2 means
/// calls go through IDispatch::Invoke rather than vtable slots, so member order here does not
/// affect calls.
/// </summary>
[ComImport]
[Guid("9C14D2B1-1BE5-432E-BD57-753029561BA2")]
[TypeLibType(4112)]
[InterfaceType(2)]
public interface _DAxNetworkView
{
    /// <summary>
    /// pAIF is marshaled as an IDispatch pointer, so the argument must be reachable through
    /// IDispatch; a managed object is wrapped for COM before the call. AdviseMenu and UnAdviseMenu
    /// take it the same way.
    /// </summary>
    [DispId(7)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void SetInterface([In][MarshalAs(UnmanagedType.IDispatch)] object pAIF);

    [DispId(8)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void OnCompile();

    /// <summary>
    /// OnBeforeClose, OnDownload and IsDirty hand their int straight back as the call's result; no
    /// enum is attached, so the caller interprets the value.
    /// </summary>
    [DispId(9)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int OnBeforeClose();

    [DispId(10)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void OnAfterClose();

    [DispId(11)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void OnOpen([In][MarshalAs(UnmanagedType.BStr)] string strProjectName);

    [DispId(12)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int OnDownload();

    [DispId(13)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void Save();

    [DispId(14)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void SetLanguage(int lLCID);

    [DispId(15)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void AdviseMenu([In][MarshalAs(UnmanagedType.IDispatch)] object pAIF);

    [DispId(16)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void UnAdviseMenu([In][MarshalAs(UnmanagedType.IDispatch)] object pAIF);

    [DispId(17)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void SetRights([In][MarshalAs(UnmanagedType.BStr)] string strRight);

    [DispId(18)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int IsDirty();

    /// <summary>
    /// The mode comes back only through plWorkingMode; C# requires a ref argument to be assigned
    /// before the call, so pass an initialised variable.
    /// </summary>
    [DispId(19)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void GetWorkingMode(ref int plWorkingMode);

    /// <summary>
    /// The outcome lands in pvaSuccess rather than in a return value, so its prior value is only
    /// meaningful if the call writes it back.
    /// </summary>
    [DispId(20)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void SetWorkingMode(int lWorkingMode, ref bool pvaSuccess);

    /// <summary>
    /// With [In][Out] ref on a BSTR, the caller's string is sent in and whatever the control stores
    /// replaces it in the caller's variable. The int return is a separate result from that string.
    /// </summary>
    [DispId(40)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int GetTopology([In][Out][MarshalAs(UnmanagedType.BStr)] ref string pstrTopology);

    /// <summary>
    /// From here to GetProcessDataInfoBySystemTag, each getter takes a system tag as the key and
    /// fills a ref string. GetDeviceType is the exception and fills an int instead.
    /// </summary>
    [DispId(41)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int GetDevParameter([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pstrParameter);

    [DispId(42)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int GetIconPath([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pstrIconPath);

    [DispId(43)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int GetSymbolicName([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pstrSymbolicName);

    [DispId(44)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int GetDeviceType([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, ref int psDevType);

    [DispId(45)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int GetMasterId([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pstrMasterId);

    [DispId(46)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int GetProcessDataInfoBySystemTag([In][MarshalAs(UnmanagedType.BStr)] string bstrSystemtag, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pbstrProcessDataInfo);

    /// <summary>
    /// It has the same output shape as GetProcessDataInfoBySystemTag at DispId 46, but takes no tag
    /// argument.
    /// </summary>
    [DispId(47)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int GetProcessDataInfo([In][Out][MarshalAs(UnmanagedType.BStr)] ref string pbstrProcessDataInfo);

    /// <summary>
    /// The two export calls differ only in that this one takes a tag and strFileName, while
    /// ExportConfigData takes strPath. Both report their outcome in the ref bool pfResult.
    /// </summary>
    [DispId(60)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void ExportConfigDataBySystemTag([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][MarshalAs(UnmanagedType.BStr)] string strType, [In][MarshalAs(UnmanagedType.BStr)] string strFileName, ref bool pfResult);

    [DispId(61)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void ExportConfigData([In][MarshalAs(UnmanagedType.BStr)] string strType, [In][MarshalAs(UnmanagedType.BStr)] string strPath, ref bool pfResult);

    [DispId(62)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int GetDtmParameter([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pstrParameter);

    /// <summary>
    /// Execute and GetStatus both take an lCommandId. GetStatus returns its answer in the ref int
    /// plStatus rather than as a return value.
    /// </summary>
    [DispId(70)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void Execute(int lCommandId);

    [DispId(71)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void GetStatus(int lCommandId, ref int plStatus);

    [DispId(80)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void SetFilter([In][MarshalAs(UnmanagedType.BStr)] string strFilter);

    /// <summary>
    /// GetCatalog and GetXmlSchemaPath return their strings only through out parameters, so callers
    /// need not initialise them; the callee assigns them.
    /// </summary>
    [DispId(81)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void GetCatalog([Out][MarshalAs(UnmanagedType.BStr)] out string strFilter);

    [DispId(82)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void GetXmlSchemaPath([Out][MarshalAs(UnmanagedType.BStr)] out string pstrSchemaPath);

    /// <summary>
    /// The tag created for the new entry comes back in pstrNewSystemTag. AddChild takes the same
    /// arguments plus strParentSystemTag and strChannelPath.
    /// </summary>
    [DispId(90)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void AddRoot([In][MarshalAs(UnmanagedType.BStr)] string strDTMProgId, [In][MarshalAs(UnmanagedType.BStr)] string strDeviecName, [In] bool vaProtected, [Out][MarshalAs(UnmanagedType.BStr)] out string pstrNewSystemTag);

    [DispId(91)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void AddChild([In][MarshalAs(UnmanagedType.BStr)] string strDTMProgId, [In][MarshalAs(UnmanagedType.BStr)] string strDeviecName, [In][MarshalAs(UnmanagedType.BStr)] string strParentSystemTag, [In][MarshalAs(UnmanagedType.BStr)] string strChannelPath, [In] bool vaProtected, [Out][MarshalAs(UnmanagedType.BStr)] out string pstrNewSystemTag);

    /// <summary>
    /// RemoveRoot and RemoveChild share a signature: a tag, the vaRemoveSlaves flag and an out int
    /// peError that carries the call's result code.
    /// </summary>
    [DispId(92)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void RemoveRoot([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In] bool vaRemoveSlaves, out int peError);

    [DispId(93)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void RemoveChild([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In] bool vaRemoveSlaves, out int peError);

    [DispId(94)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void GetChannels([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [Out][MarshalAs(UnmanagedType.BStr)] out string pstrCatalog);

    [DispId(95)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void GetSelectedDevice([Out][MarshalAs(UnmanagedType.BStr)] out string pstrSystemTag);

    /// <summary>
    /// This is the setter paired with GetSelectedDevice, which returns the tag through an out
    /// string.
    /// </summary>
    [DispId(96)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void SetSelectedDevice([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag);

    [DispId(97)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void SetSymbolicName([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][MarshalAs(UnmanagedType.BStr)] string strSymbolicName);

    /// <summary>
    /// SetDriver/GetDriver and SetBrowseProperty/GetBrowseProperty form tag-keyed pairs: the setter
    /// takes the value as an in string, and the getter returns it through an out string.
    /// </summary>
    [DispId(100)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void SetDriver([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][MarshalAs(UnmanagedType.BStr)] string strDriver);

    [DispId(101)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void GetDriver([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [Out][MarshalAs(UnmanagedType.BStr)] out string pstrDriver);

    [DispId(102)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void SetBrowseProperty([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [In][MarshalAs(UnmanagedType.BStr)] string strBrowseProperty);

    [DispId(103)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void GetBrowseProperty([In][MarshalAs(UnmanagedType.BStr)] string strSystemTag, [Out][MarshalAs(UnmanagedType.BStr)] out string pstrBrowseProperty);

    /// <summary>
    /// This member takes no input at all; its only output is the out int peError.
    /// </summary>
    [DispId(110)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void GetProjectState(out int peError);

    /// <summary>
    /// -552 is the standard ActiveX DISPID_ABOUTBOX, which containers call to show a control's
    /// About dialog.
    /// </summary>
    [DispId(-552)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void AboutBox();
}
