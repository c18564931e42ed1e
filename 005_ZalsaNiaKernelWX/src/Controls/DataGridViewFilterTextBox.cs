#region Usings

using System.Windows.Forms;

#endregion Usings

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Represents filtering textbox
    /// </summary>
    internal sealed class DataGridViewFilterTextBox : TextBox
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DataGridViewFilterTextBox"/> class.
        /// </summary>
        public DataGridViewFilterTextBox()
            : base()
        {
            this.RequiresValue = false;
            this.ManagesCurrentError = false;
            // Not a tab stop, so tabbing through the grid skips the header box.
            this.TabStop = false;
        }

        // Overriden methods

        /// <summary>
        /// method IsInputKey
        /// </summary>
        /// <param name="inKey">Keys inKey.</param>
        protected override bool IsInputKey(Keys inKey)
        {
            // Every key, including arrows, Tab and Enter, reaches the box instead of being used
            // for grid navigation.
            return true;
        }

        /// <summary>
        /// method ProcessKeyMessage
        /// </summary>
        /// <param name="m">Message m.</param>
        protected override bool ProcessKeyMessage(ref Message m)
        {
            // Consume ProcessKeyMessage event
            return this.ProcessKeyEventArgs(ref m);
        }
    }
}
