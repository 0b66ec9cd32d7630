using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Zaldato.CAL.Infrastructure
{
   /// <summary>
   /// Provides support for using F1-Help by associating topic ids with UI elements.
   /// The main process is started, when <see cref="Executed"/> sais: F1 is pressed.
   /// This method calls <see cref="ShowHelp"/> - considering 
   /// the value of the property <see cref="HelpProvider.HelpIDProperty"/> of the invoking 
   /// UI element - to open the chm with the correct anchor.
   /// </summary>
   public static class HelpProvider
   {
      #region Attached Properties

      // Using a DependencyProperty as the backing store for HelpID.
      // This enables animation, styling, binding, etc.
      public static readonly DependencyProperty HelpIDProperty = DependencyProperty.RegisterAttached("HelpID", typeof(string), typeof(HelpProvider));

      #endregion


      #region Constructors

      /// <summary>
      /// Binding the Help command at class level on FrameworkElement makes F1 reach every element
      /// without per-element bindings.
      /// </summary>
      static HelpProvider()
      {
         CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement), new CommandBinding(ApplicationCommands.Help, new ExecutedRoutedEventHandler(Executed), new CanExecuteRoutedEventHandler(CanExecute)));
      }

      /// <summary>
      /// Leaves CanExecute false when no HelpID is set, so F1 on such an element is not handled
      /// here and keeps routing to its ancestors.
      /// </summary>
      private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         FrameworkElement element = sender as FrameworkElement;
         if (GetHelpID(element) != null)
         {
            e.CanExecute = true;
         }
      }
      #endregion

      public static string GetHelpID(DependencyObject obj)
      {
         return obj.GetValue(HelpIDProperty) as string;
      }

      public static void SetHelpID(DependencyObject obj, string value)
      {
         obj.SetValue(HelpIDProperty, value);
      }

      private static void Executed(object sender, ExecutedRoutedEventArgs e)
      {
         // Only elements that pass CanExecute get here, so the id is set; marking the event
         // handled stops outer elements from opening help too.
         string helpId = GetHelpID(sender as FrameworkElement);
         ShowHelp(helpId);
         e.Handled = true;
      }

      public static void ShowHelp(string id)
      {
         // The value "skip" lets an element take F1 without opening any help.
         if (id == "skip")
         {
            return;
         }

         string chmFileName = "frame2_psf_1033.chm";
         
         string relativePath = string.Format(@"Help\{0}", chmFileName);
         Assembly assembly = Assembly.GetExecutingAssembly();
         // The help file is looked up next to this assembly, not the working directory; when it is
         // missing F1 silently does nothing.
         string fullName = Path.Combine(Path.GetDirectoryName(assembly.Location), relativePath);

         if (System.IO.File.Exists(fullName))
         {
            System.Windows.Forms.Help.ShowHelp(null, fullName, System.Windows.Forms.HelpNavigator.TopicId, id);
         }
      }
   }
}
