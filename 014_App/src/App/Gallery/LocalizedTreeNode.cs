/*
 * Tree node with a localization helper and a depth-first search by repository id.
 */
using System.Windows.Forms;
using App.Logging;

namespace App.Gallery
{
  internal partial class LocalizedTreeNode : System.Windows.Forms.TreeNode
  {
    protected string caption;
    
    public string Localize(string iId)
    {
      return Localizer2.Localizer.Translate(iId);
    }

    /// <summary>
    /// Pre-order search that returns this node or the first matching descendant, or null. Child
    /// nodes must be LocalizedTreeNode, or the foreach cast throws.
    /// </summary>
    public LocalizedTreeNode FindNode(string iId) {
      if (repository.Id == iId) {
        return this;
      }
      foreach (LocalizedTreeNode current in this.Nodes) {
        LocalizedTreeNode found = current.FindNode(iId);
        if (found != null) {
          return found;
        }
      }
      return null;
    }

    public delegate void ProgressHandler(string iName, int iPos, int iMax);
  }
}
