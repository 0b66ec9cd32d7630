/*
 * Code-behind for the I/O configuration view; it exposes its DataContext as the presentation model
 * and forwards Dispose and error state to it. The other handlers adjust keyboard navigation. A
 * loaded Expander passes its IsTabStop to its header ToggleButton and hooks its GroupItem so that
 * focusing the group expands it. A focused grid row becomes selected, and a selected row moves
 * focus to its first enabled TextBox unless one of them already has it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zaldato.CAL.Infrastructure.Interface;
using DataGridRow = Microsoft.Windows.Controls.DataGridRow;

namespace Zaldato.CAL.IOConfiguration.Views
{
  /// <summary>
  /// Interaktionslogik für IOConfigurationView.xaml
  /// </summary>
  public partial class IOConfigurationView : System.Windows.Controls.UserControl, IIOConfigurationView
  {
    #region ctor

    public IOConfigurationView()
    {
      InitializeComponent();
    }

    #endregion

    #region IModelView Member

    public IModel Model
    {
      // Throws InvalidCastException if DataContext holds some other type.
      get { return (IIOConfigurationPresentationModel)this.DataContext; }
      set { this.DataContext = value; }
    }

    #endregion

    #region IDisposable Member

    public void Dispose()
    {
      this.Model.Dispose();
    }
    #endregion
    #region Private methods
    /// <summary>
    /// Set the IsTabStop of all Expander's own ToggleButtons to the vaule given in 'fIsTabStop'.
    /// This method has to be called for each Expander after the container has been loaded.
    /// </summary>
    /// <param name="oDependencyObject">Container of the Expander(s) that is (are) handled</param>
    /// <param name="fIsTabStop">Value assigned to the ToggleButton's 'IsTabStop'</param>
    private void SetExpanderToggleButtonIsTabStop(DependencyObject oDependencyObject, bool fIsTabStop)
    {
      DependencyObject oDepObjParent;
      // When the visited element sits directly in a GroupItem, focusing that group later expands
      // its Expander through groupItem_GotFocus.
      if ((oDepObjParent = VisualTreeHelper.GetParent(oDependencyObject)) is GroupItem)
      {
        ((GroupItem)oDepObjParent).GotFocus +=
          new RoutedEventHandler(groupItem_GotFocus);
      }

      // Loop through all child/visual elements.
      int childCount = VisualTreeHelper.GetChildrenCount(oDependencyObject);
      for (int i = 0; i < childCount; i++)
      {
        // Get child/visual element
        DependencyObject oDepObj = VisualTreeHelper.GetChild(oDependencyObject, i);
        if ((oDepObj is ContentPresenter))
        {
          // Returning ends only this level of the walk: the ContentPresenter and its later
          // siblings are skipped, while callers higher up continue with their next siblings.
          return;
        }
        else if ((oDepObj is Control) && (oDepObj.GetType().Name == "ToggleButton"))
        {
          Control oControl = (Control)oDepObj;

          // If found then set its 'IsTabStop' property.
          oControl.IsTabStop = fIsTabStop;
          return;
        }
        SetExpanderToggleButtonIsTabStop(oDepObj, fIsTabStop);
      }
    }
    private void GetAllTextBoxes(DependencyObject oDependencyObject, ref List<Control> listTextBoxes)
    {
      int childCount = VisualTreeHelper.GetChildrenCount(oDependencyObject);

      for (int i = 0; i < childCount; i++)
      {
        DependencyObject oDepObj = VisualTreeHelper.GetChild(oDependencyObject, i);
        if ((oDepObj is TextBox) && (((TextBox)oDepObj).IsEnabled))
        {
          listTextBoxes.Add((Control)oDepObj);
        }
        // The recursion also descends below each match, so enabled TextBoxes nested in a TextBox's
        // template are collected as well, in depth-first order.
        GetAllTextBoxes(oDepObj, ref listTextBoxes);
      }
    }
    #endregion
    #region IWithError	Members

    public bool HasError
    {
      get { return (this.Model as IWithError).HasError; }
    }

    public string Message
    {
      get { return (this.Model as IWithError).Message; }
    }
    #endregion

    #region Eventhandling

    // Hier ist aus irgendwelchen Gruenden Source nicht typisiert!!!
    private void ExpanderPanel_Loaded(object sender, RoutedEventArgs e)
    {
      if (sender is Expander)
      {
        Expander exp = (Expander)sender;
        // The Expander passes down its own IsTabStop, so IsTabStop set on the Expander decides
        // whether its header button takes tab stops.
        SetExpanderToggleButtonIsTabStop(exp, exp.IsTabStop);
      }
    }
    private void LogicalNameTextBox_Initialized(object sender, EventArgs e)
    {
      ((Control)sender).Focus();
    }
    private void dataGridRow_GotFocus(object sender, RoutedEventArgs e)
    {
      DataGridRow theDataGridRow = (DataGridRow)sender;
      // Selecting the row lets the row-selected handling move focus to the row's first TextBox.
      theDataGridRow.IsSelected = true;
    }
    private void dataGridRow_Selected(object sender, RoutedEventArgs e)
    {
      // For the selected DataGridRow set the focus of the first TextBox present.
      DataGridRow theDataGridRow = (DataGridRow)sender;
      List<Control> listTextBoxes = new List<Control>();
      GetAllTextBoxes(theDataGridRow, ref listTextBoxes);

      bool fFocusInUse = false;
      if (listTextBoxes.Count > 0)
      {
        foreach (Control oControl in listTextBoxes)
        {
          if (oControl.IsFocused)
          {
            fFocusInUse = true;
            break;
          }
        }
        // Focus moves only when no TextBox in the row already has it, so clicking a later TextBox
        // keeps the focus there.
        if (!fFocusInUse)
        {
          listTextBoxes[0].Focus();
        }
      }
    }
    void groupItem_GotFocus(object sender, RoutedEventArgs e)
    {
      if (sender is GroupItem)
      {
        // Only focus landing on the GroupItem itself counts; focus that bubbles up from an element
        // inside the group leaves the expansion state unchanged.
        if (e.OriginalSource is GroupItem)
        {
          // Expects the GroupItem's first visual child to be the Expander; any other element makes
          // this cast throw.
          Expander ex = (Expander)VisualTreeHelper.GetChild((GroupItem)sender, 0);
          if (!ex.IsExpanded)
          {
            ex.IsExpanded = true;
          }
        }
      }
    }

    #endregion

  }
}
