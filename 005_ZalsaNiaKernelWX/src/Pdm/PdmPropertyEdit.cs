/*
 * A combo box listing the localized names of the PDM client's property definitions with Management
 * visibility, filled when the control is created outside design mode. SelectedProperty maps the
 * selected index back to a definition by fetching the same list again, so both fetches must return
 * definitions in the same order.
 */
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Pdm
{
    [ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    public class PdmPropertyEdit : WX.Controls.ComboBox
    {
        #region Methods

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // In design mode no PDM client is queried and the list stays empty.
            if (IsDesigned)
                return;

            PdmPropertyDefinitionList definitions = PdmClientStore.CurrentPdmClient.GetPropertyDefinitions(PdmPropertyDefinitionVisibility.Management);
            for (int i = 0; i < definitions.Count; i++)
            {
                Items.Add(((IPropertyDefinition)definitions[i]).LocalizedName);
            }
        }
        #endregion Methods

        #region Properties

        public IPdmPropertyDefinition SelectedProperty
        {
            get
            {
                // -1 means no item is selected, so no definition is returned.
                if (SelectedIndex == -1)
                {
                    return null;
                }
                else
                {
                    PdmPropertyDefinitionList definitions = PdmClientStore.CurrentPdmClient.GetPropertyDefinitions(PdmPropertyDefinitionVisibility.Management);
                    return definitions[SelectedIndex];
                }
            }
        }
        #endregion
    }
}
