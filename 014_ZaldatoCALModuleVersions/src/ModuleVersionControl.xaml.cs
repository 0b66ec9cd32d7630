using System.Windows.Controls;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.ModuleVersions
{
    /// <summary>
    /// The list of the loaded modules (name, version, state) with the Update and Copy to clipboard
    /// buttons; its model is the AllModuleVersionsViewModel.
    /// </summary>
    public partial class ModuleVersionControl : UserControl, IView
    {
        public ModuleVersionControl()
        {
            InitializeComponent();
        }

        public IModel Model
        {
            get { return DataContext as IModel; }
            set { DataContext = value; }
        }

        public void Dispose()
        {
            if (Model != null)
            {
                Model.Dispose();
            }
        }
    }
}
