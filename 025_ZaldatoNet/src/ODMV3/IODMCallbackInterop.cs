using System;
using Zaldato.Net.NetX;

namespace Zaldato.Net.ODMV3
{
	/// <summary>
	/// Stellt interne Events fĂĽr ODM zur Verfuegung
	/// </summary>
	public interface IODMCallbackInterop
	{
		/// <summary>
		/// Occurs when a Device has changed its information.
		/// </summary>
		event EventHandler<DeviceStateChangEventArgs> DeviceStateChanged;
		/// <summary>
		/// Occurs when the packet that was read with ODM_GetDeviceInfo is a raw SLL packet and not a serial number.
		/// </summary>
		event EventHandler<RawEventArgs> PacketReceived;
		/// <summary>
		/// Occurs when the the progress of the browse operation continues.
		/// </summary>
		event EventHandler<ProgressEventArgs> ProgressChanged;
	}
}
