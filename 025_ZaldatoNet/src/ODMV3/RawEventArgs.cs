/*
 * Carries a received data array with a user handle, a packet state and a packet handle to event
 * handlers; all four are set once in the constructor, and Data is an untyped System.Array that
 * handlers cast themselves.
 */
using System;

namespace Zaldato.Net.ODMV3
{
    public class RawEventArgs : EventArgs
    {
        public RawEventArgs(
            System.Array data, uint userHandle, uint packetState, uint packetHandle)
        {
            Data = data;
            UserHandle = userHandle;
            PacketState = packetState;
            PacketHandle = packetHandle;
        }

        public System.Array Data { get; private set; }
        public uint UserHandle { get; private set; }
        public uint PacketState { get; private set; }
        public uint PacketHandle { get; private set; }
    }
}
