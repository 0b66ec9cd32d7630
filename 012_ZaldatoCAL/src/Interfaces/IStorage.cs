using System;
using System.IO;

namespace Zaldato.Interfaces
{
   /// <summary>
   /// A solution on disk: a folder holding its projects.
   /// </summary>
   public interface ISolutionStorage
   {
      bool IsOpen { get; }
      string Name { get; }
      IProjectStorage[] Projects { get; }
      void Create(IProgressMonitor monitor, Uri solutionName);
      void Open(IProgressMonitor monitor);
      void Close(IProgressMonitor monitor);
      IProjectStorage GetProject(string name);
   }

   /// <summary>
   /// A project of a solution: its files and folders.
   /// </summary>
   public interface IProjectStorage
   {
      bool IsExists { get; }
      bool IsOpen { get; }
      string Name { get; }
      IFileStorage[] Files { get; }
      IFolderSorage[] Folders { get; }
      void Create(IProgressMonitor monitor);
      void Open(IProgressMonitor monitor);
      void Close(IProgressMonitor monitor);
      void Delete(IProgressMonitor monitor);
      IFileStorage GetFile(string name);
   }

   /// <summary>
   /// One file of a project.
   /// </summary>
   public interface IFileStorage
   {
      bool IsExists { get; }
      string Name { get; }
      Stream GetStream(FileMode mode);
      void Create(Stream source, IProgressMonitor monitor);
      void Delete(IProgressMonitor monitor);
   }

   /// <summary>
   /// One folder of a project.
   /// </summary>
   public interface IFolderSorage
   {
      string Name { get; }
      IFileStorage[] Files { get; }
      void Delete(IProgressMonitor monitor);
   }
}
