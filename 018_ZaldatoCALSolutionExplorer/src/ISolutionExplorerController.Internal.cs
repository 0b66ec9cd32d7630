/*
 * Declares the single Run entry point of the solution explorer controller.
 */
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.SolutionExplorer.SolutionExplorer;
using Unity;
using System.Windows;
namespace Zaldato.CAL.SolutionExplorer
{  
  internal interface ISolutionExplorerController
  {
    void Run();
  }
}
