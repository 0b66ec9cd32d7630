/*
 * New-project view contract, holding a link to its presentation model.
 */
using System.Windows;
namespace Zaldato.CAL.SolutionExplorer.Views.NewProject
{ 
  public interface INewProjectView
  {
    INewProjectPresentationModel Model { get; set; }
  }
}
