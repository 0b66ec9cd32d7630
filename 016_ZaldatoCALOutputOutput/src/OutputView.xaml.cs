/*
 * Code-behind for a user control that keeps its model as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zaldato.CAL.Output.Output
{
    /// <summary>
    /// Interaction logic for OutputView.xaml
    /// </summary>
    public partial class OutputView : UserControl, IOutputView
    {
        public OutputView()
        {
            InitializeComponent();
        }

        

        /// <summary>
        /// XAML bindings resolve against this model, since it is the DataContext.
        /// </summary>
        public IOutputPresentationModel Model
        {
            get { return (IOutputPresentationModel)DataContext; }
            set { DataContext = value; }
        }

    }
}
