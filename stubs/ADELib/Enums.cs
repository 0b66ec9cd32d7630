// Stands in for the enumerations of ADELib, the add-in host's interop library, with the members
// 033 uses. AdeOutputWindowMessageType has the values 0 to 9 that 033's OutputWindowMessageType
// (EnumCommands.cs) mirrors; the other values are not in the tree.
namespace ADELib
{
    public enum AdeObjectType
    {
        adeProject
    }

    public enum AdeConfirmRule
    {
        adeConfirmRuleNone,
        adeConfirmSave
    }

    public enum AdeConnectMode
    {
        adeStartup
    }

    public enum AdeDisconnectMode
    {
        adeShutdown
    }

    public enum AdePrintPosition
    {
    }

    public enum AdeOutputWindowMessageType
    {
        adeOwMsgDefault = 0,
        adeOwMsgError = 1,
        adeOwMsgFatalError = 2,
        adeOwMsgFileError = 3,
        adeOwMsgInternalError = 4,
        adeOwMsgWarningLevel1 = 5,
        adeOwMsgWarningLevel2 = 6,
        adeOwMsgResultError = 7,
        adeOwMsgResultOk = 8,
        adeOwMsgInfo = 9
    }
}
