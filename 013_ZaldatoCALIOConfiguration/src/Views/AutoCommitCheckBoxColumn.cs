/*
 * Makes a data grid check box column commit its cell edit as soon as the box is checked or
 * unchecked, by hooking both events on each editing check box the base column generates.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;

namespace Zaldato.CAL.IOConfiguration.Views
{
    public class AutoCommitCheckBoxColumn : DataGridCheckBoxColumn
    {
        #region Methods

        private void checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CommitCellEdit(sender as FrameworkElement);
        }

        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            CommitCellEdit(sender as FrameworkElement);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            var checkbox = base.GenerateEditingElement(cell, dataItem) as CheckBox;

            // Both directions commit, so a single click toggles and stores the value.
            checkbox.Checked += checkBox_Checked;
            checkbox.Unchecked += checkBox_Unchecked;

            return checkbox;
        }

        #endregion
    }
}
