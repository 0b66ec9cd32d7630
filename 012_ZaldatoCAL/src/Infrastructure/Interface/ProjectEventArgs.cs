/*
 * Defines two event argument types: one carrying an IProjectService reference that cannot be
 * replaced after construction, and one carrying the two paths used to open a solution.
 */
using System;

namespace Zaldato.CAL.Infrastructure.Interface
{
   public class ProjectEventArgs : EventArgs
   {
      IProjectService projectService;

      public ProjectEventArgs(IProjectService projectService)
      {
         this.projectService = projectService;
      }

      public IProjectService ProjectService
      {
         get
         {
            return this.projectService;
         }
      }
   }

   /// <summary>
   /// Arguments for an OpenSolution request.
   /// </summary>
   public class OpenSolutionArgs : EventArgs
   {
      public OpenSolutionArgs(string solutionPath, string sourceDeviceAssignment)
      {
         this.SolutionPath = solutionPath;
         this.SourceDeviceAssignment = sourceDeviceAssignment;
      }

      /// <summary>
      /// Sets both paths to empty strings, so readers of a default instance get empty text, not
      /// null.
      /// </summary>
      public OpenSolutionArgs()
      {
         this.SolutionPath = String.Empty;
         this.SourceDeviceAssignment = String.Empty;
      }

      /// <summary>
      /// Setters are public, so handlers can change either path after the instance is created.
      /// </summary>
      public String SolutionPath
      {
         get;
         set;
      }

      /// <summary>
      /// Path for importing device assignment data from ".hsa" or ".dbm" file.
      /// </summary>
      public String SourceDeviceAssignment
      {
         get;
         set;
      }
   }
}
