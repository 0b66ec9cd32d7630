// Stand-in for AvalonDock 1.x DockingManager: a ContentControl holding the panes (DockablePane,
// DocumentPane) in its content. It tracks the active content (the selected content of the pane last
// selected or focused), lists the documents, raises DocumentClosing/DocumentClosed for them, and
// saves/restores its layout as a plain XML of the panes: <DockingManager><Pane Name=".." SelectedIndex=".."/></DockingManager>.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xml.Linq;

namespace AvalonDock
{
    public class DockingManager : ContentControl, INotifyPropertyChanged
    {
        private ManagedContent activeContent;

        public DockingManager()
        {
            AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(OnPaneSelectionChanged));
            AddHandler(UIElement.GotFocusEvent, new RoutedEventHandler(OnContentGotFocus));
            Loaded += (sender, e) =>
            {
                if (ColorFactory.BaseColor.HasValue)
                    Background = new SolidColorBrush(ColorFactory.BaseColor.Value);
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised (sender: the document) when a document is asked to close; Cancel keeps it open.</summary>
        public event EventHandler<CancelEventArgs> DocumentClosing;

        /// <summary>Raised (sender: the document) after a document has closed.</summary>
        public event EventHandler DocumentClosed;

        /// <summary>The content the user works in; null when none. Raises PropertyChanged("ActiveContent").</summary>
        public ManagedContent ActiveContent
        {
            get { return activeContent; }
            set
            {
                if (activeContent == value)
                    return;
                activeContent = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ActiveContent"));
            }
        }

        /// <summary>The documents of all document panes, as a new array.</summary>
        public DocumentContent[] Documents
        {
            get { return Panes().OfType<DocumentPane>().SelectMany(pane => pane.Items.OfType<DocumentContent>()).ToArray(); }
        }

        /// <summary>Writes the panes (name and selected index) as XML.</summary>
        public void SaveLayout(TextWriter writer)
        {
            var layout = new XElement("DockingManager",
                Panes().Where(pane => !string.IsNullOrEmpty(pane.Name))
                       .Select(pane => new XElement("Pane", new XAttribute("Name", pane.Name), new XAttribute("SelectedIndex", pane.SelectedIndex))));
            writer.Write(layout.ToString());
        }

        /// <summary>Selects again, in each pane named in the XML, the item at the saved index, if the pane has it.</summary>
        public void RestoreLayout(TextReader reader)
        {
            XElement layout = XElement.Load(reader);
            foreach (Selector pane in Panes())
            {
                XElement saved = layout.Elements("Pane").FirstOrDefault(p => (string)p.Attribute("Name") == pane.Name);
                int index;
                if (saved != null && int.TryParse((string)saved.Attribute("SelectedIndex"), out index) && index >= 0 && index < pane.Items.Count)
                    pane.SelectedIndex = index;
            }
        }

        internal static DockingManager Of(DependencyObject element)
        {
            for (DependencyObject current = element; current != null; current = ParentOf(current))
            {
                var manager = current as DockingManager;
                if (manager != null)
                    return manager;
            }
            return null;
        }

        private static DependencyObject ParentOf(DependencyObject element)
        {
            return (element is Visual ? VisualTreeHelper.GetParent(element) : null) ?? LogicalTreeHelper.GetParent(element);
        }

        internal void OnDocumentClosing(DocumentContent document, CancelEventArgs e)
        {
            if (DocumentClosing != null)
                DocumentClosing(document, e);
        }

        internal void OnDocumentClosed(DocumentContent document)
        {
            if (DocumentClosed != null)
                DocumentClosed(document, EventArgs.Empty);
        }

        /// <summary>The panes in the content, outermost first; the contents of a pane are not searched.</summary>
        private IEnumerable<Selector> Panes()
        {
            var pending = new Queue<object>(new object[] { Content });
            while (pending.Count > 0)
            {
                object current = pending.Dequeue();
                if (current is DockablePane || current is DocumentPane)
                {
                    yield return (Selector)current;
                    continue;
                }
                var element = current as DependencyObject;
                if (element != null)
                    foreach (object child in LogicalTreeHelper.GetChildren(element))
                        pending.Enqueue(child);
            }
        }

        private void OnPaneSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource is DockablePane || e.OriginalSource is DocumentPane)
                ActiveContent = ((Selector)e.OriginalSource).SelectedItem as ManagedContent;
        }

        private void OnContentGotFocus(object sender, RoutedEventArgs e)
        {
            for (var current = e.OriginalSource as DependencyObject; current != null && current != this; current = ParentOf(current))
            {
                var content = current as ManagedContent;
                if (content != null)
                {
                    ActiveContent = content;
                    return;
                }
            }
        }
    }
}
