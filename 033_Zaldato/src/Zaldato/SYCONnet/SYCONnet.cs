/*
 * Declares a callback type for sending typed messages to an output view, plus three working modes.
 */
using System;

namespace Zaldato.SYCONnet
{
    public delegate void WriteOutputViewEventHandler(String Message, OutputWindowMessageType MessageType);

    public enum WorkingMode
    {
        eOnOffline = 0,
        eOnline = 1,
        eOffline = 2,
    }
}
