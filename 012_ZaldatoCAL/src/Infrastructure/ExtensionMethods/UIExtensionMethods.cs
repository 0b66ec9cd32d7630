/*
 * Forces pending layout and rendering of an element to run before returning, by synchronously
 * dispatching an empty delegate.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Zaldato.CAL.Infrastructure.ExtensionMethods
{
   public static class UIExtensionMethods
   {
      #region Methods

      /// <summary>
      /// Refreshes the specified UIElement
      /// </summary>
      /// <param name="element">The UIElement</param>
      public static void Refresh(this UIElement element)
      {
         // Invoke blocks until the dispatcher has run queued work of higher priority and earlier
         // work at Render priority; from another thread, it blocks that thread.
         element.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
      }

      #endregion

      private static System.Action EmptyDelegate = delegate() { };
   }
}
