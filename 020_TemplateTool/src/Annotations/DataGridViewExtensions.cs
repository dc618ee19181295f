using System.Windows.Forms;

namespace TemplateTool.Annotations {
  /// <summary>
  /// Some extensions for DataGridView cells.
  /// </summary>
  public static class DataGridViewExtensions {
    /// <summary>
    /// Sets a DataGridViewCheckBoxCell to be exclusively checked with respect its column cells in a DataGridView.
    /// </summary>
    /// <param name="cell">Cell to be exclusively checked</param>
    public static void SetExclusiveChecked(this DataGridViewCheckBoxCell cell) {
      // Runs before the click is committed, so the cell still holds its old value; a null value
      // would throw on the cast.
      bool newValue = !(bool)cell.Value;
      bool someChecked = false;
      foreach (DataGridViewRow row in cell.DataGridView.Rows) {
        if (row != cell.OwningRow &&
            !row.IsNewRow &&
           (bool)row.Cells[cell.OwningColumn.Name].Value) {
          someChecked = true;
          if (newValue) {
            row.Cells[cell.OwningColumn.Name].Value = false;
          }
        }
      }

      // Unchecking the only checked cell is undone, so the column always keeps exactly one checked
      // row.
      if (!someChecked && !newValue) {
        cell.Value = true;
      }
    }

    /// <summary>
    /// Tells whether there's any item of the checkbox column exclusively checked.
    /// </summary>
    /// <param name="cell">Cell checkbox with a column with many checkbox items.</param>
    /// <returns>false if no item has been checked.</returns>
    public static bool IsExclusiveSet(this DataGridViewCheckBoxCell cell) {
      foreach (DataGridViewRow row in cell.DataGridView.Rows) {
        // The new row is skipped because its cell value is not a bool.
        if (!row.IsNewRow &&
           (bool)row.Cells[cell.OwningColumn.Name].Value) {
          return true;
        }
      }

      return false;
    }
  }
}
