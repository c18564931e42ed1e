using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Resources;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Menus
{
    /// <summary>
    /// Represents a section
    /// </summary>
    internal sealed class SectionMenuItem : MenuItem
    {
        #region Private fields
        /// <summary>
        /// Stays null with the parameterless constructor, and the create methods then throw on
        /// access.
        /// </summary>
        private ContextMenuSectionMaker sectionMaker;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the section item class
        /// </summary>
        public SectionMenuItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the section item class
        /// </summary>
        /// <param name="inSectionMaker">Section maker</param>
        public SectionMenuItem(ContextMenuSectionMaker inSectionMaker) : base()
        {
            sectionMaker = inSectionMaker;
        }
        #endregion

        #region Other properties
        /// <summary>
        /// Short text is the shown caption and FullText the untruncated one, so a cut caption can
        /// still be read in full.
        /// </summary>
        protected internal override IToolStripItem CreateItemForMenuStripRaw(Size inDesiredSize)
        {
            return new ToolStripSectionItem(sectionMaker.Text, sectionMaker.FullText);
        }

        /// <summary>
        /// Built the same way as the menu strip item, so a section looks the same in menus and
        /// toolbars.
        /// </summary>
        protected internal override IToolStripItem CreateItemForToolStripRaw(Size inDesiredSize)
        {
            return new ToolStripSectionItem(sectionMaker.Text, sectionMaker.FullText);
        }
        #endregion
    }
}
