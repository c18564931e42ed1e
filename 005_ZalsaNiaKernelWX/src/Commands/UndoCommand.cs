/*
 * Undoes the last step. While an undo-capable dialog is active, that step is one of the dialog's
 * sequences; otherwise it is a group in the current document's UndoManager. A split tool-strip
 * button lists the undoable steps, newest first. The dialog path takes priority in CanInvoke,
 * MenuText, Invoke and the list. Groups flagged IsGhost are skipped, and the document list stops
 * at Command.UndoGroupBeforeHideCommandStack.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Commands {
	[Obfuscation(Exclude = true)]
	public sealed class UndoCommand : MenuCommand {
		protected internal override bool CanInvoke {
			get {
				if (!base.CanInvoke) {
					return false;
				}
				// With an undo dialog open, the dialog's CanUndoSequence decides. If the dialog
				// belongs to a command other than the active one, this also requires that the
				// active command be this undo command.
				Dialog activeUndoDialog = Application.ActiveUndoDialog;
				if (activeUndoDialog != null) {
					if (activeUndoDialog.Command != Application.ActiveCommand) {
						return Application.ActiveCommand == this && activeUndoDialog.CanUndoSequence;
					}
					return activeUndoDialog.CanUndoSequence;
				}
				if (Application.CurrentDocument == null || Application.CurrentDocument.UndoManager == null) {
					return false;
				}
				return Application.CurrentDocument.UndoManager.CanUndo(true);
			}
		}

		/// <summary>
		/// Stackable when the undo dialog belongs to the active command, otherwise Interrupting.
		/// </summary>
		public override CommandInvokingMode InvokingMode {
			get {
				Dialog activeUndoDialog = Application.ActiveUndoDialog;
				if (activeUndoDialog != null && activeUndoDialog.Command == Application.ActiveCommand) {
					return CommandInvokingMode.Stackable;
				}
				return CommandInvokingMode.Interrupting;
			}
		}

		protected override bool ModifiesCurrentDocument => false;

		protected override Keys ShortcutKey => Keys.Z | Keys.Control;

		protected internal override string MenuText {
			get {
				string text = base.Name;
				// With a dialog, the last sequence name is appended, and a null name array throws.
				// Without one, it walks back from CurrentGroupIndex to the first non-ghost group,
				// e.g. if index 4 is a ghost, group 3's name is shown.
				if (Application.ActiveUndoDialog != null) {
					if (Application.ActiveUndoDialog.CanUndoSequence) {
						string[] sequencesNames = Application.ActiveUndoDialog.GetSequencesNames();
						if (sequencesNames == null) {
							throw new Exception($"GetSequencesNames cannot return null. ActiveDialog: {Application.ActiveUndoDialog.GetType().FullName}");
						}
						if (sequencesNames.Length != 0) {
							text = text + CultureInfo.LocalizedColon + " " + sequencesNames[sequencesNames.Length - 1];
						}
					}
				} else if (Application.CurrentDocument != null && Application.CurrentDocument.UndoManager != null) {
					int num = Application.CurrentDocument.UndoManager.CurrentGroupIndex;
					while (num >= 0) {
						UndoGroup @group = Application.CurrentDocument.UndoManager.GetGroup(num);
						if (!@group.IsGhost) {
							text = text + CultureInfo.LocalizedColon + " " + @group.Name;
							break;
						}
						num--;
					}
				}
				return text;
			}
		}

		protected internal override bool SupportsAnalysisOnlyMode => true;

		public UndoCommand() {
		}

		/// <summary>
		/// Rechecks CanInvoke, then undoes one dialog sequence, or one document group followed by a
		/// UI data invalidation.
		/// </summary>
		protected override void Invoke() {
			if (!CanInvoke) {
				return;
			}
			if (Application.ActiveUndoDialog != null) {
				Application.ActiveUndoDialog.UndoSequence();
			} else if (Application.CurrentDocument != null) {
				Application.CurrentDocument.UndoManager.Undo(true);
				Application.CurrentDocument.UserInterface.InvalidateData();
			}
		}

		/// <summary>
		/// Gives the tool strip a split button with an undo drop-down instead of a plain item.
		/// </summary>
		protected internal override ToolStripItem CreateItemForToolStrip(Size inDesiredSize) {
			return new ToolStripUndoButton(this);
		}

		/// <summary>
		/// Split button that owns the undo list box, hosts it in its drop-down, fills it each time
		/// the drop-down opens, and keeps its font in step with the button.
		/// </summary>
		internal sealed class ToolStripUndoButton : ZalsaNia.Kernel.WX.ToolStrips.ToolStripSplitButton {
			private UndoListBox listBox;

			public ToolStripUndoButton() {
			}

			public ToolStripUndoButton(MenuCommand inCommand)
				: base(inCommand) {
				listBox = new UndoListBox(this, inCommand);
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

		internal sealed class UndoListBox : UndoRedoListBox {
			public UndoListBox(ToolStripUndoButton inOwner, MenuCommand inCommand)
				: base(inOwner, inCommand) {
			}

			internal override void UpdateContent() {
				Items.Clear();
				if (Application.ActiveUndoDialog != null) {
					if (Application.ActiveUndoDialog.CanUndoSequence) {
						string[] sequencesNames = Application.ActiveUndoDialog.GetSequencesNames();
						// Sequence names are added in reverse so the most recent one is the first
						// row.
						for (int num = sequencesNames.Length - 1; num >= 0; num--) {
							Items.Add(sequencesNames[num]);
						}
					}
				} else if (Application.CurrentDocument != null) {
					// Walks back from the current group, listing non-ghost names. It stops before
					// the group stored in Command.UndoGroupBeforeHideCommandStack, so that group
					// and older ones are left out.
					int num = Application.CurrentDocument.UndoManager.CurrentGroupIndex;
					while (num >= 0) {
						UndoGroup @group = Application.CurrentDocument.UndoManager.GetGroup(num);
						if (@group == Command.UndoGroupBeforeHideCommandStack) {
							break;
						}
						if (!@group.IsGhost) {
							Items.Add(@group.Name);
						}
						num--;
					}
				}
				base.UpdateContent();
			}

			/// <summary>
			/// Clicking row N undoes N+1 steps, e.g. row 1 undoes two. The dialog branch calls
			/// UndoSequence that many times with no extra check; the document branch stops early
			/// when CanUndo fails.
			/// </summary>
			protected override void OnMouseClick(MouseEventArgs e) {
				base.OnMouseClick(e);
				if (e.Button == MouseButtons.Left) {
					int num = IndexFromPoint(e.Location);
					if (num != -1) {
						Owner.DropDown.Close();
						if (Application.ActiveUndoDialog != null) {
							while (num-- >= 0) {
								Application.ActiveUndoDialog.UndoSequence();
							}
						} else if (Application.CurrentDocument != null) {
							while (num-- >= 0 && Application.CurrentDocument.UndoManager.CanUndo(true)) {
								Application.CurrentDocument.UndoManager.Undo(true);
							}
						}
					}
				}
			}
		}
	}
}
