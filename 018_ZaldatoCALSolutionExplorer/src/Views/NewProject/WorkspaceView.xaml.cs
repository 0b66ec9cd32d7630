/*
 * Second window variant of the new-project dialog, bound to the same presentation-model interface
 * through its DataContext. Its project-name box selects all its text on focus.
 */
namespace Zaldato.CAL.SolutionExplorer.Views.NewProject 
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;

    public partial class NewProjectWithRootDTMView : Window, INewProjectView
    {
        public NewProjectWithRootDTMView()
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
            e.Handled = true;
        }

        private void projectNameTextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            // Only the first click, made while the box lacks keyboard focus, is consumed to focus
            // it and keep the selection. Later clicks reach the text box and position the caret
            // normally.
            if (!textBox.IsKeyboardFocusWithin)
            {
                textBox.Focus();
                e.Handled = true;
            }
        }

        

            
    }
}
