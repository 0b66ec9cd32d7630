/*
 * Carries a device's new state and an extended info value to handlers of a state change event;
 * both are fixed at construction and read-only afterward.
 */
using System;

namespace Zaldato.Net.ODMV3
{
    public class DeviceStateChangEventArgs : EventArgs
    {
        public DeviceStateChangEventArgs(uint newState, uint extendedInfo)
        {
            this.newState = newState;
            this.extendedInfo = extendedInfo;
        }

        public uint newState { get; private set; }
        public uint extendedInfo { get; private set; }
    }
}
