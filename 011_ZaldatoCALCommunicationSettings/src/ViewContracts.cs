using System.ComponentModel;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.CommunicationSettings.DeviceAssignment
{
    /// <summary>
    /// The device assignment screen: hosts the device assignment control.
    /// </summary>
    public interface IDeviceAssignmentView : IView
    {
        void ChangeOnlineState(bool online);
        void SetRestrictedMode(bool restricted);
    }

    /// <summary>
    /// The model of the device assignment screen of one project.
    /// </summary>
    public interface IDeviceAssignmentPresentationModel : IModel, IHeaderInfoProvider
    {
        IProjectService ProjectService { get; set; }
    }
}

namespace Zaldato.CAL.CommunicationSettings.Drivers
{
    /// <summary>
    /// The driver screen: hosts the driver selection control.
    /// </summary>
    public interface IDriversView : IView
    {
        void ChangeOnlineState(bool online);
        void SetRestrictedMode(bool restricted);
    }

    /// <summary>
    /// The model of the driver screen of one project.
    /// </summary>
    public interface IDriversPresentationModel : IModel, IHeaderInfoProvider
    {
        IProjectService ProjectService { get; set; }
    }
}

namespace Zaldato.CAL.CommunicationSettings.FirmwareDownload
{
    /// <summary>
    /// The firmware download screen.
    /// </summary>
    public interface IFirmwareDownloadView : IView
    {
    }

    /// <summary>
    /// The model of the firmware download screen of one project.
    /// </summary>
    public interface IFirmwareDownloadPresentationModel : IModel, IHeaderInfoProvider, INotifyPropertyChanged
    {
        IProjectService ProjectService { get; set; }
    }
}
