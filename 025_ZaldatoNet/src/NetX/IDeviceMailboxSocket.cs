using System;

namespace Zaldato.Net.NetX
{
	/// <summary>
	/// Socket to a device mailbox
	/// </summary>
	public interface IDeviceMailboxSocket
	{
		/// <summary>
		/// Open the socket connection to the device
		/// </summary>
		/// <returns>true if successful otherwise false</returns>
		bool Open();
		/// <summary>
		/// Close the socket connection to the device
		/// </summary>
		void Close();
		/// <summary>
		/// Sends a packet to the device and receives the answer
		/// </summary>
		/// <param name="sendData">data to send</param>
		/// <param name="recData">received data</param>
		/// <param name="timeout">timeout</param>
		void TransferPacket( ref System.Array sendData, out System.Array recData, uint timeout );
	}
}
