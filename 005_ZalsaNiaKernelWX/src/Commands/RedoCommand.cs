/*
 * Redoes the next undo group of the current document, either from the menu or shortcut, or from a
 * split tool-strip button whose drop-down lists every redoable group. Everything is read from the
 * document's UndoManager: groups after CurrentGroupIndex are redoable, and groups flagged IsGhost
 * are skipped in names and lists. The command is disabled while any dialog is active.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX.Undo;

namespace ZalsaNia.Kernel.WX.Commands {
	[Obfuscation(Exclude = true)]
	public sealed class RedoCommand : MenuCommand {
		/// <summary>
		/// Requires no active dialog, a current document with an UndoManager, and CanRedo(true).
		/// </summary>
		protected internal override bool CanInvoke {
			get {
				if (!base.CanInvoke) {
					return false;
				}
				if (Application.ActiveDialog != null) {
					return false;
				}
				if (Application.CurrentDocument == null || Application.CurrentDocument.UndoManager == null) {
					return false;
				}
				return Application.CurrentDocument.UndoManager.CanRedo(true);
			}
		}

		public override CommandInvokingMode InvokingMode => CommandInvokingMode.Interrupting;

		protected override bool ModifiesCurrentDocument => false;

		protected override Keys ShortcutKey => Keys.Y | Keys.Control;

		/// <summary>
		/// Appends the name of the first non-ghost group after the current one, e.g. with
		/// CurrentGroupIndex 2 and GroupCount 5 it checks group 3, then 4; the plain name is kept
		/// when none qualifies.
		/// </summary>
		protected internal override string MenuText {
			get {
				string text = base.Name;
				if (Application.ActiveDialog == null && Application.CurrentDocument != null && Application.CurrentDocument.UndoManager != null) {
					int groupCount = Application.CurrentDocument.UndoManager.GroupCount;
					int currentGroupIndex = Application.CurrentDocument.UndoManager.CurrentGroupIndex;
					for (int i = currentGroupIndex + 1; i < groupCount; i++) {
						UndoGroup @group = Application.CurrentDocument.UndoManager.GetGroup(i);
						if (@group.IsGhost) {
							continue;
						}
						text = text + CultureInfo.LocalizedColon + " " + @group.Name;
						break;
					}
				}
				return text;
			}
		}

		protected internal override bool SupportsAnalysisOnlyMode => true;

		public RedoCommand() {
		}

		/// <summary>
		/// Rechecks CanInvoke before redoing one group, then invalidates the document's UI data.
		/// </summary>
		protected override void Invoke() {
			if (CanInvoke) {
				Application.CurrentDocument.UndoManager.Redo(true);
				Application.CurrentDocument.UserInterface.InvalidateData();
			}
		}

		/// <summary>
		/// Gives the tool strip a split button with a redo drop-down instead of a plain item.
		/// </summary>
		protected internal override ToolStripItem CreateItemForToolStrip(Size inDesiredSize) {
			return new ToolStripRedoButton(this);
		}

		/// <summary>
		/// Split button that owns the redo list box, hosts it in its drop-down, fills it each time
		/// the drop-down opens, and keeps its font in step with the button.
		/// </summary>
		internal sealed class ToolStripRedoButton : ZalsaNia.Kernel.WX.ToolStrips.ToolStripSplitButton {
			private RedoListBox listBox;

			public ToolStripRedoButton() {
			}

			public ToolStripRedoButton(MenuCommand inCommand)
				: base(inCommand) {
				listBox = new RedoListBox(this, inCommand);
				listBox.Font = Font;
			}

			protected override System.Windows.Forms.ToolStripDropDown CreateDefaultDropDown() {
				ZalsaNia.Kernel.WX.ToolStrips.ToolStripDropDown toolStripDropDown = new ZalsaNia.Kernel.WX.ToolStrips.ToolStripDropDown();
				ZalsaNia.Kernel.WX.ToolStrips.ToolStripControlHost value = new ZalsaNia.Kernel.WX.ToolStrips.ToolStripControlHost(listBox);
				toolStripDropDown.Items.Add(value);
				return toolStripDropDown;
			}

			protected override void Dispose(bool disposing) {
				// The list box is disposed here because the button created it.
				if (disposing && listBox != null) {
					listBox.Dispose();
					listBox = null;
				}
				base.Dispose(disposing);
			}

			protected override void OnDropDownOpened(EventArgs e) {
				listBox.UpdateContent();
			}

			protected override void OnFontChanged(EventArgs e) {
				listBox.Font = Font;
			}
		}

		internal sealed class RedoListBox : UndoRedoListBox {
			public RedoListBox(ToolStripRedoButton inOwner, MenuCommand inCommand)
				: base(inOwner, inCommand) {
			}

			/// <summary>
			/// Lists the redoable non-ghost groups from the one after the current index to the end,
			/// nearest first.
			/// </summary>
			internal override void UpdateContent() {
				Items.Clear();
				if (Application.ActiveDialog == null && Application.CurrentDocument != null) {
					int groupCount = Application.CurrentDocument.UndoManager.GroupCount;
					int currentGroupIndex = Application.CurrentDocument.UndoManager.CurrentGroupIndex;
					for (int i = currentGroupIndex + 1; i < groupCount; i++) {
						UndoGroup @group = Application.CurrentDocument.UndoManager.GetGroup(i);
						if (!@group.IsGhost) {
							Items.Add(@group.Name);
						}
					}
				}
				base.UpdateContent();
			}

			/// <summary>
			/// Clicking row N redoes N+1 times, stopping early when CanRedo fails, e.g. row 2
			/// redoes three groups; the drop-down closes first.
			/// </summary>
			protected override void OnMouseClick(MouseEventArgs e) {
				base.OnMouseClick(e);
				if (e.Button == MouseButtons.Left) {
					int num = IndexFromPoint(e.Location);
					if (num != -1) {
						Owner.DropDown.Close();
						while (num-- >= 0 && Application.CurrentDocument.UndoManager.CanRedo(true)) {
							Application.CurrentDocument.UndoManager.Redo(true);
						}
					}
				}
			}
		}
	}
}
