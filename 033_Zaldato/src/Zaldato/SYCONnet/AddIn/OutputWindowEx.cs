using System;
using System.Windows.Forms;

namespace Zaldato.SYCONnet.AddIn
{
    public class OutputWindowEx : ADELib.OutputWindow
    {

        /// <summary>
        /// Entries go straight into this TextBox, so calls must come on the thread that owns it.
        /// </summary>
        private TextBox m_OutputWindow;
        private ApplicationEx m_ApplicationEx;
        private OutputWindowsEx m_Parent;

        public OutputWindowEx(ApplicationEx applicationEx, OutputWindowsEx parent, TextBox outputWindow)
        {
            m_ApplicationEx = applicationEx;
            m_Parent = parent;
            m_OutputWindow = outputWindow;
        }

        #region IAdeOutputWindow Members

        /// <summary>
        /// This method returns the parent object.
        /// </summary>
        public ADELib.Application Application
        {
            get { return m_ApplicationEx; }
        }

        public void ShowFirstEntry()
        {
            
        }

        /// <summary>
        /// Use this method to reset the content of the current Output Widnows tab.
        /// </summary>
        public void Clear()
        {
            m_OutputWindow.Clear();
        }

        /// <summary>
        /// This  property returns the descriptiv name of the tab 
        /// in Output Windows you would like to use.
        /// </summary>
        public string Caption
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// This method returns the name of the tab.
        /// </summary>
        public string Name
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// This method activates the tab.
        /// </summary>
        public void Activate()
        {
            
        }

        /// <summary>
        /// Only the message text is kept; type, worksheet, location and help details are dropped.
        /// </summary>
        public void AddEntry(string Message, ADELib.AdeOutputWindowMessageType MessageType, string WorksheetName, string Location, int HelpId, string HelpFileName)
        {
            // Each entry ends with CRLF so it appears on its own line in the TextBox.
            m_OutputWindow.AppendText(Message + "\r\n");
        }

        /// <summary>
        /// This method returns parent object (IAdeOutputWindows).
        /// </summary>
        public ADELib.OutputWindows Parent
        {
            get { return m_Parent; }
        }

        #endregion
    }
}
