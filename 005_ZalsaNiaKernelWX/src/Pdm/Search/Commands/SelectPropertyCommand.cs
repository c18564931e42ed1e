using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Properties;
using DialogResult = System.Windows.Forms.DialogResult;
namespace ZalsaNia.Kernel.WX.Pdm.Search.Commands
{
    /// <summary>
    /// Selects a property for search from the property panel.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true)]
    public class SelectPropertyCommand:MenuCommand
    {
        /// <summary>
        /// Available property definitions
        /// </summary>
        private List<IPropertyDefinition> propertyDefinitions;

        /// <summary>
        /// Constructor that is compatible with menu xml.
        /// </summary>
        internal SelectPropertyCommand():this(Gun.Empty){}

        /// <summary>
        /// Identifieir of property
        /// </summary>
        Gun propertyDefinitionIdentifier=Gun.Empty;

        /// <summary>
        /// Constructor taking a property identifier as parameter.
        /// </summary>
        /// <param name="inPropertyDefinitionIdentifier">Property identifier</param>
        public SelectPropertyCommand(Gun inPropertyDefinitionIdentifier)
        {
            // An empty identifier means no property is preselected when the dialog opens.
            propertyDefinitionIdentifier=inPropertyDefinitionIdentifier;
            propertyDefinitions=new List<IPropertyDefinition>();
            // Derived commands may change this mode after the base constructor has run.
            InvokingMode = CommandInvokingMode.OnlyStackable;
        }

        /// <summary>
        /// Gets a value indicating whether this command needs a current document.
        /// </summary>
        /// <returns>False in this case.</returns>
        protected override bool NeedsCurrentDocument
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this command needs an active document window.
        /// </summary>
        /// <returns>False in this case.</returns>
        protected override bool NeedsActiveDocumentWindow
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this command modifies the current document.
        /// </summary>
        /// <returns>False in this case.</returns>
        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the type of undo applied after command invocation, if any.
        /// </summary>
        /// <returns>End undo sequence type.</returns>
        protected internal override CommandUndoType UndoType
        {
            get { return CommandUndoType.EndUndoSequence; }
        }

        /// <summary>
        /// Gets a value indicating what context groups this command supports.
        /// </summary>
        protected internal override ContextGroup SupportedContextGroups
        {
            get { return ContextGroup.Cad | ContextGroup.Cam; }
        }

        /// <summary>
        /// Gets a value indicating whether this command supports Analysis-only mode.
        /// </summary>
        protected internal override bool SupportsAnalysisOnlyMode
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the identifier of selected property
        /// </summary>
        public Gun PropertyDefinitionIdentifier
        {
            get { return propertyDefinitionIdentifier; }
        }

        /// <summary>
        /// Sets available property definitions
        /// </summary>
        public System.Collections.Generic.IEnumerable<IPropertyDefinition> PropertyDefinitions
        {
            set
            {
                // The setter copies into the list created by the constructor, so each assignment
                // replaces the earlier contents rather than appending to them.
                propertyDefinitions.Clear();
                // The sequence is enumerated once here, so later changes to the source collection
                // do not reach the dialog.
                propertyDefinitions.AddRange(value);
            }
        }

        /// <summary>
        /// Calls this command.
        /// </summary>
        protected override void Invoke()
        {
            base.Invoke();
            PropertyDefinitionDialog propertyDialog=new PropertyDefinitionDialog(this, propertyDefinitions);
            // With an empty identifier nothing is preselected and no warning is raised.
            if(!propertyDefinitionIdentifier.IsEmpty)
            {
                // The list may hold null entries, so they are skipped before comparing
                // identifiers; the first match wins if an identifier occurs twice.
                int index=propertyDefinitions.FindIndex(val=>val!=null && val.Id==propertyDefinitionIdentifier);
                // A missing preselected property is only reported as a warning, and the dialog
                // still opens with no preselection.
                if(index!=-1)
                    propertyDialog.PropertyDefinition=propertyDefinitions[index];
                else
                     Reporting.ReportWarning(String.TranslateAndFormat(Resources.Manager, "{0} can not be found in the property list, please check installed add-ins.", propertyDefinitionIdentifier.FriendlyName));
            }
            // Cancelling leaves the previous identifier in place, so PropertyDefinitionIdentifier
            // still returns the value given at construction.
            if(propertyDialog.ShowDialog()!=DialogResult.OK)
                return;
            // The chosen identifier is kept on the command so the caller can read it through
            // PropertyDefinitionIdentifier after invocation.
            propertyDefinitionIdentifier=propertyDialog.PropertyDefinitionIdentifier;
        }
    }
}
