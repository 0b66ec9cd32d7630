using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Composite.Presentation.Commands;
using Zaldato.CAL.About.Presentation;
using Zaldato.CAL.Infrastructure;

namespace Zaldato.CAL.About.Application
{
    /// <summary>
    /// The about box's model: its view, the version it shows, and OK, which closes the window the
    /// about box shows the view in.
    /// </summary>
    public class AboutBoxPresentationModel
    {
        private readonly AboutBoxView view;

        public AboutBoxPresentationModel(AboutBoxView view)
        {
            this.view = view;
            this.view.Model = this;
            OkCommand = new DelegateCommand<object>(parameter => Window.Close());
        }

        public object View
        {
            get { return view; }
        }

        /// <summary>The window showing the view; AboutBox sets it before showing the window.</summary>
        public Window Window { get; set; }

        public string Version
        {
            get { return string.Format("Version {0}", Utils.DisplayVersion); }
        }

        public ICommand OkCommand { get; private set; }
    }

    /// <summary>
    /// The model of the information dialog (InformationDialogView).
    /// </summary>
    public class InformationDialogPresentationModel
    {
    }
}
