// Stands in for the application object of ADELib, the add-in host's interop library. 033's
// ApplicationEx implements it and hands it to the add-in in IAdeAddIn.OnConnection; the members are
// those ApplicationEx provides.
namespace ADELib
{
    public interface Application
    {
        void _reserved19();
        void _reserved20();
        void _reserved23();
        void _reserved34();
        void _reserved5();
        void _reserved6();
        string _reserved37 { get; }
        string _reserved42 { get; }
        string _reserved43 { get; }
        string _reserved48 { get; }
        string _reserved51 { get; }
        string _reserved52 { get; }

        Project ActiveProject { get; }
        AddIns AddIns { get; }
        Application Application { get; }
        ControlBars ControlBars { get; }
        CrossReferenceManager CrossReferenceManager { get; }
        string FullName { get; }
        ImportExports ImportExports { get; }
        bool Interactive { get; set; }
        OutputWindows OutputWindows { get; }
        Application Parent { get; }
        string Path { get; }
        Properties Properties { get; }
        string Version { get; }
        bool Visible { get; set; }
        WatchWindow WatchWindow { get; }

        int AdviseCompileExtension(IAdeCompileExtension Extension, AdeObjectType ObjectType);
        int AdviseContextMenuExtension(IAdeContextMenuExtension Extension, AdeObjectType ObjectType);
        int AdviseFrameworkExtension(string AddInName, IAdeCommandTarget CommandTarget, IAdeExternalResources ResourceProvider);
        int AdviseImportExportObserver(IAdeImportExportObserver Observer, ref object[] Object);
        int AdvisePrintExtension(IAdePrint Extension, AdePrintPosition PrintPosition, ref object[] Object);
        int AdviseProjectObserver(IAdeProjectObserver Observer);
        int AdviseProjectStructureObserver(IAdeProjectStructureObserver Observer, ref object[] Object);
        int AdvisePropertyObserver(IAdePropertyObserver Observer, AdeObjectType ObjectType, ref object[] Object);
        int AdviseSaveObserver(IAdeSaveObserver Observer, ref object[] Object);
        int AdviseVariableObserver(IAdeVariableObserver Observer, int Actions, ref object[] Object);
        void ChangeMenuSet(int AddInCookie, int MenuSetID);
        bool ExecuteCommand(int CommandId);
        object GetFeatureState(string Name);
        int GetIdOfCommand(string Name);
        int GetIdOfWindowType(string Name);
        bool IsProjectOpen();
        bool LogOn(string UserName, string Password);
        bool OpenDocument(string Name, bool Visible, ref object[] UserData);
        bool OpenProject(string name, AdeConfirmRule ConfirmConvert);
        bool Quit(AdeConfirmRule ConfirmSave);
        void UnadviseCompileExtension(int Cookie);
        void UnadviseContextMenuExtension(int Cookie);
        void UnadviseFrameworkExtension(int Cookie);
        void UnadviseImportExportObserver(int Cookie);
        void UnadvisePrintExtension(int Cookie);
        void UnadviseProjectObserver(int Cookie);
        void UnadviseProjectStructureObserver(int Cookie);
        void UnadvisePropertyObserver(int Cookie);
        void UnadviseSaveObserver(int Cookie);
        void UnadviseVariableObserver(int Cookie);
    }
}
