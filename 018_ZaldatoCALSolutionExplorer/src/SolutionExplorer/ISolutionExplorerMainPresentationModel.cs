/*
 * Main solution explorer model contract: a Context, an OpenView command, and a link to its view.
 */
using Zaldato.CAL.Infrastructure;
using System.Windows.Input;
using System.Windows;
namespace Zaldato.CAL.SolutionExplorer.SolutionExplorer
{ 
  public interface ISolutionExplorerMainPresentationModel
  {    
    Context Context { get; set; }    
    ICommand OpenView { get; }
    ISolutionExplorerMainView View { get; set; }
  }
}
