/*
 * Declares COM interop types for a plug-in manager: a creatable class whose extern members are
 * forwarded by DispId to the COM object, a dual event interface that reports catalog reload
 * progress, and enumerations for pages, edit and view states and removal results. Each numbered
 * enum shares its values with a named counterpart, and the named ones add further members.
 */
using System;
using System.Runtime.InteropServices;

namespace AXADDINLib
{
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("2BB69D28-C96A-4839-8808-154D2D02EC85")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class SDNPlugInManagerClass : SdnPlugInLib.ISdnPlugInColl, SDNPlugInManager
	{
		/// <summary>
		/// Item and ConfigXml look up by position, while the ByProgID variants look up by a string
		/// name; object results arrive as IUnknown.
		/// </summary>
		[DispId(1610743808)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		public virtual extern object Item([In] uint index);
		[DispId(1610743809)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		public virtual extern object GetItemByProgID([In, MarshalAs(UnmanagedType.BStr)] string name);
		[DispId(1610743810)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string ConfigXml([In] uint index);
		[DispId(1610743811)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetConfigXmlByProgID([In, MarshalAs(UnmanagedType.BStr)] string name);
		public virtual extern uint Count
		{
			[DispId(1610743812)]
			get;
		}
	}
	
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("4AAE2A73-27E7-4EE1-828A-A56458D80686")]
	public interface _DReloadCatalogEvents
	{
		/// <summary>
		/// The DispId 1301 is what a sink must match to receive this event.
		/// </summary>
		[DispId(1301)]
		void OnProgress([In] int lCurrentDtm, [In, MarshalAs(UnmanagedType.BStr)] string bstrCurrentDtmProgId, [In] int lMaxDtms);
	}
	
	public enum __MIDL___MIDL_itf_AxAddIn_0000_0002
	{
		eDriverSelection = 1,
		eDriverConfiguration = 2,
		eDeviceAssignment = 3,
		eFirmwareDownload = 4
	}
	
	public enum __MIDL___MIDL_itf_AxAddIn_0000_0003
	{
		eEnabledEdit = 1,
		eDisabledEdit = 2
	}
	
	public enum __MIDL___MIDL_itf_AxAddIn_0000_0004
	{
		eShow = 1,
		eHide = 2
	}
	
	public enum __MIDL___MIDL_itf_AxAddIn_0288_0001
	{
		eSucceeded = 1,
		eHasOpenGui = 2,
		eHasSlaves = 3,
		eIsOnline = 4,
		eAccessDenied = 5,
		eUserAbort = 6
	}
	
	public enum eEditStatus
	{
		eEnabledEdit = 1,
		eDisabledEdit = 2
	}
	
	public enum eOdmPage
	{
		eDriverSelection = 1,
		eDriverConfiguration = 2,
		eDeviceAssignment = 3,
		eFirmwareDownload = 4,
		// The pages the network view sets.
		eOUPG_COMMUNICATION,
		/// <summary>
		/// Members without values continue from the one before: eOUPG_COMMUNICATION is 5, so this
		/// is 6 and eOUPG_PARAM_GD is 8.
		/// </summary>
		eOUPG_PARAMETER,
		eOUPG_PROCESSDATA,
		eOUPG_PARAM_GD
	}
	
	public enum eViewStatus
	{
		eShow = 1,
		eHide = 2,
		/// <summary>
		/// Takes 3, one past eHide.
		/// </summary>
		eVIEW_BROWSEALLOWED
	}
	
	public enum enumRemoveResult
	{
		eSucceeded = 1,
		eHasOpenGui = 2,
		eHasSlaves = 3,
		eIsOnline = 4,
		eAccessDenied = 5,
		eUserAbort = 6,
		// The names NetDeviceManager reads; eOk is the success value.
		eOk = eSucceeded,
		eInvalidSystemTag = 7,
		/// <summary>
		/// Counting on from 7, this is 8 and eResultInvalidSystemTag is 11; because eOk shares 1
		/// with eSucceeded, formatting 1 may yield either name.
		/// </summary>
		eDeviceNotFound,
		eInternalDtmError,
		eActiveXCError,
		eResultInvalidSystemTag
	}
}
