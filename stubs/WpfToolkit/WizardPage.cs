// Stands in for the Extended WPF Toolkit's WizardPage: one page of a Wizard, with a title and the flags
// that let the Wizard move on from it or finish on it.
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public enum WizardPageType
    {
        Exterior,
        Interior,
        Blank
    }

    public class WizardPage : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(WizardPage), new PropertyMetadata(null));

        public static readonly DependencyProperty PageTypeProperty =
            DependencyProperty.Register("PageType", typeof(WizardPageType), typeof(WizardPage), new PropertyMetadata(WizardPageType.Exterior));

        public static readonly DependencyProperty CanSelectNextPageProperty =
            DependencyProperty.Register("CanSelectNextPage", typeof(bool), typeof(WizardPage), new PropertyMetadata(true, OnCanChanged));

        public static readonly DependencyProperty CanFinishProperty =
            DependencyProperty.Register("CanFinish", typeof(bool), typeof(WizardPage), new PropertyMetadata(true, OnCanChanged));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public WizardPageType PageType
        {
            get { return (WizardPageType)GetValue(PageTypeProperty); }
            set { SetValue(PageTypeProperty, value); }
        }

        public bool CanSelectNextPage
        {
            get { return (bool)GetValue(CanSelectNextPageProperty); }
            set { SetValue(CanSelectNextPageProperty, value); }
        }

        public bool CanFinish
        {
            get { return (bool)GetValue(CanFinishProperty); }
            set { SetValue(CanFinishProperty, value); }
        }

        private static void OnCanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The Wizard's buttons ask again whether they are enabled.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }
    }
}
