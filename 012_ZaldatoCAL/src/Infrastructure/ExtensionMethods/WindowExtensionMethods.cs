/*
 * Changes a WPF window's title bar through user32. Each method gets the native handle from
 * WindowInteropHelper and changes the window's style bits with a GetWindowLong/SetWindowLong
 * read-modify-write. Removing the icon also clears the icons with WM_SETICON and has Windows
 * redraw the frame with SetWindowPos.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Zaldato.CAL.Infrastructure
{
   /// <summary>
   /// Title-bar changes for dialog windows. Both need the window handle, so call them from
   /// SourceInitialized on.
   /// </summary>
   public static class WindowExtensionMethods
   {
      /// <summary>
      /// Indexes for GetWindowLong/SetWindowLong: -16 selects the window style, -20 the extended
      /// style.
      /// </summary>
      private const int GWL_STYLE = -16;
      private const int GWL_EXSTYLE = -20;
      private const int WS_MAXIMIZEBOX = 0x10000;
      private const int WS_MINIMIZEBOX = 0x20000;
      private const int WS_EX_DLGMODALFRAME = 0x0001;
      private const int SWP_NOSIZE = 0x0001;
      private const int SWP_NOMOVE = 0x0002;
      private const int SWP_NOZORDER = 0x0004;
      private const int SWP_FRAMECHANGED = 0x0020;
      private const int WM_SETICON = 0x0080;

      [DllImport("user32.dll")]
      private static extern int GetWindowLong(IntPtr hwnd, int index);

      [DllImport("user32.dll")]
      private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

      [DllImport("user32.dll")]
      private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

      [DllImport("user32.dll")]
      private static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

      /// <summary>
      /// Removes the minimize and maximize buttons from the window's title bar.
      /// </summary>
      public static void HideMinimizeAndMaximizeButtons(this Window window)
      {
         IntPtr hwnd = new WindowInteropHelper(window).Handle;
         // Clears only the two button bits and keeps every other bit of the style it reads back.
         SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
      }

      /// <summary>
      /// Removes the icon from the window's title bar.
      /// </summary>
      public static void RemoveWindowIcon(this Window window)
      {
         IntPtr hwnd = new WindowInteropHelper(window).Handle;
         // Adds the dialog modal frame ex-style, which lets the caption go without an icon. The
         // WM_SETICON calls below clear the small (wParam 0) and big (wParam 1) icons.
         SetWindowLong(hwnd, GWL_EXSTYLE, GetWindowLong(hwnd, GWL_EXSTYLE) | WS_EX_DLGMODALFRAME);
         SendMessage(hwnd, WM_SETICON, new IntPtr(0), IntPtr.Zero);
         SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
         // Frame style changes show only after SWP_FRAMECHANGED; the no-move, no-size and
         // no-zorder flags make the zero position, size and insert-after handle ignored.
         SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
      }
   }
}
