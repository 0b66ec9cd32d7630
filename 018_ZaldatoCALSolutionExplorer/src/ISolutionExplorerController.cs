/*
 * Declares the single Run entry point that starts a solution explorer controller.
 */
using Zaldato.CAL.Infrastructure;
namespace Zaldato.CAL.SolutionExplorer
{
    public interface ISolutionExplorerController
    {
        void Run();
    }
}
