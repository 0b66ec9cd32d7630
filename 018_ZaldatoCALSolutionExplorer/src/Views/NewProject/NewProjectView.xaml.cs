/*
 * Window for the new-project dialog, whose DataContext holds the presentation model, with two
 * handlers that make clicking into the project-name box select all its text.
 */
namespace Zaldato.CAL.SolutionExplorer.Views.NewProject 
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;

    public partial class NewProjectView : Window, INewProjectView
    {
        public NewProjectView()
        {
            this.InitializeComponent();
        }

        public INewProjectPresentationModel Model
        {
            get
            {
                // The direct cast throws if the DataContext holds some other non-null type.
                return (INewProjectPresentationModel)this.DataContext;
            }

            set
            {
                this.DataContext = value;
            }
       }

        private void projectNameTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            textBox.SelectAll();
            // Marking the event handled stops it from bubbling further up the element tree.
            e.Handled = true;
        }

        private void projectNameTextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            textBox.Focus();
            // Marking every press handled stops the text box's own click handling, which would
            // otherwise place the caret and drop the selection made on focus.
            e.Handled = true;
        }
            
    }
}
