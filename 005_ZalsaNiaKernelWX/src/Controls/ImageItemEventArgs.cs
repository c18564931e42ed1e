using System.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Defines a ImageComboBoxEditItem ItemEventArgs.
    /// </summary>
    public sealed class ImageItemEventArgs : ItemEventArgs
    {
        /// <summary>
        /// Represents the image of the item being constructed.
        /// </summary>
        public Image Image;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inIndex">Index of the item used for item construction, edition and destruction.</param>
        /// <param name="inItem">Item selected.</param>
        public ImageItemEventArgs(int inIndex, object inItem)
            : base(inIndex, inItem)
        {
        }
    }
}
