// Stands in for the Extended WPF Toolkit's Wizard: shows one WizardPage at a time with Back, Next, Finish
// and Cancel buttons (template in Themes/Generic.xaml). Next and Finish raise their routed events; Back
// and Next move between the pages; Cancel closes the window that holds the wizard.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    public static class WizardCommands
    {
        public static readonly RoutedUICommand Back = new RoutedUICommand("Back", "Back", typeof(WizardCommands));
        public static readonly RoutedUICommand Next = new RoutedUICommand("Next", "Next", typeof(WizardCommands));
        public static readonly RoutedUICommand Finish = new RoutedUICommand("Finish", "Finish", typeof(WizardCommands));
        public static readonly RoutedUICommand Cancel = new RoutedUICommand("Cancel", "Cancel", typeof(WizardCommands));
    }

    public class Wizard : ItemsControl
    {
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof(WizardPage), typeof(Wizard), new PropertyMetadata(null, OnCurrentPageChanged));

        public static readonly RoutedEvent NextEvent =
            EventManager.RegisterRoutedEvent("Next", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

        public static readonly RoutedEvent FinishEvent =
            EventManager.RegisterRoutedEvent("Finish", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

        static Wizard()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Wizard), new FrameworkPropertyMetadata(typeof(Wizard)));
        }

        public Wizard()
        {
            CommandBindings.Add(new CommandBinding(WizardCommands.Back, (s, e) => CurrentPage = PageAt(CurrentIndex - 1), (s, e) => e.CanExecute = CurrentIndex > 0));
            CommandBindings.Add(new CommandBinding(WizardCommands.Next, (s, e) =>
            {
                RaiseEvent(new RoutedEventArgs(NextEvent, this));
                CurrentPage = PageAt(CurrentIndex + 1);
            }, (s, e) => e.CanExecute = CurrentPage != null && CurrentPage.CanSelectNextPage && CurrentIndex < Items.Count - 1));
            CommandBindings.Add(new CommandBinding(WizardCommands.Finish, (s, e) => RaiseEvent(new RoutedEventArgs(FinishEvent, this)),
                (s, e) => e.CanExecute = CurrentPage != null && CurrentPage.CanFinish && CurrentIndex == Items.Count - 1));
            CommandBindings.Add(new CommandBinding(WizardCommands.Cancel, (s, e) =>
            {
                Window window = Window.GetWindow(this);
                if (window != null)
                {
                    window.Close();
                }
            }));
            Loaded += (s, e) =>
            {
                if (CurrentPage == null)
                {
                    CurrentPage = PageAt(0);
                }
            };
        }

        public WizardPage CurrentPage
        {
            get { return (WizardPage)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        public event RoutedEventHandler Next
        {
            add { AddHandler(NextEvent, value); }
            remove { RemoveHandler(NextEvent, value); }
        }

        public event RoutedEventHandler Finish
        {
            add { AddHandler(FinishEvent, value); }
            remove { RemoveHandler(FinishEvent, value); }
        }

        private int CurrentIndex
        {
            get { return CurrentPage == null ? -1 : Items.IndexOf(CurrentPage); }
        }

        private WizardPage PageAt(int index)
        {
            return index >= 0 && index < Items.Count ? Items[index] as WizardPage : CurrentPage;
        }

        private static void OnCurrentPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only the current page is shown; the others stay in the tree, collapsed.
            Wizard wizard = (Wizard)d;
            foreach (object item in wizard.Items)
            {
                UIElement page = item as UIElement;
                if (page != null)
                {
                    page.Visibility = item == e.NewValue ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
