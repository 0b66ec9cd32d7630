/*
 * Implements the add-in host's output-window interface so that messages written by add-ins reach
 * managed subscribers. AddEntry raises OnWriteOutputView, switching to the thread of the control
 * given at construction when it is called from another thread. Of the other members, three are
 * empty, three throw and Name returns a constant.
 */
using System;
using AXADDINLib;

namespace Zaldato.SYCONnet
{
    class SyconOutputView : ADELib.OutputWindow
    {
        #region Private Members

        /// <summary>
        /// Used only to test InvokeRequired and to Invoke on the thread that owns its handle.
        /// </summary>
        private System.Windows.Forms.Control netDeviceControl;

        #endregion

        #region Events

        public event WriteOutputViewEventHandler OnWriteOutputView;

        #endregion

        #region Constructor

        public SyconOutputView(System.Windows.Forms.Control netDeviceControl)
        {
            this.netDeviceControl = netDeviceControl;
        }
        #endregion

        #region ADELib._OutputWindow interface implementation

        public void Activate()
        { }

        public void AddEntry(string Message, ADELib.AdeOutputWindowMessageType MessageType, string WorksheetName, string Location, int HelpId, string HelpFileName)
        { 
            // Copying the event to a local keeps a handler that unsubscribes between the null
            // check and the call from causing a NullReferenceException.
            WriteOutputViewEventHandler onWriteOutputView = OnWriteOutputView;

            if (onWriteOutputView != null)
            {
                if (netDeviceControl.InvokeRequired)
                {
                    // Invoke is synchronous, so the add-in's call blocks until the handler has run
                    // on the control's thread.
                    netDeviceControl.Invoke(
                        (Action)delegate()
                        {
                            // The cast is numeric: message type 1 arrives as adeOwMsgError, and 9
                            // as adeOwMsgInfo.
                            onWriteOutputView(Message, (OutputWindowMessageType)MessageType);
                        }
                    );
                }
                else
                {
                    // On the owning thread the handler is called directly. If nobody has
                    // subscribed, the entry is dropped.
                    onWriteOutputView(Message, (OutputWindowMessageType)MessageType);
                }
            }
        }

        public ADELib.Application Application
        {
            get { throw new System.Exception("The method or operation is not implemented."); }
        }

        public string Caption
        {
            get { throw new System.Exception("The method or operation is not implemented."); }
        }

        public void Clear()
        {
        }

        public string Name
        {
            get { return "SyCon.net"; }
        }

        public ADELib.OutputWindows Parent
        {
            get { throw new System.Exception("The method or operation is not implemented."); }
        }

        public void ShowFirstEntry()
        {
        }

        #endregion
    }
}
