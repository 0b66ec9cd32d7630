// Stands in for the collection and item objects of ADELib, the add-in host's interop library:
// add-ins, control bars, output windows, project and properties. 033's AddIn/*Ex classes and
// SyconOutputView implement them; the members are those these classes provide.
namespace ADELib
{
    public interface AddIns : System.Collections.IEnumerable
    {
        AddIn Item(object Index);
        int Count { get; }
        Application Application { get; }
        Application Parent { get; }
    }

    public interface AddIn
    {
        string ProgID { get; }
        Application Application { get; }
        string Guid { get; }
        object Object { get; }
        string Name { get; }
        AddIns Parent { get; }
    }

    public interface _ControlBars
    {
        ControlBar Item(object Index);
        Application Application { get; }
        Application Parent { get; }
    }

    public interface ControlBars : _ControlBars
    {
    }

    public interface _ControlBar
    {
        Application Application { get; }
        bool Visible { get; set; }
        object Object { get; }
        ControlBars Parent { get; }
    }

    public interface ControlBar : _ControlBar
    {
    }

    public interface OutputWindows : System.Collections.IEnumerable
    {
        OutputWindow Item(object Index);
        int Count { get; }
        Application Application { get; }
        Application Parent { get; }
    }

    public interface OutputWindow
    {
        void Activate();
        void AddEntry(string Message, AdeOutputWindowMessageType MessageType, string WorksheetName, string Location, int HelpId, string HelpFileName);
        Application Application { get; }
        string Caption { get; }
        void Clear();
        string Name { get; }
        OutputWindows Parent { get; }
        void ShowFirstEntry();
    }

    public interface Project
    {
        object IconClose { get; }
        object IconOpen { get; }
        Pous Pous { get; }
        Hardware Hardware { get; }
        string Path { get; }
        Application Application { get; }
        string GetInstancePathForPou(string PouName);
        string FullName { get; }
        bool Close(AdeConfirmRule ConfirmSave);
        string Name { get; }
        DataTypes DataTypes { get; }
        Properties Properties { get; }
        Application Parent { get; }
    }

    public interface Properties
    {
        Property Item(object Index);
        Application Application { get; }
        object Parent { get; }
    }

    public interface Property
    {
        Application Application { get; }
        object Value { get; set; }
        Properties Parent { get; }
    }

    // Objects the host exposes that nothing here reaches into.
    public interface CrossReferenceManager { }
    public interface ImportExports { }
    public interface WatchWindow { }
    public interface Pous { }
    public interface Hardware { }
    public interface DataTypes { }
}
