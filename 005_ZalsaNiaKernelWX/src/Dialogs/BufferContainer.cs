/*
 * Stacks two fill-docked dialog pane containers in one control. The pane assigned through
 * DialogPane goes into the front container, which is then given the back container as its
 * underlying control. The two public methods reorder only the front container.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Dialogs
{
    [ToolboxItem(false)]
    [Obfuscation(Exclude = true)]
    internal sealed class BufferContainer : UserControl
    {
        private DialogPaneContainer backDialogPaneContainer;
        private DialogPaneContainer frontDialogPaneContainer;

        public BufferContainer()
        {
            backDialogPaneContainer = new DialogPaneContainer(false) { Name = "backDialogPaneContainer" };
            frontDialogPaneContainer = new DialogPaneContainer(false) { Name = "frontDialogPaneContainer" };
            // Both containers fill the whole control, so whichever one is higher in the z-order
            // covers the other completely.
            backDialogPaneContainer.Dock = frontDialogPaneContainer.Dock = DockStyle.Fill;
            Controls.Add(backDialogPaneContainer);
            Controls.Add(frontDialogPaneContainer);
            backDialogPaneContainer.Visible = frontDialogPaneContainer.Visible = true;
        }

        public DialogPane DialogPane
        {
            get { return frontDialogPaneContainer.DialogPane; }
            set
            {
                frontDialogPaneContainer.SetDialogPane(value);
                // A null pane is still passed to SetDialogPane, but the underlying-control list is
                // then left unchanged.
                if (value != null)
                    frontDialogPaneContainer.SetUnderlyingControls(new List<Control>() { backDialogPaneContainer });
            }
        }

        /// <summary>
        /// Only the front container is moved, and the back container's position changes only
        /// relative to it.
        /// </summary>
        public void BringToFrontDialogPaneContainer()
        {
            frontDialogPaneContainer.BringToFront();
        }

        public void SendToBackDialogPaneContainer()
        {
            frontDialogPaneContainer.SendToBack();
        }
    }
}
