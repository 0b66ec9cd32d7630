/*
 * A thin WPF view for firmware download whose model is stored as its DataContext; disposing the
 * view disposes that model.
 */
using System.Windows.Controls;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.CommunicationSettings.FirmwareDownload
{
    /// <summary>
    ///   Interaction logic for FirmwareDownloadView.xaml
    /// </summary>
    public partial class FirmwareDownloadView : UserControl, IFirmwareDownloadView
    {
        /// <summary>
        ///   Initializes a new instance of the FirmwareDownloadView class.
        /// </summary>
        public FirmwareDownloadView()
        {
            this.InitializeComponent();
        }

        public IModel Model
        {
            get
            {
                // A direct cast, so a DataContext of another type throws InvalidCastException,
                // while null returns null.
                return (IFirmwareDownloadPresentationModel)this.DataContext;
            }

            set
            {
                this.DataContext = value;
            }
        }

        public void Dispose()
        {
            // With no model set, this throws NullReferenceException.
            this.Model.Dispose();
        }
    }
}
