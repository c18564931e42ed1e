/*
 * Gives a revision grid two hidden columns, an IData column and a MinorRevisionId column, and
 * ResetColumns clears the grid and rebuilds that same pair so each row can carry both values out
 * of sight.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX;
using ZalsaNia.Kernel.WX.Pdm;

using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Pdm
{
    [System.ComponentModel.ToolboxItem(false)]
    public class RevisionDataGridView : PdmDataGridView
    {
        public RevisionDataGridView() : base()
        {
            AddColumn("IPdmDataField", typeof(IData));
            AddColumn("MinorRevisionId", typeof(MinorRevisionId));

            // Indexes 0 and 1 point at the two columns just added only while no other column comes
            // before them.
            Columns[0].Visible = false;
            Columns[1].Visible = false;
        }

        public void ResetColumns()
        {
            this.Clear();
            ClearColumns();
            AddColumn("IPdmDataField", typeof(IData));
            AddColumn("MinorRevisionId", typeof(MinorRevisionId));

            Columns[0].Visible = false;
            Columns[1].Visible = false;
        }
    }
}
