using Zaldato.Net.ENDevCfgCtrl.Models;
using Zaldato.Net.ENDevCfgCtrl.Views;
using Zaldato.Net.ENDevCfgCtrl.ViewModels;
using System.Windows;

namespace Zaldato.Net.ENDevCfgCtrl.Services
{
    /// <summary>
    /// The Module shows the Dialog, get the result back 
    /// and creates the dialog.
    /// </summary>
    public class EthernetDeviceConfigModule
    {
        private NetWorkDevice netWorkDevice;
        /// <summary>
        /// public property with reference to the changed netdevice
        /// </summary>
        public NetWorkDevice NetWorkDevice
        {
            get { return netWorkDevice; }
            set { netWorkDevice = value; }
        }
        
        /// <summary>
        /// Shows the Dialog
        /// </summary>
        public bool? OpenDialog()
        {
            EnDeviceConfigWizardView view = new EnDeviceConfigWizardView();
            view.Height = 550;
            view.Width = 800;
            view.Owner = Application.Current.MainWindow;
            EnDeviceConfigWizardViewModel viewModel = new EnDeviceConfigWizardViewModel();
            view.DataContext = viewModel;
       
            // show dialog was successful.
            bool? dialogResult = view.ShowDialog();

            // Read after the dialog closes, whatever the result, so a cancelled dialog still
            // returns the edited device.
            NetWorkDevice = viewModel.NetWorkDevice;

            return dialogResult;
        }
       
    }
}
