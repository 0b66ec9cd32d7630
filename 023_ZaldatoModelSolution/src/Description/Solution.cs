/*
 * Root object of the serialized solution file: a list of project entries, each written as a child
 * element.
 */
using System;
using System.Collections.Generic;

namespace Zaldato.Model.Solution.Description
{
  [Serializable]
  public class Solution
  {
    /// <summary>
    /// The list starts empty, so a freshly built Solution can take Add calls at once, as GetProject
    /// does.
    /// </summary>
    private System.Collections.Generic.List<Project> projectField = new System.Collections.Generic.List<Project>();

    public System.Collections.Generic.List<Project> Projects
    {
      get
      {
        return this.projectField;
      }
      set
      {
        this.projectField = value;
      }
    }
  }
}
