using System.Windows.Controls;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows.Resources;
using System.Windows;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.About.Application;

namespace Zaldato.CAL.About.Presentation
{
    /// <summary>
    /// Interaction logic for AboutboxView.xaml
    /// </summary>
    public partial class AboutBoxView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AboutBoxView"/> class.
        /// </summary>
        public AboutBoxView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public AboutBoxPresentationModel Model
        {
            // Returns null when DataContext is unset or is not this model type, including a
            // context inherited from a parent element.
            get { return DataContext as AboutBoxPresentationModel; }
            // The model is held only as the DataContext, not in a separate field.
            set { DataContext = value; }
        }
    }
}
