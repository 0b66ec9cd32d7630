// Stand-in for AvalonDock 1.x ManagedContent, DockableContent, DocumentContent and DockableStyle: the
// contents a pane shows, here tab items (a ContentControl with a header), titled by Title.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace AvalonDock
{
    public abstract class ManagedContent : TabItem
    {
        private string title;

        /// <summary>The text of the content's tab.</summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                Header = CreateHeader(value);
            }
        }

        protected virtual object CreateHeader(string title)
        {
            return title;
        }
    }

    [Flags]
    public enum DockableStyle
    {
        None = 0,
        Floating = 1
    }

    /// <summary>A content of a DockablePane (a tool window).</summary>
    public class DockableContent : ManagedContent
    {
        public DockableStyle DockableStyle { get; set; }
    }

    /// <summary>
    /// A content of a DocumentPane: a document that the user closes with the button on its tab, or
    /// that Close() closes.
    /// </summary>
    public class DocumentContent : ManagedContent
    {
        /// <summary>Raised first when the document is asked to close; setting Cancel keeps it open.</summary>
        public event EventHandler<CancelEventArgs> Closing;

        /// <summary>Raised after the document has left its pane.</summary>
        public event EventHandler Closed;

        protected override object CreateHeader(string title)
        {
            var closeButton = new Button { Content = "x", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };
            closeButton.Click += (sender, e) => Close();
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(new TextBlock { Text = title });
            header.Children.Add(closeButton);
            return header;
        }

        /// <summary>
        /// Raises Closing, then the manager's DocumentClosing; unless one cancels, removes the
        /// document from its pane and raises Closed and the manager's DocumentClosed.
        /// </summary>
        /// <returns>false when the close was cancelled.</returns>
        public bool Close()
        {
            var e = new CancelEventArgs();
            if (Closing != null)
                Closing(this, e);
            DockingManager manager = DockingManager.Of(this);
            if (!e.Cancel && manager != null)
                manager.OnDocumentClosing(this, e);
            if (e.Cancel)
                return false;

            var pane = ItemsControl.ItemsControlFromItemContainer(this) ?? Parent as ItemsControl;
            if (pane != null)
                pane.Items.Remove(this);
            if (manager != null && manager.ActiveContent == this)
                manager.ActiveContent = null;

            if (Closed != null)
                Closed(this, EventArgs.Empty);
            if (manager != null)
                manager.OnDocumentClosed(this);
            return true;
        }
    }
}
