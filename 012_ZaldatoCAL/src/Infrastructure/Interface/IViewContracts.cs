using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.Practices.Composite.Logging;

namespace Zaldato.CAL.Infrastructure.Interface
{
   /// <summary>
   /// A view shown in a region, with its presentation model.
   /// </summary>
   public interface IView : IDisposable
   {
      IModel Model { get; set; }
   }

   /// <summary>
   /// A presentation model with its view.
   /// </summary>
   public interface IModel : IDisposable
   {
      IView View { get; }
   }

   /// <summary>
   /// Something that can refuse to close while it holds an error.
   /// </summary>
   public interface IWithError
   {
      bool HasError { get; }
      string Message { get; }
   }

   /// <summary>
   /// Gives the title of the pane a view is shown in.
   /// </summary>
   public interface IHeaderInfoProvider
   {
      string HeaderInfo { get; }
   }

   /// <summary>
   /// A logger that keeps its entries for the output view.
   /// </summary>
   public interface ILoggerFacadeData : ILoggerFacade
   {
      LoggerData[] Items { get; }
      event EventHandler ItemsChanged;
      void Clear();
   }

   /// <summary>
   /// A dialog the shell opens.
   /// </summary>
   public interface IDialog
   {
      void Show();
   }

   /// <summary>
   /// The about box.
   /// </summary>
   public interface IAboutBox : IDialog
   {
   }

   /// <summary>
   /// The OPC test client.
   /// </summary>
   public interface INetTestOpcClient : IDialog
   {
   }

   /// <summary>
   /// A view that saves its fieldbus configuration into the project.
   /// </summary>
   public interface INetDeviceStorage
   {
      void Save();
   }

   /// <summary>
   /// An item of the solution explorer tree.
   /// </summary>
   public interface ISETreeItem
   {
      ObservableCollection<ISETreeItem> Items { get; }
      string Name { get; set; }
      ICommand OpenView { get; }
      object OpenViewParam { get; }
   }

   /// <summary>
   /// The modal download progress dialog.
   /// </summary>
   public interface IDownloadProgressMonitor : IDisposable
   {
      bool StartProgressMonitor(string title, ILoggerFacade logger = null);
      bool EndProgressMonitor();
      void ProgressChanged(object sender, DownloadEventArgs e);
   }
}
