namespace Zaldato.CAL.SolutionExplorer.Views.ImportProject
{
    using System.Windows;

    /// <summary>
    /// Dialog that names the solution and project a SYCON.net project is imported into; its
    /// DataContext is the ImportProjectViewModel.
    /// </summary>
    public partial class ImportProjectView : Window
    {
        public ImportProjectView()
        {
            this.InitializeComponent();
        }
    }
}
