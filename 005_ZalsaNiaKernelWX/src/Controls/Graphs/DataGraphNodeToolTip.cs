using System.Drawing;
using ZalsaNia.Kernel.WX.Controls.ToolTips;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
    /// <summary>
    /// A tooltip controls for <see cref="DataGraphNode"/>.
    /// Text content can display html tags.
    /// </summary>
    public class DataGraphNodeToolTip : RichToolTip
    {
        /// <summary>
        /// Overloaded constructor with simple text content.
        /// </summary>
        /// <param name="inTitle">Tooltip title.</param>
        /// <param name="inDescription">Tooltip description.</param>
        /// <param name="inValue">Tooltip value.</param>
        public DataGraphNodeToolTip(string inTitle, string inDescription, string inValue)
            : this(inTitle, inDescription)
        {
            // An empty value adds no item, leaving only the title and description.
            if (!string.IsNullOrEmpty(inValue))
            {
                // The font is disposed right after AddItem, so the item must not keep a reference
                // to it.
                using (var itemFont = new Font(Application.Font, FontStyle.Regular))
                    this.AddItem(new RichToolTipTextItem(inValue, itemFont));
            }
        }

        /// <summary>
        /// Overloaded constructor with simple Bitmap content.
        /// </summary>
        /// <param name="inTitle">Tooltip title.</param>
        /// <param name="inDescription">Tooltip description.</param>
        /// <param name="inValue">Tooltip value.</param>
        public DataGraphNodeToolTip(string inTitle, string inDescription, Bitmap inValue)
            : this(inTitle, inDescription)
        {
            this.AddItem(new RichToolTipImageItem(inValue));
        }

        /// <summary>
        /// Overloaded constructor without content.
        /// </summary>
        /// <param name="inTitle">Tooltip title.</param>
        /// <param name="inDescription">Tooltip description.</param>
        public DataGraphNodeToolTip(string inTitle, string inDescription)
        {
            // Shows at once and stays visible for as long as the pointer remains, since
            // int.MaxValue never expires in practice.
            this.InitialDelay = 0;
            this.AutoPopDelay = int.MaxValue;

            // Title is bold and description italic; either is skipped when null or empty.
            if(!string.IsNullOrEmpty(inTitle))
            {
                using (var itemFont = new Font(Application.Font, FontStyle.Bold))
                    this.AddItem(new RichToolTipTextItem(inTitle, itemFont));
            }

            if(!string.IsNullOrEmpty(inDescription))
            {
                using (var itemFont = new Font(Application.Font, FontStyle.Italic))
                    this.AddItem(new RichToolTipTextItem(inDescription, itemFont));
            }
        }
    }
}
