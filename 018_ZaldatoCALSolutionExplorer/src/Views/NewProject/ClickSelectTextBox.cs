namespace Zaldato.CAL.SolutionExplorer.Views.NewProject
{
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// A text box that selects its whole text when it gets the keyboard focus, by keyboard or by
    /// mouse, so typing replaces the proposed name.
    /// </summary>
    public class ClickSelectTextBox : TextBox
    {
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            this.SelectAll();
        }

        /// <summary>
        /// The first click only focuses the box; handling it keeps the caret from clearing the
        /// selection made on focus. Later clicks place the caret as usual.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!this.IsKeyboardFocusWithin)
            {
                this.Focus();
                e.Handled = true;
            }

            base.OnPreviewMouseLeftButtonDown(e);
        }
    }
}
