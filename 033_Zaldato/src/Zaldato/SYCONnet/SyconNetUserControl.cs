/*
 * Hosts the network view ActiveX control in a Windows Forms user control and exposes its
 * configuration and commands to a host application. The constructor registers the view with an
 * ApplicationEx add-in host, loads the add-ins and installs a SyconOutputView whose messages are
 * re-raised as OnWriteOutputView. Configuration data goes through the add-in named "AddInfIn":
 * Save and Load move it between a COM IPersistStreamInit object and a gzip-compressed caller
 * stream, by way of a MemoryStream wrapped in StreamToIStream. Commands are sent to the view as
 * ExecuteCommands ids, and each Can method asks the view's GetStatus for the same id. StartUp and
 * Close wrap the host's startup and shutdown, and shutdown runs at most once.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

using ADELib;
using AXADDINLib;
using AxAXSYCONLib;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Zaldato.SYCONnet.AddIn;
using Microsoft.VisualStudio.OLE.Interop;

namespace Zaldato.SYCONnet
{
    public class SyconNetUserControl : System.Windows.Forms.UserControl
    {
        private AxAxNetworkView axAxNetworkView;
        /// <summary>
        /// The add-in host that owns the add-ins and the output windows. Close shuts it down and
        /// Dispose disposes it.
        /// </summary>
        private ApplicationEx m_AppEx;

        /// <summary>
        //Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Events

        public event WriteOutputViewEventHandler OnWriteOutputView;

        /// <summary>
        /// Client can register to this event to receive mouse activate events in the ActiveX control.
        /// This is useful for hosts with multiple displays, where a TAB change used to cause popup 
        /// windows to jump in the ActiveX case.
        /// </summary>
        public event EventHandler MouseActivated;

        #endregion

        #region Constructor

        public SyconNetUserControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // The host is created after InitializeComponent, because the following steps need the
            // axAxNetworkView that InitializeComponent creates.
            m_AppEx = new Zaldato.SYCONnet.AddIn.ApplicationEx();

            axAxNetworkView.PreviewKeyDown += delegate(object s, PreviewKeyDownEventArgs e)
            {
                // Because && binds tighter than ||, C, V and X count only with Control held, while
                // arrow keys count with or without modifiers. For example, Shift+Up and Ctrl+C
                // both qualify, but a plain C does not.
                if (( e.Modifiers & Keys.Control ) == Keys.Control && 
                    ( e.KeyCode == Keys.C ||
                      e.KeyCode == Keys.V ||
                      e.KeyCode == Keys.X) ||
                    e.KeyCode == Keys.Left || 
                    e.KeyCode == Keys.Right || 
                    e.KeyCode == Keys.Down || 
                    e.KeyCode == Keys.Up) 
                {
                    // Marking these keys as input keys lets the ActiveX view receive them instead
                    // of Forms using them for navigation.
                    e.IsInputKey = true;
                }
                
            };

            m_AppEx.AddControlBar("BusConfiguration", axAxNetworkView);
            axAxNetworkView.SuspendLayout();

            m_AppEx.AddAddIns();

            // If the host's OutputWindows is not an OutputWindowsEx, no output view is installed
            // and OnWriteOutputView never fires.
            OutputWindowsEx owe = m_AppEx.OutputWindows as OutputWindowsEx;

            if (owe != null)
            {
                // This control is passed in so that add-in messages are marshalled onto its UI
                // thread.
                SyconOutputView syconOutputView = new SyconOutputView(this);

                owe.AddOutputWindow("SyCon", syconOutputView);
                
                // Entries written before this subscription find no handler and are dropped by
                // AddEntry.
                syconOutputView.OnWriteOutputView += new WriteOutputViewEventHandler(syconOutputView_OnWriteOutputView);
            }
        }

        #endregion

        #region Properties

        public Zaldato.SYCONnet.AddIn.ApplicationEx Application
        {
            get
            {
                return m_AppEx;
            }
        }

        public AXADDINLib.CAddInfInClass NetDeviceAddIn
        {
            get
            {
                // The add-in is looked up again on every read, and nothing is cached. If the
                // object is not a CAddInfInClass, a message box is shown and null is returned.
                AXADDINLib.CAddInfInClass addIn = Application.AddIns.Item("AddInfIn").Object as AXADDINLib.CAddInfInClass;

                if (addIn == null)
                {
                    MessageBox.Show("Internal error: Couldn’t get the SYCON.net netDevice AddIn!");
                }

                return addIn;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    this.components.Dispose();
                }
                // Dispose does not call Close. DoShutdown runs only through Close, Exit or the
                // destruction of the view's handle.
                m_AppEx.Dispose();

            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyconNetUserControl));
            this.axAxNetworkView = new AxAXSYCONLib.AxAxNetworkView();
            ((System.ComponentModel.ISupportInitialize)(this.axAxNetworkView)).BeginInit();
            this.SuspendLayout();
            // 
            // axAxNetworkView
            // 
            this.axAxNetworkView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axAxNetworkView.Enabled = true;
            this.axAxNetworkView.Location = new System.Drawing.Point(0, 0);
            this.axAxNetworkView.Name = "axAxNetworkView";
            this.axAxNetworkView.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axAxNetworkView.OcxState")));
            this.axAxNetworkView.Size = new System.Drawing.Size(856, 796);
            this.axAxNetworkView.TabIndex = 0;
            this.axAxNetworkView.TabStop = false;
            this.axAxNetworkView.HandleDestroyed += new System.EventHandler(this.axAxNetworkView_HandleDestroyed);
            // 
            // SyconNetUserControl
            // 
            this.Controls.Add(this.axAxNetworkView);
            this.Name = "SyconNetUserControl";
            this.Size = new System.Drawing.Size(856, 796);
            ((System.ComponentModel.ISupportInitialize)(this.axAxNetworkView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region Events

        private void axAxNetworkView_HandleDestroyed(object sender, System.EventArgs e)
        {
            // When the view's window is destroyed, the host is shut down. Because of the closed
            // flag, a later Exit or Close does nothing more.
            Close();
        }

        private void syconOutputView_OnWriteOutputView(string Message,
            OutputWindowMessageType MessageType)
        {
            if (OnWriteOutputView != null)
            {
                // Re-raises add-in output to this control's subscribers, already on the UI thread.
                OnWriteOutputView(Message, MessageType);
            }
        }

        #endregion

        #region Methods

        public void Exit()
        {
            Close();
        }

        public void Close()
        {
            // Exit, Close and HandleDestroyed all end up here, and this flag ensures DoShutdown
            // runs at most once.
            if (!closed)
            {
                closed = true;

                if (m_AppEx != null)
                {
                    m_AppEx.DoShutdown();
                }
            }
        }

        public void StartUp()
        {
            m_AppEx.DoStartup();
        }
        private bool closed;

        protected override void WndProc(ref Message m)
        {
            const int WM_MOUSEACTIVATE = 0x0021;
            const int MA_NOACTIVATEANDEAT = 0x0007;
            const int MA_NOACTIVATE = 0x0006;

            if (m.Msg == WM_MOUSEACTIVATE)
            {
                // The two masks reduce to one test: the event is raised only when LParam AND 6 is
                // not 6. For example, LParam 0x00000001 raises it, and low bits 110 or 111
                // suppress it.
                bool noActivate = ((int)m.LParam & MA_NOACTIVATEANDEAT) == MA_NOACTIVATEANDEAT;
                bool noActivate2 = ((int)m.LParam & MA_NOACTIVATE) == MA_NOACTIVATE;

                if (!noActivate && !noActivate2)
                {
                    OnMouseActivated();
                }
            }

            // The base handler always runs, so MouseActivated is a notification only and does not
            // change activation.
            base.WndProc(ref m);
        }

        protected virtual void OnMouseActivated()
        {
            if (this.MouseActivated != null)
            {
                MouseActivated(this, EventArgs.Empty);
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
        }

        public void SetFilter(string strFilter)
        {
            try
            {
                // If the add-in object is not an ICatalog, oCatalog is null and the call throws.
                // The catch wraps that like any other failure, with the original as
                // InnerException.
                AXADDINLib.ICatalog oCatalog = m_AppEx.AddIns.Item("AddInfIn").Object as AXADDINLib.ICatalog;
                oCatalog.SetFilter(strFilter);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: The catalog filter cound't been set\n {0}", ex);
            }
        }

        public void SetProperties(string strFilter)
        {
            try
            {
                // NetDeviceAddIn shows a message box and returns null when the add-in is missing.
                // The resulting NullReferenceException is wrapped by the catch.
                NetDeviceAddIn.SetProperties(strFilter);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: The properties cound't been set\n {0}", ex);
            }
        }

        public void SetLanguage(CultureInfo cultureInfo)
        {
            // The culture's KeyboardLayoutId is written into the host property at index 1.
            m_AppEx.Properties.Item(1).Value = cultureInfo.KeyboardLayoutId;
        }

        public void SetLanguage(int lcid)
        {
            // An unknown LCID makes the CultureInfo constructor throw before any property is
            // written.
            SetLanguage(new CultureInfo(lcid));
        }

        public void SetUserRights(string userName)
        {
            // Logs on with the given user name and an empty password.
            m_AppEx.LogOn(userName, "");
        }

        /// <summary>
        /// Writes the network configuration to data as a gzip stream. The COM object saves into a
        /// MemoryStream first, which is then compressed. Any failure is passed on to the caller.
        /// </summary>
        public void Save(System.IO.Stream data)
        {
            // Declared outside the try so that the finally block can release the object even after
            // a failure.
            object netConfig = null;
            try
            {
                INetConfigAdmin netConfigAdmin = Application.AddIns.Item("AddInfIn").Object as INetConfigAdmin;

                netConfig = netConfigAdmin.GetNetConfig();

                IPersistStreamInit persistStreamInit = netConfig as IPersistStreamInit;

                MemoryStream sm = new MemoryStream();
                StreamToIStream smm = new StreamToIStream(sm);
                // The second argument, 1, is IPersistStreamInit's clear-dirty flag, so a
                // successful Save makes IsDirty return false afterwards.
                persistStreamInit.Save(smm, 1);
                smm.Commit(1);
                sm.Flush();

                // Rewinding is required; without it Read would return 0 at once and an empty gzip
                // stream would be written.
                sm.Seek(0, SeekOrigin.Begin);

                // leaveOpen is true, so the caller's stream stays open. The gzip data is complete
                // only after gzs is closed, which happens before Save returns.
                using (GZipStream gzs = new GZipStream(data, CompressionMode.Compress, true))
                {
                    byte[] buffer = new byte[4048];
                    int count = -1;
                    do
                    {
                        // The loop copies in chunks until Read returns 0. For example, 10000 bytes
                        // are read as 4048, 4048, 1904 and then 0.
                        count = sm.Read(buffer, 0, buffer.Length);
                        if (count > 0) { gzs.Write(buffer, 0, count); }
                    }
                    while (count != 0);

                    sm.Close();
                    gzs.Close();
                }
            }
            finally
            {
                // The COM object is released here, whether or not the save succeeded.
                if (netConfig != null && Marshal.IsComObject(netConfig))
                {
                    // The config object from GetNetConfig is released at once, not left to the
                    // finalizer, even when an exception occurred. A managed one (the add-in
                    // stand-in's) is no COM object and has nothing to release.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(netConfig);
                }
            }
        }

        public void Load(System.IO.Stream data)
        {
            object netConfig = null;
            try
            {
                // Load gets the config object through CAddInfInClass, whereas Save, InitNew and
                // IsDirty use INetConfigAdmin.
                CAddInfInClass netConfigAdmin = Application.AddIns.Item("AddInfIn").Object as CAddInfInClass;

                netConfig = netConfigAdmin.GetNetConfig();

                IPersistStreamInit persistStreamInit = netConfig as IPersistStreamInit;

                MemoryStream sm = new MemoryStream();

                // The whole input is decompressed into memory first, so the COM object reads from
                // a seekable stream. The caller's stream is left open.
                using (GZipStream gzs = new GZipStream(data, CompressionMode.Decompress, true))
                {
                    byte[] buffer = new byte[4048];
                    int count = -1;
                    do
                    {
                        count = gzs.Read(buffer, 0, buffer.Length);
                        if (count > 0) { sm.Write(buffer, 0, count); }
                    }
                    while (count != 0);
                    sm.Flush();

                    // The stream is rewound before it is handed to the COM object; otherwise Load
                    // would start reading at the end.
                    sm.Seek(0, SeekOrigin.Begin);
                    gzs.Close();

                    StreamToIStream smm = new StreamToIStream(sm);
                    persistStreamInit.Load(smm);

                    sm.Close();
                }
            }
            catch (Exception ex)
            {
                // Unlike Save, Load catches every exception and only writes it to Trace, so the
                // caller gets no sign of a corrupt or unreadable stream.
                Trace.WriteLine(ex.ToString());
            }
            finally
            {
                if (netConfig != null && Marshal.IsComObject(netConfig))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(netConfig);
                }
            }
        }

        public void OpenProject(string sdnXmlFilePath)
        {
            AdeConfirmRule adeConfirmRule = ADELib.AdeConfirmRule.adeConfirmRuleNone;
            Application.OpenProject(sdnXmlFilePath, adeConfirmRule);
        }

        public bool GetFirstRootDtmSystemTag(out string systemTag)
        {
            systemTag = string.Empty;
            // Each use of NetDeviceAddIn repeats the add-in lookup. When the add-in is missing,
            // the user sees a message box and the method returns false.
            if (NetDeviceAddIn == null)
            {
                return false;
            }

            bool found = false;
            uint countRoots = 0;

            // Only the first root is read, and only when the count is above zero. Otherwise
            // systemTag stays empty and the method returns false.
            NetDeviceAddIn.GetRootCount(out countRoots);
            if (countRoots > 0)
            {
                NetDeviceAddIn.GetRoot(0, out systemTag);
                found = true;
            }

            return found;
        }

        public void InitNew()
        {
            object netConfig = null;
            try
            {
                INetConfigAdmin netConfigAdmin = Application.AddIns.Item("AddInfIn").Object as INetConfigAdmin;

                netConfig = netConfigAdmin.GetNetConfig();

                IPersistStreamInit persistStreamInit = netConfig as IPersistStreamInit;

                // No catch is present, so failures reach the caller, but the config object is
                // still released in the finally block.
                persistStreamInit.InitNew();

            }
            finally
            {
                if (netConfig != null && Marshal.IsComObject(netConfig))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(netConfig);
                }
            }
        }

        public bool IsDirty()
        {
            bool isDirty = false;
            object netConfig = null;
            try
            {
                INetConfigAdmin netConfigAdmin = Application.AddIns.Item("AddInfIn").Object as INetConfigAdmin;

                netConfig = netConfigAdmin.GetNetConfig();

                IPersistStreamInit persistStreamInit = netConfig as IPersistStreamInit;

                // IPersistStreamInit.IsDirty returns S_OK (0) when the object has changes and
                // S_FALSE (1) when it has none, so 0 maps to true. Any exception leaves the result
                // false.
                if (persistStreamInit != null && persistStreamInit.IsDirty() == 0)
                {
                    isDirty = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (netConfig != null && Marshal.IsComObject(netConfig))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(netConfig);
                }
            }
            return isDirty;
        }

        #endregion

        #region DevelBoardBase implementation

        // returns the selected device
        public string GetSelectedDevice()
        {
            string selectedDevice = null;
            // The view fills in the string through an out parameter, and it is returned as given.
            axAxNetworkView.GetSelectedDevice(out selectedDevice);
            return selectedDevice;
        }

        // copy marked device
        public void Copy()
        {
            try
            {
                // Each command method follows this pattern: it sends one id to the view and
                // rethrows any failure inside a new Exception.
                axAxNetworkView.Execute((int)ExecuteCommands.eMenuCopy);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute copy command.\n {0}", ex);
            }
        }

        public bool CanCopy()
        {
            return CanExecuteCommand(ExecuteCommands.eMenuCopy);
        }

        // cut marked device
        public void Cut()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eMenuCut);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute cut command.\n {0}", ex);
            }
        }

        public bool CanCut()
        {
            return CanExecuteCommand(ExecuteCommands.eMenuCut);
        }

        // paste device
        public void Paste()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eMenuPaste);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute paste command.\n {0}", ex);
            }
        }

        public bool CanPaste()
        {
            return CanExecuteCommand(ExecuteCommands.eMenuPaste);
        }

        // reload catalog
        public void UpdateCatalog()
        {
            try
            {
                // Sends eDeviceCatalog, the same id that CanReloadDeviceCatalog checks.
                axAxNetworkView.Execute((int)ExecuteCommands.eDeviceCatalog);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute update catalog command.\n {0}", ex);
            }
        }


        // add busline
        public void AddBusline()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eNewBusline);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute add busline command.\n {0}", ex);
            }
        }

        // delete busline
        public void DeleteBusline()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eDeleteBusline);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute delete busline command.\n {0}", ex);
            }
        }


        // import device description
        public void ImportDeviceDescription()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eDeviceDescriptionImport);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute import device description command.\n {0}", ex);
            }
        }


        // print project data
        public void PrintProjectData()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.ePrintAllDeviceData);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute print project data command.\n {0}", ex);
            }
        }


        // build connection
        public void Connect()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eBuildConnection);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute connect command.\n {0}", ex);
            }
        }


        // release connection
        public void Disconnect()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eReleaseConnection);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute disconnect command.\n {0}", ex);
            }
        }

        // download
        public void Download()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eDownloadDevice);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute download command.\n {0}", ex);
            }
        }

        // upload
        public void Upload()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eUploadDevice);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute upload command.\n {0}", ex);
            }
        }

        // configuration
        public void Configuration()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eAppidConfiguration);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute configuration command.\n {0}", ex);
            }
        }

        // measured value
        public void MeasuredValue()
        {
            try
            {
                // Measured value corresponds to the eObserve id, and CanMeasuredValue checks the
                // same id.
                axAxNetworkView.Execute((int)ExecuteCommands.eObserve);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute measured value command.\n {0}", ex);
            }
        }

        // simulation
        public void Simulation()
        {
            try
            {
                // Simulation corresponds to the eForce id.
                axAxNetworkView.Execute((int)ExecuteCommands.eForce);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute simulation command.\n {0}", ex);
            }
        }

        // diagnostic
        public void Diagnostic()
        {
            try
            {
                axAxNetworkView.Execute((int)ExecuteCommands.eAppidDiagnosis);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute diagnostic command.\n {0}", ex);
            }
        }

        // start debug
        public void StartDebug()
        {
            try
            {
                // Sends the "All" variant of the debug command, which CanStartDebug also checks.
                axAxNetworkView.Execute((int)ExecuteCommands.eStartDebugAll);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute start debug command.\n {0}", ex);
            }
        }


        // stop debug
        public void StopDebug()
        {
            try
            {
                // Sends eStopDebugAll, the same id that CanStopDebug checks.
                axAxNetworkView.Execute((int)ExecuteCommands.eStopDebugAll);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Internal error: Cannot execute stop debug command.\n {0}", ex);
            }
        }


        #endregion

        #region DevelBoardBase implementation

        public bool CanExecuteCommand(ExecuteCommands cmd)
        {
            int nStatus = 0;
            // GetStatus writes the status by reference. Only exactly 1 counts as available, so 0,
            // a value left unchanged, or any other value yields false.
            axAxNetworkView.GetStatus((int)cmd, ref nStatus);
            return (nStatus == 1);
        }

        public bool CanReloadDeviceCatalog()
        {
            return CanExecuteCommand(ExecuteCommands.eDeviceCatalog);
        }

        public bool CanAddBusline()
        {
            return CanExecuteCommand(ExecuteCommands.eNewBusline);
        }

        public bool CanDeleteBusline()
        {
            return CanExecuteCommand(ExecuteCommands.eDeleteBusline);
        }

        public bool CanStartDebug()
        {
            // Each Can method checks the same id that its matching command method sends, so the
            // host can enable a command exactly when the view would accept it.
            return CanExecuteCommand(ExecuteCommands.eStartDebugAll);
        }


        public bool CanStopDebug()
        {
            return CanExecuteCommand(ExecuteCommands.eStopDebugAll);
        }

        public bool CanImportDeviceDescription()
        {
            return CanExecuteCommand(ExecuteCommands.eDeviceDescriptionImport);
        }


        public bool CanPrintProjectData()
        {
            return CanExecuteCommand(ExecuteCommands.ePrintAllDeviceData);
        }


        public bool CanConnect()
        {
            return CanExecuteCommand(ExecuteCommands.eBuildConnection);
        }


        public bool CanDisconnect()
        {
            return CanExecuteCommand(ExecuteCommands.eReleaseConnection);
        }

        public bool CanDownload()
        {
            return CanExecuteCommand(ExecuteCommands.eDownloadDevice);
        }

        public bool CanUpload()
        {
            return CanExecuteCommand(ExecuteCommands.eUploadDevice);
        }

        public bool CanConfiguration()
        {
            return CanExecuteCommand(ExecuteCommands.eAppidConfiguration);
        }

        public bool CanMeasuredValue()
        {
            return CanExecuteCommand(ExecuteCommands.eObserve);
        }

        public bool CanSimulation()
        {
            return CanExecuteCommand(ExecuteCommands.eForce);
        }

        public bool CanDiagnostic()
        {
            return CanExecuteCommand(ExecuteCommands.eAppidDiagnosis);
        }

        #endregion
    }
}
