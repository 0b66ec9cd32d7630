using System;
using System.Linq;
namespace Zaldato.Net.ODMV3
{
	/// <summary>
	/// Stellt einen Socket fĂĽr die Konfigurations Mailbox des Devices zu Verfuegung.
	/// </summary>
	public interface IDeviceMailboxSocket
	{
		/// <summary>
		/// Sends data from a specifies buffer to the connected Socket synchroniously
		/// </summary>
		/// <param name="buffer">array of type Bytes that contains the data to send</param>
		/// <returns>The number of bytes sent to the socket after the function has return</returns>
		int Send(byte[] buffer);
		/// <summary>
		/// Sends data from a specifies buffer to the connected Socket synchroniously. After a given Offset and until a Send Size
		/// </summary>
		/// <param name="buffer">array of type Bytes that contains the data to send</param>
		/// <param name="offset">Offset in byte to start sending the bytes from the Buffer Array</param>
		/// <param name="size">Size in byte to send from the Buffer Array</param>
		/// <returns>The number of bytes sent to the socket after the function has return</returns>
		int Send(byte[] buffer, int offset, int size);
		/// <summary>
		/// Receive data into the buffer from the connected Socket synchroniously
		/// </summary>
		/// <param name="buffer">array of type Bytes that should receive the data from the Socket</param>
		/// <returns>The number of bytes received from the socket. After the function has return</returns>
		int Receive(byte[] buffer);
		/// <summary>
		/// Receive data into the buffer from the connected Socket synchroniously. After a given Offset and until a Receive Size
		/// </summary>
		/// <param name="buffer">array of type Bytes that should receive the data from the Socket</param>
		/// <param name="offset">Offset in byte to start receiving some bytes from a Socket</param>
		/// <param name="size">Size in byte to receive from a Socket</param>
		/// <returns>The number of bytes received from the socket. After the function has return</returns>
		int Receive(byte[] buffer, int offset, int size);
		/// <summary>
		/// Begin an aysnchroniously Send opreration to a conntected Socket
		/// </summary>
		/// <param name="buffer">array of type Bytes that contains the data to send</param>
		/// <param name="callback">The AsyncCallback delegate</param>
		/// <param name="state">User defined state Object</param>
		/// <returns>An IAsyncResult interface that specifies the status of the asychnronized operation</returns>
		IAsyncResult BeginSend(byte[] buffer, AsyncCallback callback, object state);
		/// <summary>
		/// Begin an aysnchroniously Send opreration to a conntected Socket
		/// </summary>
		/// <param name="buffer">array of type Bytes that contains the data to send</param>
		/// <param name="offset">Offset in byte to start sending the bytes from the Buffer Array</param>
		/// <param name="size">Size in byte to receive from a Socket</param>
		/// <param name="callback">The AsyncCallback delegate</param>
		/// <param name="state">User defined state Object</param>
		/// <returns>An IAsyncResult interface that specifies the status of the asychnronized operation</returns>
		IAsyncResult BeginSend(byte[] buffer, int offset, int size, AsyncCallback callback, object state);
		/// <summary>
		/// End an aysnchroniously Send opreration to a conntected Socket
		/// </summary>
		/// <param name="asyncResult">Represents the status of the asynchronous operation</param>
		/// <returns>The number of bytes sent to the Socket</returns>
		int EndSend(IAsyncResult asyncResult);
		/// <summary>
		/// Begin an aysnchroniously Receive opreration to a conntected Socket
		/// </summary>
		/// <param name="buffer">Array of type Bytes that contains the data to send</param>
		/// <param name="callback">The AsyncCallback delegate</param>
		/// <param name="state">User defined state Object</param>
		/// <returns>An IAsyncResult interface that specifies the status of the asychnronized operation</returns>
		IAsyncResult BeginReceive(byte[] buffer, AsyncCallback callback, object state);
		/// <summary>
		/// Begin an aysnchroniously Receive opreration to a conntected Socket
		/// </summary>
		/// <param name="buffer">Array of type Bytes that contains the data to send</param>
		/// <param name="offset">Offset in byte to start receiving some bytes from a Socket</param>
		/// <param name="size">Size in byte to receive from a Socket</param>
		/// <param name="callback">The AsyncCallback delegate</param>
		/// <param name="state">User defined state Object</param>
		/// <returns>An IAsyncResult interface that specifies the status of the asychnronized operation</returns>
		IAsyncResult BeginReceive(byte[] buffer, int offset, int size, AsyncCallback callback, object state);
		/// <summary>
		/// End an aysnchroniously Receive opreration to a conntected Socket
		/// </summary>
		/// <param name="asyncResult">Represents the status of the asynchronous operation</param>
		/// <returns>The number of bytes received from the Socket</returns>
		int EndReceive(IAsyncResult asyncResult);
	}
}
