// Stands in for the WPF Toolkit's DataGrid (WPFToolkit.dll: code namespace Microsoft.Windows.Controls,
// XAML namespace http://schemas.microsoft.com/wpf/2008/toolkit). Since .NET 4 the DataGrid is part of the
// framework (System.Windows.Controls); these names hand on to it. Only what the code and XAML use is here:
// DataGrid, DataGridRow and DataGridTemplateColumn.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/wpf/2008/toolkit", "Microsoft.Windows.Controls")]

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// The framework's DataGrid. Its rows are this namespace's DataGridRow, so row styles whose
    /// target type is the toolkit's row apply to them.
    /// </summary>
    public class DataGrid : System.Windows.Controls.DataGrid
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataGridRow();
        }
    }

    /// <summary>
    /// The framework's DataGridRow.
    /// </summary>
    public class DataGridRow : System.Windows.Controls.DataGridRow
    {
    }

    /// <summary>
    /// The framework's DataGridTemplateColumn.
    /// </summary>
    public class DataGridTemplateColumn : System.Windows.Controls.DataGridTemplateColumn
    {
    }
}
