using Zaldato.CAL.Infrastructure.Interface;
using System.Windows;
using Zaldato.CAL.Infrastructure;

namespace Zaldato.CAL.About.Application
{
    /// <summary>
    /// Implemets the <see cref="IAboutBox"/> interface.
    /// </summary>
    public class AboutBox : IAboutBox, IDialog
    {
        private AboutBoxPresentationModel model;

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutBox"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public AboutBox(AboutBoxPresentationModel model)
        {
            this.model = model;
        }

        #region AboutBox Members

        /// <summary>
        /// Shows this dialog box.
        /// </summary>
        public void Show()
        {
            // A new window is built on every call, and the model's view is placed into it as
            // content.
            Window window = new Window();
            window.WindowStyle = WindowStyle.ToolWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowInTaskbar = false;
            window.ResizeMode = ResizeMode.NoResize;
            window.Content = model.View;
            window.Title = string.Format("About {0}", Utils.ProductName);
            // Together with NoResize, the window's size is fixed by the view's own content.
            window.SizeToContent = SizeToContent.WidthAndHeight;
            // Owning the dialog keeps it above the main window.
            window.Owner = System.Windows.Application.Current.MainWindow;
            // Set before ShowDialog, which blocks until the window closes, so the model can reach
            // the open window.
            model.Window = window;
            window.ShowDialog();
        }

        #endregion
    }
}
