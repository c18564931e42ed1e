/*
 * Holds a grid row's data in a six-by-one object array, with each property reading or writing one
 * fixed slot: 0 revision, 1 row object, 2 name, 3 visibility, 4 family, 5 dimensional data.
 * ToString builds a short label from these slots.
 */
using System;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
  public class HierarchicalDataGridViewData
  {
    public HierarchicalDataGridViewData() { this.datas = new Object[6, 1]; }

    #region Internal
    internal Object[,] Datas { get { return this.datas; } }

    internal Object Data { get { return this.datas[1, 0]; } set { this.datas[1, 0] = value; } }

    /// <summary>
    /// Slot 1 is shared with FamilyRow, and each typed view returns null when the slot holds the
    /// other type.
    /// </summary>
    internal HierarchicalDataGridView.CategoryDataGridViewRow CategoryRow { get { return this.datas[1, 0] as HierarchicalDataGridView.CategoryDataGridViewRow; } }

    internal FamilyDataGridViewRow FamilyRow { get { return this.datas[1, 0] as FamilyDataGridViewRow; } }

    internal ZalsaNia.Kernel.TX.Properties.Property Name { get { return (ZalsaNia.Kernel.TX.Properties.Property)this.datas[2, 0]; } set { this.datas[2, 0] = value; } }

    /// <summary>
    /// Visible must be assigned before it is read, because unboxing the initially null slot throws.
    /// </summary>
    internal Boolean Visible { get { return (Boolean)this.datas[3, 0]; } set { this.datas[3, 0] = value; } }

    internal ZalsaNia.Kernel.TX.Properties.Property Family { get { return (ZalsaNia.Kernel.TX.Properties.Property)this.datas[4, 0]; } set { this.datas[4, 0] = value; } }

    internal object DimensionalData { get { return this.datas[5, 0]; } set { this.datas[5, 0] = value; } }

    internal virtual Object GetCellValue(Int32 inIndex) { return null; }
    #endregion Internal

    public Object Revision { get { return this.datas[0, 0]; } set { this.datas[0, 0] = value; } }
    #region Overridden
    public override String ToString()
    {
      // Other rows get a label such as "N,Fam=F,NotVis" for name N, family F and Visible false.
      if (this.CategoryRow != null) return "Category Row";
      String aString = String.Empty;
      if (this.Name != null) aString += this.Name;
      if (this.Family != null) { aString += ",Fam="; aString += this.Family; }
      if (!this.Visible) aString += ",NotVis";
      return aString;
    }
    #endregion Overridden

    #region Fields
    private Object[,] datas;
    #endregion Fields
  }
}
