using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using ADELib;

namespace Zaldato.SYCONnet.AddIn
{
    /// <summary>
    /// COM-visible implementation of the ADELib application object handed to the loaded add-in; it
    /// owns the collections, observer tables and the open project, and everything the add-in sees
    /// hangs off this instance.
    /// </summary>
    [ComVisibleAttribute(true)]
    public class ApplicationEx : ADELib.Application, IDisposable
    {
        
        private OutputWindowsEx m_OutputWindowsEx;
        private ControlBarsEx m_ControlBars;
        private AddInsEx m_AddInsEx;
        private ProjectEx m_ProjectEx;

        private PropertiesEx m_PropertiesEx;

        /// <summary>
        /// Each observer table maps a cookie from NextCookie to the registered object, so one
        /// cookie identifies exactly one registration across all tables.
        /// </summary>
        private HybridDictionary m_ProjectObserver;
        private HybridDictionary m_ProjectStructureObserver;
        /// <summary>
        /// Public, unlike the other tables; entries are SaveObserver wrappers, not bare
        /// IAdeSaveObserver, so code outside that walks it must unwrap them as Save does.
        /// </summary>
        public HybridDictionary m_SaveObserver;
        private HybridDictionary m_PropertyObserver;
        private HybridDictionary m_FrameworkExtension;

        private bool m_Interactive;
        private bool m_Visible;

        /// <summary>
        /// Shared by every Advise method; starts at 0, so the first cookie handed out is 1.
        /// </summary>
        private int m_CookieCount;

        /// <summary>
        /// Set after the first Dispose so the control bars are disposed at most once.
        /// </summary>
        private bool m_disposed;


        public ApplicationEx()
        {
            m_CookieCount = 0;
            // The child collections receive this instance as their parent, so they must be built
            // here rather than lazily; AddInsEx is left to AddAddIns because its constructor
            // creates the add-in.
            m_OutputWindowsEx = new OutputWindowsEx(this);
            m_ControlBars = new ControlBarsEx(this);
            m_PropertiesEx = new PropertiesEx(this);
            m_ProjectStructureObserver = new HybridDictionary();
            m_ProjectObserver = new HybridDictionary();
            m_PropertyObserver = new HybridDictionary();
            m_SaveObserver = new HybridDictionary();
            m_FrameworkExtension = new HybridDictionary();
            // Non-interactive by default: the add-in is told not to pop up credential prompts
            // unless a caller sets Interactive.
            m_Interactive = false;
            m_Visible = true;
        }

        /// <summary>
        /// Add a control bar, so i can get this over this class.
        /// </summary>
        /// <param name="name">name of the control bar</param>
        /// <param name="activeXControl">activeXcontrol</param>
        public void AddControlBar(string name, Object activeXControl)
        {
            m_ControlBars.AddControlBar(name, activeXControl);
        }

        /// <summary>
        /// add all activex controls
        /// </summary>
        public void AddAddIns()
        {
            // Must run before DoStartup, DoShutdown or LogOn, which use m_AddInsEx without a null
            // check; calling it twice builds a second add-in container and replaces the first.
            m_AddInsEx = new AddInsEx(this);
        }

        /// <summary>
        /// Call OnConnection and OnStartupComplete for each AddIn. 
        /// After parsing the command line file...
        /// </summary>
        public void DoStartup()
        {
            // All add-ins are connected before any receives OnStartupComplete, so each can rely on
            // the others being connected.
            m_AddInsEx.ConnectAll();
            m_AddInsEx.StartupAll();
        }

        /// <summary>
        /// Call the methods of each addin, so they know it before the shut down to do something....
        /// </summary>
        public void DoShutdown()
        {
            // Every add-in gets OnBeginShutdown before any is disconnected, mirroring the startup
            // order.
            m_AddInsEx.BeginShutdownAll();
            m_AddInsEx.DisconnectAll();
        }

        /// <summary>
        /// This routine should be called before a project openes - all observer SyCon net ADD IN
        /// which are registered for the IAdeProjectObserver should have this method called.
        /// </summary>
        /// <param name="name">name of the projct, or void if the pro is new.</param>
        /// <param name="cancel">fill this parameter with true if we want to cancel the open operation.</param>
        public void CallBeforeProjectOpen(string name, ref bool cancel)
        {
            IAdeProjectObserver observer;
            // Every observer is called with the same cancel flag and the loop does not stop when
            // one sets it, so a later observer sees, and may clear, an earlier veto.
            foreach(DictionaryEntry entry in m_ProjectObserver)
            {
                observer = (IAdeProjectObserver)entry.Value;
                observer.BeforeProjectOpen(name, ref cancel);
            }
        }

        /// <summary>
        /// This routine should be called when a project is openend - all observer SyCon net ADD IN
        /// which are registered for the IAdeProjectObserver should have this method called.
        /// </summary>
        /// <param name="name">Name of the project</param>
        public void CallAfterProjectOpen(string name)
        {
            IAdeProjectObserver observer;
            foreach(DictionaryEntry entry in m_ProjectObserver)
            {
                observer = (IAdeProjectObserver)entry.Value;
                observer.AfterProjectOpen(name);
            }
        }

        /// <summary>
        /// This routine should be called when a save operation is performed - all observer SyCon net ADD IN
        /// which are registered for the IAdeSaveObserver should have this method called.
        /// </summary>
        public void Save()
        {
            // Starts as true, unlike CloseProject, and is passed on to every save observer in
            // turn; the result is not read afterwards.
            bool cancel = true;
            IAdeSaveObserver observer;
            foreach(DictionaryEntry entry in m_SaveObserver)
            {
                // A null entry would throw here; Unadvise methods remove entries after nulling
                // them, so none stay in the table.
                SaveObserver so = entry.Value as SaveObserver;
                observer = so.Observer;

                // m_ProjectEx is null until OpenProject has run, so observers then receive a null
                // project.
                observer.OnSaveSubtree(m_ProjectEx, AdeObjectType.adeProject, AdeConfirmRule.adeConfirmSave, ref cancel);

            }
        }

        /// <summary>
        /// This routine should be called when the user selected the command - close project
        /// </summary>
        /// <returns>true if the project should be closed false if the operation should canceled</returns>
        public bool CloseProject()
        {
            // Needs an open project: m_ProjectEx is read without a null check and FullName throws
            // if none was opened.
            bool cancel = false;
            string name  = m_ProjectEx.FullName;
            IAdeProjectObserver observer;
            foreach(DictionaryEntry entry in m_ProjectObserver)
            {
                observer = (IAdeProjectObserver)entry.Value;
                observer.BeforeProjectClose(name, ref cancel);

                // The first observer that vetoes stops the loop, so later observers are not asked
                // and no AfterProjectClose is sent.
                if(cancel)
                    break;
            }
            // AfterProjectClose goes out only when every observer has agreed, and then to all of
            // them; m_ProjectEx is then cleared, so IsProjectOpen returns false.
            if(!cancel)
            {
                foreach(DictionaryEntry entry in m_ProjectObserver)
                {
                    observer = (IAdeProjectObserver)entry.Value;
                    observer.AfterProjectClose(name);
                }
                m_ProjectEx = null;
            }
            return !cancel;
        }        

        /// <summary>
        /// increment the cookie counter so i have always an unique number to return of an advise method
        /// </summary>
        /// <returns>unique number</returns>
        private int NextCookie()
        {
            // Pre-increment gives 1, 2, 3 and so on; after int.MaxValue registrations the counter
            // wraps to negative values and could repeat keys.
            return ++m_CookieCount;
        }

        #region Properties IAdeApplication

        /// <summary>
        /// Placeholder slots required by the interface layout; they do nothing.
        /// </summary>
        public void _reserved19() {}
        public void _reserved20() {}
        public void _reserved23() {}
        public void _reserved34() {}
        public void _reserved5() {}
        public void _reserved6() {}

        /// <summary>
        /// Get:  Returns the fully-qualified file path the SYCON.net.
        /// </summary>
        public string _reserved37
        {
            get {throw new NotImplementedException();}
        }

        /// <summary>
        /// Get:  Returns the user name that was entered in the Log On dialog box.
        /// </summary>
        public string _reserved42
        {
            get {throw new NotImplementedException();}
        }

        /// <summary>
        /// Get:  Returns the name of the current language set (English, Russian).
        /// </summary>
        public string _reserved43
        {
            get {throw new NotImplementedException();}
        }

        /// <summary>
        /// Get:  Returns the name of the current action in the message bar.
        /// </summary>
        public string _reserved48
        {
            get {throw new NotImplementedException();}
        }


        /// <summary>
        /// Get:  Returns the right target configuration CPU type (for example, 80C167 or ST10).
        /// </summary>
        public string _reserved51
        {
            get {throw new NotImplementedException();}
        }

        /// <summary>
        /// Get:  Returns the right target configuration CPU type (for example, 80C167 or ST10).
        /// </summary>
        public string _reserved52
        {
            get {throw new NotImplementedException();}
        }



        /// <summary>
        /// Get:  Returns the current Siemens STEP7 top project object.
        /// </summary>
        public ADELib.Project ActiveProject
        {
            get {return m_ProjectEx;}
        }

        /// <summary>
        /// Get:  Returns the current Siemens STEP7 add-in objects.
        /// </summary>
        public ADELib.AddIns AddIns
        {
            get {return m_AddInsEx;}
        }

        /// <summary>
        /// Get:  Returns the root level Siemens STEP7 application object.
        /// </summary>
        public ADELib.Application Application
        {
            get {return this;}
        }


        /// <summary>
        /// Get:  Returns the current Siemens STEP7 control bar objects.
        /// </summary>
        public ADELib.ControlBars ControlBars
        {
            get {return m_ControlBars;}
        }


        /// <summary>
        /// Get:  Returns the current Siemens STEP7 cross reference objects.
        /// </summary>
        public ADELib.CrossReferenceManager CrossReferenceManager
        {
            get {throw new NotImplementedException();}
        }

        /// <summary>
        /// Get:  Returns the fully-qualified path of the current project.
        /// </summary>
        public string FullName
        {
            // Null, not an exception, when no project is open, unlike ActiveProject users that
            // reach m_ProjectEx.FullName directly.
            get 
            {
                if(m_ProjectEx != null)
                    return m_ProjectEx.FullName; 
                return null;
            }
        }

        /// <summary>
        /// Get:  Returns the current Siemens STEP7 import-export objects.
        /// </summary>
        public ADELib.ImportExports ImportExports
        {
            get {throw new NotImplementedException();}
        }

        /// <summary>
        /// Set/Get:  Sets or returns when the add-in ask for credentionals the popup should appear or an automatic login should operate.
        /// </summary>
        public bool Interactive
        {
            get {return m_Interactive;}
            set {m_Interactive = value;}
        }

        /// <summary>
        /// Get:  Returns the current Siemens STEP7 output window tab objects.
        /// </summary>
        public ADELib.OutputWindows OutputWindows
        {
            get {return m_OutputWindowsEx;}
        }

        /// <summary>
        /// Get:  Returns the current Siemens STEP7 parent application object.
        /// </summary>
        public ADELib.Application Parent
        {
            get {throw new NotImplementedException();}
        }

        /// <summary>
        /// Get:  Returns the install path read from the registry.
        /// </summary>
        public string Path
        {
            get
            {
                // Read from HKEY_LOCAL_MACHINE; a missing key or a value that is not a string both
                // yield null rather than an exception.
                Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey installKey = hklm.OpenSubKey(@"SOFTWARE\Zaldato GmbH\SyCon_net");
                if (installKey == null)
                {
                    return null;
                }
                try
                {
                    return (string)installKey.GetValue("InstallPath");
                }
                catch(Exception)
                {
                    return null;
                }

            }
        }

        /// <summary>
        /// Get:  Returns the current Siemens STEP7 property objects.
        /// </summary>
        public ADELib.Properties Properties
        {
            get {return m_PropertiesEx;}
        }

        /// <summary>
        /// Get:  Returns ths version of the ADE 2000 you use
        /// </summary>
        public string Version
        {
            get {throw new NotImplementedException();}
        }

        /// <summary>
        /// Set/Get:  Hide or show the Siemens Application objects.
        /// </summary>
        public bool Visible
        {
            get {return m_Visible;}
            set {m_Visible = value;}
        }

        /// <summary>
        /// Get:  Returns the current Siemens STEP7 watch window objects.
        /// </summary>
        public ADELib.WatchWindow WatchWindow
        {
            get {throw new NotImplementedException();}
        }

        #endregion

        #region Methods IAdeApplication

        /// <summary>
        /// This method adds an Add-In to receive compile-related events when a specified target is compiled.
        /// </summary>
        public int AdviseCompileExtension(ADELib.IAdeCompileExtension Extension, ADELib.AdeObjectType ObjectType)
        {
            // Accepted but not stored: the add-in gets cookie 1 and is never called back.
            return 1;
        }

        /// <summary>
        /// This method adds an Add-In to allow additional control of the context-menus.
        /// </summary>
        public int AdviseContextMenuExtension(ADELib.IAdeContextMenuExtension Extension, ADELib.AdeObjectType ObjectType)
        {
            return 1;
        }

        /// <summary>
        /// This method adds an Add-In to the STEP 7 framework for event handling and menu command processing.
        /// </summary>
        public int AdviseFrameworkExtension(string AddInName, ADELib.IAdeCommandTarget CommandTarget, ADELib.IAdeExternalResources ResourceProvider)
        {
            FrameworkExtension fe = new FrameworkExtension();
            fe.CommandTarget = CommandTarget;

            // The cookie returned is the key the add-in must later pass to
            // UnadviseFrameworkExtension.
            int cookieCount = NextCookie();
            // Add throws on a duplicate key, so the cookie counter must be the only source of
            // keys.
            m_FrameworkExtension.Add(cookieCount, fe);

            return cookieCount;
        }

        /// <summary>
        /// This method is currently not available.
        /// </summary>
        public int AdviseImportExportObserver(ADELib.IAdeImportExportObserver Observer, ref object[] Object)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This method adds an Add-In to allow development of customized User-Defined-PDF's.
        /// </summary>
        public int AdvisePrintExtension(ADELib.IAdePrint Extension, ADELib.AdePrintPosition PrintPosition, ref object[] Object)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This method adds an Add-In to allow observation of project-related events.
        /// </summary>
        public int AdviseProjectObserver(ADELib.IAdeProjectObserver Observer)
        {
            // Observers are called in dictionary enumeration order, which HybridDictionary does
            // not tie to registration order.
            int cookieCount = NextCookie();
            m_ProjectObserver.Add(cookieCount, Observer);
            return cookieCount;
        }

        /// <summary>
        /// This method adds an Add-In to allow observation of project structure events.
        /// </summary>
        public int AdviseProjectStructureObserver(ADELib.IAdeProjectStructureObserver Observer, ref object[] Object)
        {
            ProjectStructureObserver pso = new ProjectStructureObserver();
            pso.Object = Object;
            pso.Observer = Observer;
            int cookieCount = NextCookie();
            m_ProjectStructureObserver.Add(cookieCount, pso);
            return cookieCount;
        }

        /// <summary>
        /// This method adds an Add-In to allow observation of property change events.
        /// </summary>
        public int AdvisePropertyObserver(ADELib.IAdePropertyObserver Observer, ADELib.AdeObjectType ObjectType, ref object[] Object)
        {
            ProperyObserver po = new ProperyObserver();
            po.Observer = Observer;
            po.ObjectType = ObjectType;
            po.Object = Object;
            int cookieCount = NextCookie();
            m_PropertyObserver.Add(cookieCount, po);
            return cookieCount;
        }

        /// <summary>
        /// This method adds an Add-In to allow observation and customizing of the SIMATIC Manager Save command.
        /// </summary>
        public int AdviseSaveObserver(ADELib.IAdeSaveObserver Observer, ref object[] Object)
        {
            SaveObserver so = new SaveObserver();
            so.Observer = Observer;
            so.Object = Object;
            int cookieCount = NextCookie();
            m_SaveObserver.Add(cookieCount, so);
            return cookieCount;
        }

        /// <summary>
        /// This method is currently not available.
        /// </summary>
        public int AdviseVariableObserver(ADELib.IAdeVariableObserver Observer, int Actions, ref object[] Object)
        {
            // Every stub advise returns the same cookie 1, which can collide with a real cookie
            // from NextCookie; their Unadvise counterparts do nothing.
            return 1;
        }

        /// <summary>
        /// This method performs a menu and toolbar update.
        /// </summary>
        public void ChangeMenuSet(int AddInCookie, int MenuSetID)
        {
        }

        /// <summary>
        /// This method allows the execution of a SIMATIC Manager command.
        /// </summary>
        public bool ExecuteCommand(int CommandId)
        {
            // The command goes to every registered framework extension, not only the one that owns
            // the id, and the result is always true.
            foreach(DictionaryEntry entry in m_FrameworkExtension)
            {
                ((FrameworkExtension)entry.Value).CommandTarget.Execute(CommandId);
            }
            return true;
        }

        /// <summary>
        /// This method returns one of several operating modes:
        /// </summary>
        public object GetFeatureState(string Name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This method returns the ID number of any menu command the Add-In has
        /// previously created and enabled with "FMainFrame::CommandEnable".
        /// </summary>
        public int GetIdOfCommand(string Name)
        {
            return 1;
        }

        /// <summary>
        /// This method is currently not available.
        /// </summary>
        public int GetIdOfWindowType(string Name)
        {
            return 1;
        }

        /// <summary>
        /// This method returns whether a project is currently opened or not.
        /// </summary>
        public bool IsProjectOpen()
        {
            if(m_ProjectEx == null)
                return false;
            return true;
        }

        /// <summary>
        /// This method logs on a STL Add-In to the Windows NT security.
        /// </summary>
        public bool LogOn(string UserName, string Password)
        {
            // Assumes the single add-in registered under the key "AddInfIn" by AddInsEx and that
            // AddAddIns has run; the password is not used.
            AddInEx addInEx = (AddInEx)m_AddInsEx.Item("AddInfIn");
            AXADDINLib.CAddInfInClass addInfIn = addInEx.Object as AXADDINLib.CAddInfInClass;
            addInfIn.SetUserRights("", UserName, 0);
            return true;
        }

        /// <summary>
        /// This method opens a document of your own Add-In.
        /// </summary>
        public bool OpenDocument(string Name, bool Visible, ref object[] UserData)
        {
            return true;
        }

        /// <summary>
        /// This method opens an existing Siemens STEP7 SIMATIC project. 
        /// </summary>
        public bool OpenProject(string name, ADELib.AdeConfirmRule ConfirmConvert)
        {
            // Any existing project is replaced without close notifications to observers.
            bool canel = false;
            m_ProjectEx = new ProjectEx(this);
            m_ProjectEx.SetProjectFullName(name);

            // A cancel from BeforeProjectOpen is ignored: AfterProjectOpen is still sent and the
            // method returns true, and m_ProjectEx is already set before observers are asked.
            CallBeforeProjectOpen(name, ref canel);
            CallAfterProjectOpen(name);
            return true;
        }

        /// <summary>
        /// This method will close the Siemens STEP7 Application object (the SIMATIC Manager or H-W Config). 
        /// If there are objects remaining in memory which can be saved, you have the option of saving them as well.
        /// </summary>
        public bool Quit(ADELib.AdeConfirmRule ConfirmSave)
        {
            return true;
        }

        /// <summary>
        /// This method unadvises an Add-In from receiving compile-related events.
        /// </summary>
        public void UnadviseCompileExtension(int Cookie)
        {
        }

        /// <summary>
        /// This method stops a context menu Add-In from receiving advise information.
        /// </summary>
        public void UnadviseContextMenuExtension(int Cookie)
        {
        }

        /// <summary>
        /// This method stops an Add-In from receiving events calls.
        /// </summary>
        public void UnadviseFrameworkExtension(int Cookie)
        {
            // Unknown or repeated cookies are ignored, so unadvising twice is harmless.
            if(m_FrameworkExtension.Contains(Cookie))
            {
                m_FrameworkExtension[Cookie] = null;
                m_FrameworkExtension.Remove(Cookie);
            }
        }

        /// <summary>
        /// This method is currently not available.
        /// </summary>
        public void UnadviseImportExportObserver(int Cookie)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This method allows you to customize the printed and displayed version of your report.
        /// </summary>
        public void UnadvisePrintExtension(int Cookie)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This method stops an Add-In from observing project events.
        /// </summary>
        public void UnadviseProjectObserver(int Cookie)
        {
            if(m_ProjectObserver.Contains(Cookie))
            {
                m_ProjectObserver[Cookie] = null;
                m_ProjectObserver.Remove(Cookie);
            }
        }

        /// <summary>
        /// This method stops an Add-In from observing project structure events.
        /// </summary>
        public void UnadviseProjectStructureObserver(int Cookie)
        {
            if(m_ProjectStructureObserver.Contains(Cookie))
            {
                m_ProjectStructureObserver[Cookie] = null;
                m_ProjectStructureObserver.Remove(Cookie);
            }
        }

        /// <summary>
        /// This method stops an Add-In from observing property change events.
        /// </summary>
        public void UnadvisePropertyObserver(int Cookie)
        {
            if(m_PropertyObserver.Contains(Cookie))
            {
                m_PropertyObserver[Cookie] = null;
                m_PropertyObserver.Remove(Cookie);
            }
        }

        /// <summary>
        /// This method stops an Add-In from observing or customizing the SIMATIC Manager Save command.
        /// </summary>
        public void UnadviseSaveObserver(int Cookie)
        {
            if(m_SaveObserver.Contains(Cookie))
            {
                m_SaveObserver[Cookie] = null;
                m_SaveObserver.Remove(Cookie);
            }
        }

        /// <summary>
        /// This method is currently not available.
        /// </summary>
        public void UnadviseVariableObserver(int Cookie)
        {
        }

        #endregion


        #region IDisposable Members

        public void Dispose()
        {
            // Disposes the ActiveX controls of the two known bars; each must implement IDisposable
            // or the cast throws. The bars stay in the collection.
            if(!m_disposed)
            {
                // Item returns null for a missing name, so a bar that was never added is skipped.
                ADELib._ControlBar ctrlBarBusConf = ((ADELib._ControlBars)this.ControlBars).Item("BusConfiguration");
                if(ctrlBarBusConf != null)
                {
                    ((IDisposable)ctrlBarBusConf.Object).Dispose();
                }
                ADELib._ControlBar ctrlBarBusConfPro = ((ADELib._ControlBars)this.ControlBars).Item("BusConfigurationProject");
                if(ctrlBarBusConfPro != null)
                {
                    ((IDisposable)ctrlBarBusConfPro.Object).Dispose();
                }
                m_disposed = true;
            }
        }

        #endregion



        #region helper classes
        private class ProjectStructureObserver
        {
            public IAdeProjectStructureObserver Observer;
            public object[] Object;
        }

        private class ProperyObserver
        {
            public IAdePropertyObserver Observer;
            public AdeObjectType ObjectType;
            public object[] Object;
        }

        /// <summary>
        /// Public because m_SaveObserver, which holds these, is public.
        /// </summary>
        public class SaveObserver
        {
            public IAdeSaveObserver Observer;
            public object[] Object;
        }

        private class FrameworkExtension
        {
            public IAdeCommandTarget CommandTarget;
        }

        #endregion helper classes

    }
}
