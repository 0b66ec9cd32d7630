/*
 * Contract for the new-project dialog model. ShowDialog returns a nullable result, and the
 * properties carry project, solution, location, template and Tag.
 */
using Zaldato.CAL.Infrastructure;
using System;
using System.Windows;
namespace Zaldato.CAL.SolutionExplorer.Views.NewProject
{ 
  public interface INewProjectPresentationModel
  {
    string FullSolutionName { get; }
    string ProjectName { get; set; }
    System.Nullable<bool> ShowDialog();
    IProjectTemplate ProjectType { get; }    
    string SolutionLocation { get; set; }    
    string SolutionName { get; set; }
    object Tag { get; set; }
  }
}
