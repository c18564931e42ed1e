using System.ComponentModel;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Pdm.Search.Commands;

namespace ZalsaNia.Kernel.WX.Pdm
{
    /// <summary>
    /// Class PdmConditionDataGridView : this class is used to design search pdm properties
    /// </summary>
    public class PdmConditionDataGridView : ConditionDataGridView
    {
        /// <summary>
        /// Pdm property definitions
        /// </summary>
        private PdmPropertyDefinitionList propertyDefinitions;

        /// <summary>
        /// Constructor
        /// </summary>
        public PdmConditionDataGridView()
        {
            propertyDefinitions = new PdmPropertyDefinitionList();
        }

        /// <summary>
        /// Gets the pdm property definitions.
        /// </summary>
        /// <value>The PDM property definitions.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal PdmPropertyDefinitionList PdmPropertyDefinitions
        {
            get { return propertyDefinitions; }
        }

        /// <summary>
        /// Gets the property definition.
        /// </summary>
        /// <param name="inId">Id of property's definition.</param>
        /// <returns>The definition of property</returns>
        protected override IPropertyDefinition GetPropertyDefinition(Gun inId)
        {
            // Definitions are looked up through the current PDM client, so one must be set before
            // the grid resolves any property id.
            return PdmClientStore.CurrentPdmClient.SearchPropertyDefinition(inId);
        }

        /// <summary>
        /// Gets the select property command.
        /// </summary>
        /// <returns>Select the property command corresponding of datagrid view.</returns>
        protected override ZalsaNia.Kernel.WX.Pdm.Search.Commands.SelectPropertyCommand GetSelectPropertyCommand()
        {
            return new SelectPdmPropertyCommand();
        }

        /// <summary>
        /// Adds the row.
        /// </summary>
        /// <param name="inColumn">Column.</param>
        /// <param name="inOperator">Operator.</param>
        /// <param name="inValue">Value.</param>
        /// <param name="inLineOperator">Line operator.</param>
        internal override void AddRow(ZalsaNia.Kernel.WX.Controls.DataGridViewColumn inColumn, PropertyOperator inOperator, object inValue, ConditionOperator inLineOperator)
        {
            // Keys that are not PDM property definitions, including null keys, are dropped without
            // a row being added.
            IPdmPropertyDefinition pdmDefn = (inColumn.Key as IPdmPropertyDefinition);

            // Only properties flagged as visible in search conditions become condition rows;
            // anything else is ignored with no error.
            if (pdmDefn != null && pdmDefn.IsVisibleInSearchCondition)
            {
                base.AddRow(inColumn, inOperator, inValue, inLineOperator);
            }
        }
    }

}
