/*
 * Provides six process-wide CompositeCommand instances for solution actions, created once by
 * static initializers. Modules register their own commands with these composites, and executing a
 * composite runs each registered child; CanExecute is true only when every registered child can
 * execute. SolutionCommandProxy returns the same static instances through virtual properties, so a
 * consumer can be given the proxy and a subclass can substitute other instances.
 */
using Microsoft.Practices.Composite.Presentation.Commands;

namespace Zaldato.CAL.Infrastructure
{
    public static class SolutionCommands
    {
        public static CompositeCommand CloseSolutionCommand = new CompositeCommand();
        public static CompositeCommand NewSolutionCommand = new CompositeCommand();
        public static CompositeCommand OpenSolutionCommand = new CompositeCommand();
        public static CompositeCommand ImportProjectCommand = new CompositeCommand();
        public static CompositeCommand SaveSolutionCommand = new CompositeCommand();
        public static CompositeCommand SaveTemplateCommand = new CompositeCommand();
    }

    public class SolutionCommandProxy
    {
        /// <summary>
        /// Each getter reads the static field on every call, so it reflects the field's current
        /// value.
        /// </summary>
        public virtual CompositeCommand CloseSolutionCommand
        {
            get { return SolutionCommands.CloseSolutionCommand; }
        }
        public virtual CompositeCommand NewSolutionCommand
        {
            get { return SolutionCommands.NewSolutionCommand; }
        }
        public virtual CompositeCommand OpenSolutionCommand
        {
            get { return SolutionCommands.OpenSolutionCommand; }
        }
        public virtual CompositeCommand ImportProjectCommand
        {
            get { return SolutionCommands.ImportProjectCommand; }
        }
        public virtual CompositeCommand SaveSolutionCommand
        {
            get { return SolutionCommands.SaveSolutionCommand; }
        }
        public virtual CompositeCommand SaveTemplateCommand
        {
            get { return SolutionCommands.SaveTemplateCommand; }
        }
    }
}
