namespace ZalsaNia.Kernel.WX.Controls {
  using System;
  using System.Windows.Forms;

  /// <summary>
  /// Collection of controls contained by a TableLayoutPanel object.
  /// </summary>
  public class TableLayoutControlCollection : System.Windows.Forms.TableLayoutControlCollection {

    public TableLayoutControlCollection(TableLayoutPanel inOwner) : base(inOwner) {
    }

    /// <summary>
    /// Disposes and clears collection.
    /// </summary>
    public void DisposeAndClear() {
      // Children are disposed from the end so each index stays valid if disposing removes the
      // control from this collection.
      for (Int32 i = this.Count - 1; i >= 0; --i) {
        this[i].Dispose();
      }
      this.Clear();
    }
  }
}
