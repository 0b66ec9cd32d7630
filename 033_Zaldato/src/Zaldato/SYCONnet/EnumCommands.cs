/*
 * Names the numeric command ids sent to the network view and the message types forwarded from the
 * add-ins' output window. The numbers themselves are what crosses over, so renumbering a member
 * changes its meaning.
 */
namespace Zaldato.SYCONnet
{
    /// <summary>
    /// Each member is cast to int and passed to the view's Execute and GetStatus, so the value
    /// alone selects the command.
    /// </summary>
    public enum ExecuteCommands
    {
        eBuildConnection = 35500,
        eReleaseConnection = 35501,
        eDownloadDevice = 35502,
        eUploadDevice = 35503,
        eAppidConfiguration = 35553,
        eAppidDiagnosis = 35554,
        eForce = 35555,
        eObserve = 35557,
        eSymbolicname = 35509,
        eDeviceCatalog = 36000,
        eNewBusline = 36001,
        eDeleteBusline = 36002,
        ePrintAllDeviceData = 36006,
        eReloadCatalog = 36007,
        eDeviceDescriptionImport = 36009,
        eStartDebug = 36010,
        eStopDebug = 36011,
        eStartDebugAll = 36012,
        eStopDebugAll = 36013,
        eMenuCut = 34502,
        eMenuCopy = 34503, 
        eMenuPaste = 34504,
        eMenuSelectAll = 34520,
    };

    // ADELib._OutputWindow.AddEntry( ADELib.AdeOutputWindowMessageType MessageType )
    public enum OutputWindowMessageType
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
        adeOwMsgInfo = 9,
        // The names the network view (015) maps to log categories; which of the add-in's message
        // types above they stand for is not in the tree.
        OWMT_COMPLETE,
        /// <summary>
        /// Implicit values continue after adeOwMsgInfo, so OWMT_COMPLETE is 10, this member 11 and
        /// OWMT_UNKNOWN 19. Values 0 to 9 must match the add-in's type, because SyconOutputView
        /// casts it numerically.
        /// </summary>
        OWMT_ERROR_CHANNEL,
        OWMT_ERROR_DEVICE,
        OWMT_ERROR_ACTION,
        OWMT_ERROR_SYSTEM,
        OWMT_INFORMATION,
        OWMT_WARNING_DEVICE,
        OWMT_HEADLINE,
        OWMT_CLEAR,
        OWMT_UNKNOWN
    };
}
