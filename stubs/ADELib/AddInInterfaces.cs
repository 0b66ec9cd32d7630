// Stands in for the add-in side of ADELib, the add-in host's interop library: the interfaces an
// add-in implements and the host calls (IAdeAddIn, the project and save observers, the command
// target), with the members 033's ApplicationEx and AddInsEx call; and the extension interfaces
// the host's Advise methods take, which nothing here calls.
namespace ADELib
{
    public interface IAdeAddIn
    {
        void OnConnection(Application Application, AdeConnectMode ConnectMode, AddIn AddInInst, ref object[] custom);
        void OnStartupComplete(ref object[] custom);
        void OnBeginShutdown(ref object[] custom);
        void OnDisconnection(AdeDisconnectMode RemoveMode, ref object[] custom);
    }

    public interface IAdeProjectObserver
    {
        void BeforeProjectOpen(string Name, ref bool Cancel);
        void AfterProjectOpen(string Name);
        void BeforeProjectClose(string Name, ref bool Cancel);
        void AfterProjectClose(string Name);
    }

    public interface IAdeSaveObserver
    {
        void OnSaveSubtree(Project Object, AdeObjectType ObjectType, AdeConfirmRule ConfirmRule, ref bool Cancel);
    }

    public interface IAdeCommandTarget
    {
        void Execute(int CommandId);
    }

    public interface IAdeCompileExtension { }
    public interface IAdeContextMenuExtension { }
    public interface IAdeExternalResources { }
    public interface IAdeImportExportObserver { }
    public interface IAdePrint { }
    public interface IAdeProjectStructureObserver { }
    public interface IAdePropertyObserver { }
    public interface IAdeVariableObserver { }
}
