/*
 * Exposes a native Ethernet device-configuration control to Windows Forms by deriving from AxHost,
 * which creates the control from its class id. AxHost then calls AttachInterfaces, which stores
 * the control's dispatch interface in ocx, and CreateSink, which registers an event multicaster on
 * the control's _IEthDevConfEvents connection point. When the control fires an event, the
 * multicaster wraps the arguments in a small event object and calls the matching internal Raise
 * method, which invokes the handlers attached to the public .NET event. The property and methods
 * forward straight to ocx and throw InvalidActiveXStateException while it is null.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
namespace AxEthernetDeviceConfigLib
{
	// ActiveX Hosting
	[DesignTimeVisible(true)]
	[DefaultEvent("DeviceSelected"),
		ClsidAttribute("{f0257d61-20ff-485b-bd6d-bfe9a0b95bb4}")]
	public class AxEthernetDeviceConfig : AxHost	{
		/// <summary>
		/// Stays null until AttachInterfaces succeeds; if the cast fails the exception is
		/// swallowed, so every later property or method call throws InvalidActiveXStateException
		/// instead.
		/// </summary>
		private EthernetDeviceConfigLib._DEthernetDeviceConfig ocx = null;
		private AxEthernetDeviceConfigEventMulticaster eventMulticaster = null;
		/// <summary>
		/// Holds the connection point registration made in CreateSink; DetachSink uses it to
		/// unregister the multicaster.
		/// </summary>
		private AxHost.ConnectionPointCookie cookie = null;
		/// <summary>
		/// Backing delegates for the five public events, changed only through the compare-and-swap
		/// accessors below and read by the Raise methods.
		/// </summary>
		private _IEthDevConfEvents_KeyDownEventHandler
			KeyDownEventEvent0;
		private _IEthDevConfEvents_DeviceSelectedEventHandler
			DeviceSelectedEvent1;
		private _IEthDevConfEvents_ScanProgressEventHandler
			ScanProgressEvent2;
		private _IEthDevConfEvents_ConfigProgressEventHandler
			ConfigProgressEvent3;
		private _IEthDevConfEvents_ErrorEventHandler
			ErrorEvent4;

		/// <summary>
		/// The class id string matches the Clsid attribute above; registering AboutBox lets the
		/// host's about-box request reach the control.
		/// </summary>
		public AxEthernetDeviceConfig() : base("f0257d61-20ff-485b-bd6d-bfe9a0b95bb4")
		{
			SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
		}
		[DispId(2)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual uint UsedProtocols
		{
			get	{
				// Both getter and setter fail fast rather than touching a control that is not
				// attached yet.
				if (ocx == null) throw new AxHost.InvalidActiveXStateException
					("UsedProtocols",
						AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.UsedProtocols;
			}
			set	{
				if (ocx == null) throw new AxHost.InvalidActiveXStateException
					("UsedProtocols",
						AxHost.ActiveXInvokeKind.PropertySet);
				ocx.UsedProtocols = value;
			}
		}
		public event _IEthDevConfEvents_KeyDownEventHandler KeyDownEvent
		{
			add	{
				// Lock-free add: read the current delegate, build a combined one, and publish it
				// only if the field still holds the value read. If another thread changed the
				// field in between, CompareExchange returns that newer value, it differs from j,
				// and the loop retries with it, so no concurrent subscription is lost.
				_IEthDevConfEvents_KeyDownEventHandler i, j;
				i = KeyDownEventEvent0;
				do	{
					j = i;
					_IEthDevConfEvents_KeyDownEventHandler k =
						(_IEthDevConfEvents_KeyDownEventHandler)(System.Delegate.Combine
							(j, value));
					i = Interlocked.CompareExchange(ref KeyDownEventEvent0, k, j);
				}	while ((object)i != (object)j);
			}
			// Delegate.Remove returns null once the last handler is gone, which puts the field
			// back to the null state the Raise methods test for; removing a handler that was never
			// added leaves the delegate unchanged.
			remove	{
				_IEthDevConfEvents_KeyDownEventHandler i, j;
				i = KeyDownEventEvent0;
				do	{
					j = i;
					_IEthDevConfEvents_KeyDownEventHandler k =
						(_IEthDevConfEvents_KeyDownEventHandler)(System.Delegate.Remove
							(j, value));
					i = Interlocked.CompareExchange(ref KeyDownEventEvent0, k, j);
				}	while ((object)i != (object)j);
			}
		}
		/// <summary>
		/// Same compare-and-swap add and remove pattern as KeyDownEvent, on its own backing field.
		/// </summary>
		public event _IEthDevConfEvents_DeviceSelectedEventHandler
			DeviceSelected
		{
			add	{
				_IEthDevConfEvents_DeviceSelectedEventHandler i,
					j;
				i = DeviceSelectedEvent1;
				do	{
					j = i;
					_IEthDevConfEvents_DeviceSelectedEventHandler
						k =
						(_IEthDevConfEvents_DeviceSelectedEventHandler
							)(System.Delegate.Combine(j, value));
					i = Interlocked.CompareExchange(ref DeviceSelectedEvent1, k, j);
				}	while ((object)i != (object)j);
			}
			remove	{
				_IEthDevConfEvents_DeviceSelectedEventHandler i,
					j;
				i = DeviceSelectedEvent1;
				do	{
					j = i;
					_IEthDevConfEvents_DeviceSelectedEventHandler
						k =
						(_IEthDevConfEvents_DeviceSelectedEventHandler
							)(System.Delegate.Remove(j, value));
					i = Interlocked.CompareExchange(ref DeviceSelectedEvent1, k, j);
				}	while ((object)i != (object)j);
			}
		}
		/// <summary>
		/// Same pattern again; each event has a separate field, so subscribing to one never retries
		/// because of another.
		/// </summary>
		public event _IEthDevConfEvents_ScanProgressEventHandler
			ScanProgress
		{
			add	{
				_IEthDevConfEvents_ScanProgressEventHandler i,
					j;
				i = ScanProgressEvent2;
				do	{
					j = i;
					_IEthDevConfEvents_ScanProgressEventHandler k =
						(_IEthDevConfEvents_ScanProgressEventHandler
							)(System.Delegate.Combine(j, value));
					i = Interlocked.CompareExchange(ref ScanProgressEvent2, k, j);
				}	while ((object)i != (object)j);
			}
			remove	{
				_IEthDevConfEvents_ScanProgressEventHandler i,
					j;
				i = ScanProgressEvent2;
				do	{
					j = i;
					_IEthDevConfEvents_ScanProgressEventHandler k =
						(_IEthDevConfEvents_ScanProgressEventHandler
							)(System.Delegate.Remove(j, value));
					i = Interlocked.CompareExchange(ref ScanProgressEvent2, k, j);
				}	while ((object)i != (object)j);
			}
		}
		public event _IEthDevConfEvents_ConfigProgressEventHandler
			ConfigProgress
		{
			add	{
				_IEthDevConfEvents_ConfigProgressEventHandler
					i, j;
				i = ConfigProgressEvent3;
				do	{
					j = i;
					_IEthDevConfEvents_ConfigProgressEventHandler
						k =
						(_IEthDevConfEvents_ConfigProgressEventHandler
							)(System.Delegate.Combine(j, value));
					i = Interlocked.CompareExchange(ref ConfigProgressEvent3, k, j);
				}	while ((object)i != (object)j);
			}
			remove	{
				_IEthDevConfEvents_ConfigProgressEventHandler
					i, j;
				i = ConfigProgressEvent3;
				do	{
					j = i;
					_IEthDevConfEvents_ConfigProgressEventHandler
						k =
						(_IEthDevConfEvents_ConfigProgressEventHandler
							)(System.Delegate.Remove(j, value));
					i = Interlocked.CompareExchange(ref ConfigProgressEvent3, k, j);
				}	while ((object)i != (object)j);
			}
		}
		public event _IEthDevConfEvents_ErrorEventHandler
			Error
		{
			add	{
				_IEthDevConfEvents_ErrorEventHandler i, j;
				i = ErrorEvent4;
				do	{
					j = i;
					_IEthDevConfEvents_ErrorEventHandler k =
						(_IEthDevConfEvents_ErrorEventHandler)(System.Delegate.Combine
							(j, value));
					i = Interlocked.CompareExchange(ref ErrorEvent4, k, j);
				}	while ((object)i != (object)j);
			}
			remove	{
				_IEthDevConfEvents_ErrorEventHandler i, j;
				i = ErrorEvent4;
				do	{
					j = i;
					_IEthDevConfEvents_ErrorEventHandler k =
						(_IEthDevConfEvents_ErrorEventHandler)(System.Delegate.Remove
							(j, value));
					i = Interlocked.CompareExchange(ref ErrorEvent4, k, j);
				}	while ((object)i != (object)j);
			}
		}
		public virtual void AboutBox() {
			if (ocx == null ) throw new AxHost.InvalidActiveXStateException
				("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.AboutBox();
		}
		/// <summary>
		/// The control's boolean result is returned unchanged.
		/// </summary>
		public virtual bool SetLanguage(uint lcidLanguage) {
			if (ocx == null ) throw new AxHost.InvalidActiveXStateException
				("SetLanguage", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.SetLanguage(lcidLanguage);
		}
		public virtual string GetVersion() {
			if (ocx == null ) throw new AxHost.InvalidActiveXStateException
				("GetVersion", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx.GetVersion();
		}
		public virtual void ShowDCPConfigDialog() {
			if (ocx == null ) throw new AxHost.InvalidActiveXStateException
				("ShowDCPConfigDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.ShowDCPConfigDialog();
		}
		/// <summary>
		/// Any failure while creating the sink is swallowed, leaving the control usable but with no
		/// events delivered to the .NET handlers.
		/// </summary>
		protected override void CreateSink()	{
			try {
				eventMulticaster = new AxEthernetDeviceConfigEventMulticaster(this);
				cookie = new AxHost.ConnectionPointCookie(ocx,eventMulticaster,
					typeof(EthernetDeviceConfigLib._IEthDevConfEvents ) );
			} catch (Exception ) {
			}
		}
		protected override void DetachSink()	{
			try {
				// If CreateSink failed, cookie is still null here; the resulting exception is
				// caught like any other disconnect failure.
				cookie.Disconnect();
			} catch (Exception) {
			}
		}
		protected override void AttachInterfaces()	{
			try {
				// GetOcx returns the underlying control object; the cast gives typed access to its
				// members.
				ocx = (EthernetDeviceConfigLib._DEthernetDeviceConfig)
					GetOcx();
			} catch (Exception) {
			}
		}
		internal void RaiseOnKeyDownEvent(object sender,
			_IEthDevConfEvents_KeyDownEvent e)
		{
			// With no subscribers the event is simply dropped.
			if (KeyDownEventEvent0 != null) KeyDownEventEvent0
					(sender, e);
		}
		internal void RaiseOnDeviceSelected(object sender,
			_IEthDevConfEvents_DeviceSelectedEvent e)
		{
			if (DeviceSelectedEvent1 != null) DeviceSelectedEvent1
					(sender, e);
		}
		internal void RaiseOnScanProgress(object sender,
			_IEthDevConfEvents_ScanProgressEvent e)
		{
			if (ScanProgressEvent2 != null) ScanProgressEvent2
					(sender, e);
		}
		internal void RaiseOnConfigProgress(object sender,
			_IEthDevConfEvents_ConfigProgressEvent e)
		{
			if (ConfigProgressEvent3 != null) ConfigProgressEvent3
					(sender, e);
		}
		internal void RaiseOnError(object sender,
			_IEthDevConfEvents_ErrorEvent e)
		{
			if (ErrorEvent4 != null) ErrorEvent4(sender, e);
		}
	}
	#region ActiveX Event Support Classes
	/// <summary>
	/// Event argument classes hold public, writable fields so handlers can read and, for KeyDown,
	/// change the values.
	/// </summary>
	public class _IEthDevConfEvents_KeyDownEvent
	{
		public short keyCode;
		public short shift;
		public _IEthDevConfEvents_KeyDownEvent(short keyCode,
			short shift)
		{
			this.keyCode = keyCode;
			this.shift = shift;
		}
	}
	public class _IEthDevConfEvents_DeviceSelectedEvent
	{
		public int lIndex;
		public _IEthDevConfEvents_DeviceSelectedEvent(int lIndex)
		{
			this.lIndex = lIndex;
		}
	}
	public class _IEthDevConfEvents_ScanProgressEvent
	{
		public uint ulPercent;
		public _IEthDevConfEvents_ScanProgressEvent(uint ulPercent)
		{
			this.ulPercent = ulPercent;
		}
	}
	public class _IEthDevConfEvents_ConfigProgressEvent
	{
		public uint ulPercent;
		public _IEthDevConfEvents_ConfigProgressEvent(uint ulPercent)
		{
			this.ulPercent = ulPercent;
		}
	}
	public class _IEthDevConfEvents_ErrorEvent
	{
		public uint ulError;
		public _IEthDevConfEvents_ErrorEvent(uint ulError)
		{
			this.ulError = ulError;
		}
	}
	/// <summary>
	/// ClassInterfaceType.None means COM sees only the implemented _IEthDevConfEvents interface,
	/// which is what the connection point expects.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxEthernetDeviceConfigEventMulticaster : 
		EthernetDeviceConfigLib._IEthDevConfEvents
	{
		/// <summary>
		/// Back reference used to raise each event on the hosting control.
		/// </summary>
		private AxEthernetDeviceConfig parent;
		public AxEthernetDeviceConfigEventMulticaster(AxEthernetDeviceConfig parent)
		{
			this.parent = parent;
		}
		/// <summary>
		/// keyCode arrives by reference, so after the handlers run the possibly changed e.keyCode
		/// is written back to the control; for example, a handler that sets e.keyCode to 0 makes
		/// the control receive 0. Changes to shift are not returned.
		/// </summary>
		public virtual void KeyDown(ref short keyCode,
			short shift)
		{
			_IEthDevConfEvents_KeyDownEvent e = new _IEthDevConfEvents_KeyDownEvent(keyCode,
				shift);
			parent.RaiseOnKeyDownEvent(parent, e);
			keyCode = e.keyCode;
		}
		/// <summary>
		/// The handlers see the hosting control as sender, not the multicaster; the index is passed
		/// through unchanged.
		/// </summary>
		public virtual void DeviceSelected(int lIndex)
		{
			_IEthDevConfEvents_DeviceSelectedEvent e = new
				_IEthDevConfEvents_DeviceSelectedEvent(lIndex);
			parent.RaiseOnDeviceSelected(parent, e);
		}
		/// <summary>
		/// The percentage is forwarded as received, with no range check.
		/// </summary>
		public virtual void ScanProgress(uint ulPercent)
		{
			_IEthDevConfEvents_ScanProgressEvent e = new
				_IEthDevConfEvents_ScanProgressEvent(ulPercent);
			parent.RaiseOnScanProgress(parent, e);
		}
		public virtual void ConfigProgress(uint ulPercent)
		{
			_IEthDevConfEvents_ConfigProgressEvent e = new
				_IEthDevConfEvents_ConfigProgressEvent(ulPercent);
			parent.RaiseOnConfigProgress(parent, e);
		}
		/// <summary>
		/// The error code is passed through as an unsigned number without interpretation.
		/// </summary>
		public virtual void Error(uint ulError)
		{
			_IEthDevConfEvents_ErrorEvent e = new
				_IEthDevConfEvents_ErrorEvent(ulError);
			parent.RaiseOnError(parent, e);
		}
	}
	#endregion
	#region ActiveX Event Support Types
	/// <summary>
	/// Handler signatures for the five events, each taking the hosting control as sender and the
	/// matching argument object.
	/// </summary>
	public delegate void _IEthDevConfEvents_ConfigProgressEventHandler(object
		sender, _IEthDevConfEvents_ConfigProgressEvent e);
	public delegate void _IEthDevConfEvents_DeviceSelectedEventHandler(object
		sender, _IEthDevConfEvents_DeviceSelectedEvent e);
	public delegate void _IEthDevConfEvents_ErrorEventHandler(object sender,
		_IEthDevConfEvents_ErrorEvent e);
	public delegate void _IEthDevConfEvents_KeyDownEventHandler(object sender,
		_IEthDevConfEvents_KeyDownEvent e);
	public delegate void _IEthDevConfEvents_ScanProgressEventHandler(object
		sender, _IEthDevConfEvents_ScanProgressEvent e);
	#endregion
}
