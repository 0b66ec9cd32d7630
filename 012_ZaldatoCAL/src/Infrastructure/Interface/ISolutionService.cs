using System;
using Zaldato.Interfaces;

namespace Zaldato.CAL.Infrastructure.Interface
{
   /// <summary>
   /// The open solution and its projects.
   /// </summary>
   public interface ISolutionService
   {
      bool IsDirty { get; }
      bool IsOpen { get; }
      bool IsOnline { get; }
      bool Saving { get; set; }
      string Name { get; }
      IProjectService[] ProjectCollection { get; }
      string RestoredFromDevice { get; set; }

      event EventHandler NameChanged;
      event EventHandler SolutionOpened;
      event EventHandler<ProjectEventArgs> ProjectAdded;
      event EventHandler SolutionCloseded;
      event EventHandler OnlineStateChanged;

      void AddProject(IProjectService projectService);
      void Create(IProgressMonitor monitor, ISolutionStorage solutionStorage);
      void Open(IProgressMonitor monitor);
      void Save(IProgressMonitor monitor);
      void Close(IProgressMonitor monitor);
      bool Exists(Uri path);
      string GetMetadata(string kindOfMetadata);
      void SetOnlineState(bool isOnline);
   }

   /// <summary>
   /// Exports the configuration data of the solution's device.
   /// </summary>
   public interface IConfigExport
   {
      byte[] ExportConfigurationData(string type);
      bool ExportConfigurationData(string type, string filePath);
   }

   /// <summary>
   /// A named item.
   /// </summary>
   public interface IInfo
   {
      string Name { get; }
   }

   /// <summary>
   /// Gives the process data information of the solution's device.
   /// </summary>
   public interface IPdiInfo
   {
      string GetPdiInfo();
   }
}
