/*
 * Receives callbacks from the ODM COM library and turns three of them into .NET events. Device
 * state changes are wrapped in an Action and run through the dispatcher function given to the
 * constructor. Progress and raw-packet events are raised directly on the calling thread. The
 * browse, message and packet callbacks have empty bodies.
 */
using System;
using Zaldato.Net.ODMV3;
using Zaldato.Net.NetX;
namespace Zaldato.Net.ODMV3
{
    public class ODMCallback: ODMV3Lib.IODMCallback,IODMCallbackInterop
    {
        /// <summary>
        /// Each state-change notification is handed to this delegate as an Action; it must be
        /// non-null because it is called without a check.
        /// </summary>
        private Action<Action> dispatcherFunc;//此应用程序的调度程序
        public ODMCallback(Action<Action> dispatcherFunc)
        {

            this.dispatcherFunc = dispatcherFunc;
        }

     
        public void OnBrowseProgress(UInt32 dwBrowseHandle, UInt32 dwDriversFinished, UInt32 dwDriversTotal, UInt32 dwDevices, UInt32 dwDevicesTotal, Int32 lDeviceValid, String  bstrDevice, Int32  lFinished)
        {
        }


        public event EventHandler<DeviceStateChangEventArgs> DeviceStateChanged;
     

        public void OnDeviceStateChange(UInt32 dwNewState, UInt32 dwExtendedInfo)
        {

            // DeviceStateChanged is read when the dispatcher runs the action, not when the
            // callback arrives, so only the subscribers present at that moment are called.
            Action addAction = (() =>
                {
                    DeviceStateChanged?.Invoke(this,new DeviceStateChangEventArgs(dwNewState,dwExtendedInfo));
                    
                });
            dispatcherFunc(addAction);
        }

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        public void OnProgress(UInt32 dwStep, UInt32 dwNumberOfSteps, string bstrStepDescr, Int32 hrError, Int32 lDone)
        {

            // Raised synchronously on the caller's thread, without going through dispatcherFunc.
            ProgressChanged?.Invoke(this, new ProgressEventArgs(dwStep, dwNumberOfSteps, bstrStepDescr, hrError, lDone));

        }

        public void OnReceiveMessage(Byte bRX, Byte bTX, Byte bNR, Byte bA, Byte bF, Byte bB, Byte bE, ref Array ppSAMessage, Int32 lState, UInt32 dwMsgHandle, UInt32 dwUserHandle)
        {
           
        }

        public void OnReceivePacket(UInt32 dwDestination, UInt32 dwSource, UInt32 dwDestinationId, UInt32 dwSourceId, UInt32 dwID, UInt32 dwState, UInt32 dwCmd, UInt32 dwExtension, UInt32 dwRouting, ref Array ppSAData, UInt32 dwUserHandle, UInt32 dwPacketState, UInt32 dwPacketHandle)
        {
            
        }

        public event EventHandler<RawEventArgs> PacketReceived;

        public void OnReceiveRawPacket(Guid tPacketType, ref Array ppSAData, UInt32 dwUserHandle, UInt32 dwPacketState, UInt32 dwPacketHandle)
        {
            // Clone gives the event arguments their own array, separate from the ppSAData
            // reference passed into the callback.
            var rcvTemp = (Array)ppSAData.Clone();
            Action executeAction = (() =>
            {
                PacketReceived?.Invoke(this, new RawEventArgs(rcvTemp, dwUserHandle, dwPacketState, dwPacketHandle));
            });
            // The action runs immediately on the current thread rather than through
            // dispatcherFunc.
            executeAction();
        }
    }
}
