using System.Collections.Generic;
using Zaldato.Interfaces;

namespace Zaldato.CAL.Infrastructure
{
   /// <summary>
   /// A project of the solution, as the solution service and the explorer handle it.
   /// </summary>
   public interface IProjectService
   {
      bool IsDirty { get; }
      string Name { get; set; }
      void Open(IProgressMonitor monitor);
      void Close(IProgressMonitor monitor);
      void Save(IProgressMonitor monitor);
      void Import(object[] args, IProgressMonitor monitor);
      object GetProperty(string propName);
      bool SetProperty(string propName, object propValue);
   }

   /// <summary>
   /// Creates new projects of one kind.
   /// </summary>
   public interface IProjectTemplate
   {
      IProjectService CreateProjectEx(string name, string dataFmt);
   }

   /// <summary>
   /// One entry of the template collection.
   /// </summary>
   public interface IProjectTemplateItem
   {
      IProjectTemplate Template { get; }
   }

   /// <summary>
   /// The project kinds that can be created.
   /// </summary>
   public interface IProjectTemplateCollection
   {
      IEnumerable<IProjectTemplateItem> Items { get; }
   }
}
