/*
 * A grid row whose instance-data list, selected index and current-row setter are virtual
 * placeholders. In the base the list is null, the index is -1 and SetCurrentRow does nothing, so
 * derived rows must override them to supply real data.
 */
using System.Collections.Generic;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
    public class FamilyDataGridViewRow : DataGridViewRow
    {
        public FamilyDataGridViewRow()
        {
        }

        public virtual SX.Collections.Generic.List<HierarchicalDataGridViewData> InstanceDatas
        {
            get
            {
                return null;
            }
        }

        public virtual int SelectedRowIndex
        {
            get
            {
                return -1;
            }
        }

        public virtual void SetCurrentRow(int inIndex)
        {
        }
    }
}
