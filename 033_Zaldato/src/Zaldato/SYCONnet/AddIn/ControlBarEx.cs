using System;

namespace Zaldato.SYCONnet.AddIn
{
    /// <summary>
    /// Wraps one ActiveX control for the add-in; the bar is never shown, so Visible reads false and
    /// ignores writes.
    /// </summary>
    public class ControlBarEx : ADELib.ControlBar
    {
        ApplicationEx m_ApplicationEx;
        ControlBarsEx m_Parent;
        object m_ActiveXControl;

        /// <summary>
        /// Constructor for the ActiveX Control
        /// </summary>
        /// <param name="applicationEx">Parent Object</param>
        /// <param name="parent">Parents Parent Object</param>
        /// <param name="activeXControl">The ActiveX Control Object</param>
        public ControlBarEx(ApplicationEx applicationEx, ControlBarsEx parent, object activeXControl)
        {
            m_ApplicationEx = applicationEx;
            m_Parent = parent;
            m_ActiveXControl = activeXControl;
        }

        #region Acessors

        /// <summary>
        /// Returns the Parent Object
        /// </summary>
        public ADELib.Application Application
        {
            get { return m_ApplicationEx; }
        }

        /// <summary>
        /// Displays the ControlBar, always false
        /// </summary>
        public bool Visible
        {
            // Writes are dropped on purpose, so callers cannot change visibility through this
            // wrapper.
            set { }
            get { return false; }
        }

        /// <summary>
        /// Returns the acutal ActiveX Control Object
        /// </summary>
        public object Object
        {
            get { return m_ActiveXControl; }
        }

        /// <summary>
        /// Returns the Parents Parent Object
        /// </summary>
        public ADELib.ControlBars Parent
        {
            get { return m_Parent; }
        }
        #endregion
    }
}
