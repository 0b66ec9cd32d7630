/*
 * Prism view model with no members beyond inherited change notification.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace Zaldato.Net.ENDevCfgCtrl.ViewModels
{
    public class DownloadViewModel : NotificationObject
    {
    }
}
