/*
 * Wraps two ActiveX controls as Windows Forms controls so that managed code can host them and call
 * into them. Each wrapper holds a typed COM interface, obtained once the control is created, and
 * forwards its public methods to it after checking that the interface is present. Calls made
 * before that point, or after a failed cast, throw InvalidActiveXStateException instead of
 * reaching the control. For the network view, events raised by the control reach managed
 * subscribers through a sink connected in CreateSink, which calls the internal Raise methods. The
 * event argument classes and delegate types below define the shape of those two events.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AXSYCONLib;

namespace AxAXSYCONLib
{
	/// <summary>
	/// Makes OnConfigurationUpdated the event the forms designer picks by default for this control,
	/// and lets the control appear at design time.
	/// </summary>
	[System.ComponentModel.DefaultEvent("OnConfigurationUpdated")]
	[AxHost.ClsidAttribute("{79e18913-623b-413f-9c6c-8b8f246a0bfb}")]
	[System.ComponentModel.DesignTimeVisible(true)]
    public class AxAxNetworkView : AxHost
	{
        /// <summary>
        /// Typed interface to the running control. It stays null until AttachInterfaces succeeds,
        /// and each public method below checks it before forwarding.
        /// </summary>
        private AXSYCONLib._DAxNetworkView ocx;
        /// <summary>
        /// Sink object passed to the control's connection point, created in CreateSink and given
        /// this wrapper so it has a target to pass events to.
        /// </summary>
        private AxAxNetworkViewEventMulticaster eventMulticaster;
        /// <summary>
        /// Connection to the control's event interface; DetachSink disconnects it. It stays null if
        /// CreateSink failed.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

		/// <summary>
		/// The class identifier passed to the base constructor is the same value as the
		/// ClsidAttribute above; keep the two equal when changing either.
		/// </summary>
		public AxAxNetworkView() : base("79e18913-623b-413f-9c6c-8b8f246a0bfb")
		{
			// Registers AboutBox as the handler AxHost uses to show the control's about box.
			SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
		}

        /// <summary>
        /// Subscribers are invoked by RaiseOnOnConfigurationUpdated; with no subscribers the
        /// notification is dropped.
        /// </summary>
        public event _DAxNetworkViewEvents_OnConfigurationUpdatedEventHandler OnConfigurationUpdated;
        /// <summary>
        /// Handlers receive an argument object whose success and error fields are public, so a
        /// handler can change them on the instance it is given.
        /// </summary>
        public event _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEventHandler OnPrepareConfigurationUpdate;
        /// <summary>
        /// Like each forwarding method in this class, it first checks that the control's interface
        /// exists and otherwise throws with the method's name and a MethodInvoke kind, so the
        /// caller learns which call ran too early.
        /// </summary>
        public virtual void SetInterface(Object pAIF)
        {
            // A null interface means the control has not been created yet or the cast in
            // AttachInterfaces failed and was swallowed.
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetInterface", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetInterface(pAIF);
        }

        public virtual void OnCompile()
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("OnCompile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.OnCompile();
        }

        public virtual int OnBeforeClose()
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("OnBeforeClose", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The control's return value is returned to the caller unchanged. The wrapper gives it
            // no meaning.
            return ocx.OnBeforeClose();
        }

        public virtual void OnAfterClose()
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("OnAfterClose", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.OnAfterClose();
        }
        /// <summary>
        /// The project name string is passed to the control as given; no null or empty check
        /// happens here.
        /// </summary>
        public virtual void OnOpen(String strProjectName)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("OnOpen", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.OnOpen(strProjectName);
        }

        /// <summary>
        /// The integer from the control is returned unchanged, as with the other int-returning
        /// methods here.
        /// </summary>
        public virtual int OnDownload()
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("OnDownload", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.OnDownload();
        }
        public virtual void Save()
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Save", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Save();
        }
        /// <summary>
        /// The value is handed to the control without range checking.
        /// </summary>
        public virtual void SetLanguage(int lLCID)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetLanguage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetLanguage(lLCID);
        }
        public virtual void AdviseMenu(Object pAIF)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AdviseMenu", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.AdviseMenu(pAIF);
        }

        public virtual void UnAdviseMenu(Object pAIF)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("UnAdviseMenu", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.UnAdviseMenu(pAIF);
        }

        public virtual void SetRights(String strRight)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetRights", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetRights(strRight);
        }

        /// <summary>
        /// Returns the control's own integer, not a bool; callers must interpret it themselves.
        /// </summary>
        public virtual int IsDirty()
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("IsDirty", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.IsDirty();
        }

        /// <summary>
        /// The ref argument goes straight to the control, so its value after the call is whatever
        /// the control wrote, or the caller's original value if the control left it alone.
        /// </summary>
        public virtual void GetWorkingMode(ref int plWorkingMode)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetWorkingMode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.GetWorkingMode(ref plWorkingMode);
        }
        /// <summary>
        /// Success comes back through the ref bool rather than the return value; the caller's
        /// variable is overwritten only if the control sets it.
        /// </summary>
        public virtual void SetWorkingMode(int lWorkingMode, ref bool pvaSuccess)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetWorkingMode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetWorkingMode(lWorkingMode, ref pvaSuccess);
        }
        /// <summary>
        /// Two results come back here: the integer the control returns and the topology text
        /// written to the ref string.
        /// </summary>
        public virtual int GetTopology(ref string pstrTopology)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetTopology", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetTopology(ref pstrTopology);
        }

        /// <summary>
        /// The system tag selects the device; the control writes the parameter text into the ref
        /// string and returns its own status integer.
        /// </summary>
        public virtual int GetDevParameter(String strSystemTag, ref string pstrParameter)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetDevParameter", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetDevParameter(strSystemTag, ref pstrParameter);
        }

        public virtual int GetIconPath(String strSystemTag, ref string pstrIconPath)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetIconPath", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetIconPath(strSystemTag, ref pstrIconPath);
        }

        public virtual int GetSymbolicName(String strSystemTag, ref string pstrSymbolicName)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSymbolicName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetSymbolicName(strSystemTag, ref pstrSymbolicName);
        }

        /// <summary>
        /// The device type is written into the ref int by the control; the caller must initialise
        /// it because it is passed by ref, not out.
        /// </summary>
        public virtual int GetDeviceType(String strSystemTag, ref int psDevType)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetDeviceType", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetDeviceType(strSystemTag, ref psDevType);
        }

        public virtual int GetMasterId(String strSystemTag, ref string pstrMasterId)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetMasterId", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetMasterId(strSystemTag, ref pstrMasterId);
        }

        public virtual int GetProcessDataInfoBySystemTag(String bstrSystemtag, ref string pbstrProcessDataInfo)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetProcessDataInfoBySystemTag", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetProcessDataInfoBySystemTag(bstrSystemtag, ref pbstrProcessDataInfo);
        }

        public virtual int GetProcessDataInfo(ref string pbstrProcessDataInfo)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetProcessDataInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetProcessDataInfo(ref pbstrProcessDataInfo);
        }
        /// <summary>
        /// Reports success through the ref bool; the file name and type strings reach the control
        /// unchanged.
        /// </summary>
        public virtual void ExportConfigDataBySystemTag(String strSystemTag, String strType, String strFileName, ref bool pfResult)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ExportConfigDataBySystemTag", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ExportConfigDataBySystemTag(strSystemTag, strType, strFileName, ref pfResult);
        }

        /// <summary>
        /// Same as the per-device export but without a system tag, writing to the given path and
        /// reporting through the ref bool.
        /// </summary>
        public virtual void ExportConfigData(String strType, String strPath, ref bool pfResult)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ExportConfigData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ExportConfigData(strType, strPath, ref pfResult);
        }

        public virtual int GetDtmParameter(String strSystemTag, ref string pstrParameter)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetDtmParameter", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetDtmParameter(strSystemTag, ref pstrParameter);
        }

        /// <summary>
        /// Command identifiers are passed through unchecked; pair with GetStatus using the same
        /// identifier to query that command.
        /// </summary>
        public virtual void Execute(int lCommandId)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Execute", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Execute(lCommandId);
        }

        public virtual void GetStatus(int lCommandId, ref int plStatus)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetStatus", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.GetStatus(lCommandId, ref plStatus);
        }

        public virtual void SetFilter(String strFilter)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetFilter", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetFilter(strFilter);
        }
            
        /// <summary>
        /// The out parameter is named strFilter but receives the catalog text produced by the
        /// control.
        /// </summary>
        public virtual void GetCatalog(out String strFilter)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetCatalog", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.GetCatalog(out strFilter);
        }

        public virtual void GetXmlSchemaPath(out String pstrSchemaPath)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetXmlSchemaPath", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.GetXmlSchemaPath(out pstrSchemaPath);
        }

        /// <summary>
        /// The new device's system tag is returned through the out string; callers use it as the
        /// parent tag for AddChild.
        /// </summary>
        public virtual void AddRoot(String strDTMProgId, String strDeviecName, bool vaProtected, out String pstrNewSystemTag)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AddRoot", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.AddRoot(strDTMProgId, strDeviecName, vaProtected, out pstrNewSystemTag);
        }

        /// <summary>
        /// Needs an existing parent system tag and a channel path; the new child's tag comes back
        /// through the out string.
        /// </summary>
        public virtual void AddChild(String strDTMProgId, String strDeviecName, String strParentSystemTag, String strChannelPath, bool vaProtected, out String pstrNewSystemTag)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AddChild", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.AddChild(strDTMProgId, strDeviecName, strParentSystemTag, strChannelPath, vaProtected, out pstrNewSystemTag);
        }

        /// <summary>
        /// Failure is reported through the out int error code instead of an exception; the bool
        /// chooses whether dependent slaves are removed too.
        /// </summary>
        public virtual void RemoveRoot(String strSystemTag, bool vaRemoveSlaves, out int peError)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RemoveRoot", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.RemoveRoot(strSystemTag, vaRemoveSlaves, out peError);
        }

        /// <summary>
        /// Mirrors RemoveRoot for non-root devices, with the same out error code.
        /// </summary>
        public virtual void RemoveChild(String strSystemTag, bool vaRemoveSlaves, out int peError)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RemoveChild", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.RemoveChild(strSystemTag, vaRemoveSlaves, out peError);
        }

        public virtual void GetChannels(String strSystemTag, out String pstrCatalog)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetChannels", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.GetChannels(strSystemTag, out pstrCatalog);
        }

        public virtual void GetSelectedDevice(out String pstrSystemTag)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSelectedDevice", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.GetSelectedDevice(out pstrSystemTag);
        }

        /// <summary>
        /// Paired with GetSelectedDevice; both use the same system tag strings.
        /// </summary>
        public virtual void SetSelectedDevice(String strSystemTag)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSelectedDevice", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetSelectedDevice(strSystemTag);
        }

        public virtual void SetSymbolicName(String strSystemTag, String strSymbolicName)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSymbolicName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetSymbolicName(strSystemTag, strSymbolicName);
        }

        /// <summary>
        /// Paired with GetDriver on the same system tag.
        /// </summary>
        public virtual void SetDriver(String strSystemTag, String strDriver)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetDriver", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetDriver(strSystemTag, strDriver);
        }

        public virtual void GetDriver(String strSystemTag, out String pstrDriver)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetDriver", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.GetDriver(strSystemTag, out pstrDriver);
        }

        /// <summary>
        /// Paired with GetBrowseProperty on the same system tag.
        /// </summary>
        public virtual void SetBrowseProperty(String strSystemTag, String strBrowseProperty)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetBrowseProperty", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetBrowseProperty(strSystemTag, strBrowseProperty);
        }

        public virtual void GetBrowseProperty(String strSystemTag, out String pstrBrowseProperty)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetBrowseProperty", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.GetBrowseProperty(strSystemTag, out pstrBrowseProperty);
        }

        /// <summary>
        /// The project state arrives through an out int named peError, not as a return value.
        /// </summary>
        public virtual void GetProjectState(out int peError)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetProjectState", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.GetProjectState(out peError);
        }
        /// <summary>
        /// Also invoked through the delegate registered in the constructor, so it throws in the
        /// same way when the interface is missing.
        /// </summary>
        public virtual void AboutBox()
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.AboutBox();
        }

        /// <summary>
        /// Creates an event sink (for unmanaged code to call into managed code)
        /// </summary>
        protected override void CreateSink() 
        {
            // Any failure while connecting the sink is swallowed, leaving the control usable for
            // method calls but with no events raised.
            try 
            { 
               // The multicaster receives this wrapper so it can call the internal Raise methods.
               eventMulticaster = new AxAxNetworkViewEventMulticaster(this);
               // Connects the sink to the control's event interface; the returned cookie is kept
               // so DetachSink can disconnect it.
               cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(_DAxNetworkViewEvents));
            } 
            catch (Exception ) 
            {
            }
        }

        /// <summary>
        /// Detaches the event sink (so no more calls from unmanaged to managed code)
        /// </summary>
        protected override void DetachSink() 
        {
            // If CreateSink failed, cookie is null and the call below throws a
            // NullReferenceException, which this catch absorbs.
            try 
            {
               // Breaks the connection so the control no longer calls into the sink.
               cookie.Disconnect();
            } 
            catch (Exception ) 
            {
            }
        }

        /// <summary>
        /// Called when the ActiveX control is actually connected to the ocx instance,
        /// here any initial values could be forwarded to the control
        /// </summary>
        protected override void AttachInterfaces() 
        {
            // A failed cast is swallowed, which leaves ocx null so every later method call throws
            // InvalidActiveXStateException.
            try 
            {
				// Casts the raw control object returned by GetOcx to the typed interface that the
				// forwarding methods use.
				ocx = (AXSYCONLib._DAxNetworkView) GetOcx();
            } 
            catch (Exception ) 
            {
            }
        }
        /// <summary>
        /// Internal, so only code in this assembly can raise the event; the wrapper itself is
        /// passed on only if the caller supplies it as sender.
        /// </summary>
        internal void RaiseOnOnConfigurationUpdated(object sender, _DAxNetworkViewEvents_OnConfigurationUpdatedEvent e)
        {
            // The null check skips the call when nobody has subscribed, since invoking a null
            // delegate would throw.
            if (OnConfigurationUpdated != null)
            {
                OnConfigurationUpdated(sender, e);
            }
        }
        /// <summary>
        /// Same pattern as the configuration-updated raiser, for the prepare event.
        /// </summary>
        internal void RaiseOnOnPrepareConfigurationUpdate(object sender, _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEvent e)
        {
            // Without subscribers the argument object is left untouched.
            if (OnPrepareConfigurationUpdate != null)
            {
                OnPrepareConfigurationUpdate(sender, e);
            }
        }
    }


    /// <summary>
    /// Carries the system tag, the kind of device and the action of one update; the fields are
    /// public and writable.
    /// </summary>
    public class _DAxNetworkViewEvents_OnConfigurationUpdatedEvent
    {
        public System.String bstrSystemtag;
        public AXSYCONLib.UpdateDevice lDeviceKind;
        public AXSYCONLib.UpdateAction lAction;
        /// <summary>
        /// Stores the three values exactly as received, with no null check on the tag.
        /// </summary>
        public _DAxNetworkViewEvents_OnConfigurationUpdatedEvent(System.String bstrSystemtag, AXSYCONLib.UpdateDevice lDeviceKind, AXSYCONLib.UpdateAction lAction)
        {
            this.bstrSystemtag = bstrSystemtag;
            this.lDeviceKind = lDeviceKind;
            this.lAction = lAction;
        }
    }
    /// <summary>
    /// Handler type matched by the OnConfigurationUpdated event.
    /// </summary>
    public delegate void _DAxNetworkViewEvents_OnConfigurationUpdatedEventHandler(object sender, _DAxNetworkViewEvents_OnConfigurationUpdatedEvent e);
    /// <summary>
    /// Argument for the event that precedes an update; besides the update description it holds a
    /// success flag and an error text.
    /// </summary>
    public class _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEvent
    {
        public System.String bstrSystemtag;
        public AXSYCONLib.UpdateDevice lDeviceKind;
        public AXSYCONLib.UpdateAction lAction;
        /// <summary>
        /// Public and writable, so a handler can set it on the object it receives.
        /// </summary>
        public bool vaSuccess;
        /// <summary>
        /// Error text field, also writable by a handler.
        /// </summary>
        public System.String pbstrErrorResult;
        /// <summary>
        /// Copies all five values as given; the success flag and error text start with whatever the
        /// raiser passed in.
        /// </summary>
        public _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEvent(System.String bstrSystemtag, AXSYCONLib.UpdateDevice lDeviceKind, AXSYCONLib.UpdateAction lAction, bool vaSuccess, System.String pbstrErrorResult)
        {
            this.bstrSystemtag = bstrSystemtag;
            this.lDeviceKind = lDeviceKind;
            this.lAction = lAction;
            this.vaSuccess = vaSuccess;
            this.pbstrErrorResult = pbstrErrorResult;
        }
    }
    /// <summary>
    /// Handler type matched by the OnPrepareConfigurationUpdate event.
    /// </summary>
    public delegate void _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEventHandler(object sender, _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEvent e);

	/// <summary>
	/// Visible in the designer like the network view, but with no default event attribute and no
	/// public events.
	/// </summary>
	[AxHost.ClsidAttribute("{820ba73f-95de-429e-954b-a9861c0a5326}")]
	[System.ComponentModel.DesignTimeVisible(true)]
    public class AxAxProjectTree : AxHost
	{
        /// <summary>
        /// Typed interface to the running tree control, set in AttachInterfaces and checked before
        /// each forwarded call.
        /// </summary>
        private AXSYCONLib._DAxProjectTree ocx;
        /// <summary>
        /// Sink created in CreateSink; the class declares no events for it to raise.
        /// </summary>
        private AxAxProjectTreeEventMulticaster eventMulticaster;
        /// <summary>
        /// Connection kept so DetachSink can break it; null if CreateSink failed.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Base class identifier equals the ClsidAttribute value above.
        /// </summary>
        public AxAxProjectTree() : base("820ba73f-95de-429e-954b-a9861c0a5326")
		{
			// Registers AboutBox with AxHost so the about box can be shown through it.
			SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
		}

        /// <summary>
        /// Throws InvalidActiveXStateException when the interface is missing, the same guard each
        /// method of this class uses.
        /// </summary>
        public virtual void AboutBox()
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.AboutBox();
        }

        /// <summary>
        /// Unlike the network view, this wrapper exposes only project lifecycle, language and menu
        /// calls.
        /// </summary>
        public virtual void SetInterface(Object pAIF)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetInterface", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetInterface(pAIF);
        }

        /// <summary>
        /// The control's integer is returned unchanged.
        /// </summary>
        public virtual int OnBeforeClose()
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("OnBeforeClose", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.OnBeforeClose();
        }

        public virtual void OnAfterClose()
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("OnAfterClose", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.OnAfterClose();
        }

        public virtual void OnOpen(String strProjectName)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("OnOpen", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.OnOpen(strProjectName);
        }

        public virtual void SetLanguage(int lLCID)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetLanguage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetLanguage(lLCID);
        }

        /// <summary>
        /// Paired with UnAdviseMenu, which takes the same kind of object.
        /// </summary>
        public virtual void AdviseMenu(Object pAIF)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AdviseMenu", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.AdviseMenu(pAIF);
        }

        public virtual void UnAdviseMenu(Object pAIF)
        {
            if(ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("UnAdviseMenu", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.UnAdviseMenu(pAIF);
        }

        /// <summary>
        /// Creates an event sink (for unmanaged code to call into managed code)
        /// </summary>
        protected override void CreateSink() 
        {
            // Failures are swallowed, so the tree still accepts method calls even when no sink is
            // connected.
            try 
            { 
               eventMulticaster = new AxAxProjectTreeEventMulticaster(this);
               // Connects to the tree's event interface and keeps the cookie for DetachSink.
               cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(_DAxProjectTreeEvents));
            } 
            catch (Exception ) 
            {
            }
        }

        /// <summary>
        /// Detaches the event sink (so no more calls from unmanaged to managed code)
        /// </summary>
        protected override void DetachSink() 
        {
            // A null cookie from a failed CreateSink raises a NullReferenceException here,
            // absorbed by the catch.
            try 
            {
               cookie.Disconnect();
            } 
            catch (Exception ) 
            {
            }
        }

        /// <summary>
        /// Called when the ActiveX control is actually connected to the ocx instance,
        /// here any initial values could be forwarded to the control
        /// </summary>
        protected override void AttachInterfaces() 
        {
            // A failed cast leaves ocx null, and method calls then throw
            // InvalidActiveXStateException.
            try 
            {
				// Casts the raw object from GetOcx to the tree's typed interface.
				ocx = (AXSYCONLib._DAxProjectTree) GetOcx();
            } 
            catch (Exception ) 
            {
            }
        }
    }
}
