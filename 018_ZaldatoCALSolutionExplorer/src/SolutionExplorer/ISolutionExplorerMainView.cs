/*
 * View contract that links back to its main presentation model.
 */
namespace Zaldato.CAL.SolutionExplorer.SolutionExplorer
{ 
  public interface ISolutionExplorerMainView
  {
    ISolutionExplorerMainPresentationModel Model { get; set; }
  }
}
