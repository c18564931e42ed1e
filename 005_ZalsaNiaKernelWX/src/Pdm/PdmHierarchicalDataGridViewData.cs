using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Pdm.Controls;

namespace ZalsaNia.Kernel.WX.Pdm
{
    // The revision is common to all the instances of the family.
    public class PdmHierarchicalDataGridViewData : HierarchicalDataGridViewData
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdmHierarchicalDataGridViewData()
        : base()
        {
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// PdmData.
        /// </summary>
        internal IData PdmData { get { return Datas[1, 0] as IData; } }

        /// <summary>
        /// PdmRevisionId, common to the whole family.
        /// </summary>
        internal MinorRevisionId PdmRevisionId { get { return (MinorRevisionId)Datas[0, 0]; } set { Datas[0, 0] = value; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Method GetCellValue.
        /// </summary>
        /// <param name="inIndex">The column index.</param>
        /// <returns>The value.</returns>
        internal override object GetCellValue(int inIndex)
        {
            // A row with its own data answers directly; a family row without data answers from its
            // currently selected instance.
            if (PdmData != null)
            {
                // Data column 1 holds the IData and column 0 the revision id, so the index is
                // passed through unchanged.
                return PdmData.Values[inIndex];
            }
            else
            {
                // Otherwise, we return the property value of the selected instance.
                if (FamilyRow != null)
                {
                    // Assumes every instance of the family carries its own PdmData and that
                    // SelectedRowIndex is a valid index; -1 before ComputeComboCells would throw.
                    PdmHierarchicalDataGridViewData instanceRow = FamilyRow.InstanceDatas[FamilyRow.SelectedRowIndex] as PdmHierarchicalDataGridViewData;
                    return instanceRow.PdmData.Values[inIndex];
                }
            }
            return null;
        }

        /// <summary>
        /// ToString.
        /// </summary>
        public override string ToString()
        {
            string result = base.ToString();
            if (PdmRevisionId != null && PdmRevisionId != null)
            {
                result += ",MinRev=";
                result += PdmRevisionId.ToString();
            }
            return result;
        }
        #endregion Methods
    }
}
