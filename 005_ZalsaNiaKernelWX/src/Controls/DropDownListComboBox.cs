using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using Bitmap = System.Drawing.Bitmap;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Multi-select drop-down over Items. Selection lives in SelectedItems; the drop-down shows one
	/// "all" check box at index 0, then one check box per item in Items order, so check box i+1
	/// stands for the i-th item.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public abstract class DropDownListComboBox<ItemType> : DropDownComboBox<object>
	{
		/// <summary>
		/// Starts with every item selected. The Modified handler is hooked only after the initial
		/// fill, so construction raises no SelectedItemsModified.
		/// </summary>
		public DropDownListComboBox() : base(false)
		{
			selectedItems = new ListWithEvents<ItemType>();

			// At design time the selection stays empty and Modified is never hooked.
			if (!IsDesigned)
			{
				foreach (ItemType item in Items)
					selectedItems.Add(item);

				UpdateText();

				selectedItems.Modified += new EventHandler(selectedItems_Modified);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract IEnumerable<ItemType> Items
		{
			get;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract int ItemCount
		{
			get;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList<ItemType> SelectedItems
		{
			get
			{
				return (selectedItems);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object Value
		{
			get
			{
				// A single value does not fit a multi-selection; use SelectedItems instead.
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsAllSelected
		{
			get
			{
				// Compares counts only, so duplicates in SelectedItems can make this true without
				// every item being present. With zero items, an empty selection counts as all
				// selected.
				return (SelectedItems.Count == ItemCount);
			}
			set
			{
				// Holding the counter above zero mutes the per-item Modified events, so a single
				// SelectedItemsModified is raised after the whole change.
				suspendsSelectedItemsModified++;

				if (value)
				{
					SelectedItems.Clear();

					foreach (ItemType item in Items)
						SelectedItems.Add(item);
				}
				else SelectedItems.Clear();

				suspendsSelectedItemsModified--;

				OnSelectedItemsModified(EventArgs.Empty);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal System.Collections.Generic.List<CheckBox> DropDownCheckBoxes
		{
			get
			{
				return (DropDownControl.DropDownCheckBoxes);
			}
		}

		private DropDownList DropDownControl
		{
			get
			{
				return (base.DropDownControl as DropDownList);
			}
		}

		[Category("ZalsaNia")]
		[Description("This event is raised when the SelectedItems property has been modified.")]
		public event EventHandler SelectedItemsModified;

		[Obsolete("Use SelectedItemsModified event.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		private event EventHandler ValueChanged;

		/// <summary>
		/// Intentionally does nothing; the selection is kept.
		/// </summary>
		public override void Clear()
		{
		}

		protected virtual string GetAllSelectionsText()
		{
			return (Resources.Manager.GetString("All choices"));
		}

		protected virtual string GetNoSelectionText()
		{
			return (Resources.Manager.GetString("No choice"));
		}

		protected virtual string GetSeveralSelectionsText()
		{
			return (Resources.Manager.GetString("choices:"));
		}

		/// <summary>
		/// Implementations may hand back a fresh bitmap: every caller here disposes outBitmap after
		/// drawing it.
		/// </summary>
		protected abstract void GetItemInfo(ItemType inItem, out string outCategory, out int outCategoryIdx, out string outText, out Bitmap outBitmap);

		protected abstract bool IsHighlighted(ItemType inItem);

		protected override Control CreateDropDownControl()
		{
			DropDownList theCtrl = new DropDownList(this);
			theCtrl.Applied += new EventHandler(DropDown_Applied);
			return (theCtrl);
		}

		protected virtual void OnSelectedItemsModified(EventArgs e)
		{
			UpdateText();
			// An empty selection is reported as an error.
			UpdateCurrentError();

			if (SelectedItemsModified != null)
				SelectedItemsModified(this, e);
		}

		[SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		private void UpdateText()
		{
			// Checked before the count tests, so a lone item that is also the only choice shows
			// the "all" text.
			if (IsAllSelected)
				Text = GetAllSelectionsText();
			else if (SelectedItems.Count == 1)
				Text = SelectedItems[0].ToString();
			else if (SelectedItems.Count == 0)
				Text = GetNoSelectionText();
			else Text = SelectedItems.Count.ToString() + " " + GetSeveralSelectionsText();
		}

		protected override void DrawComboBox(System.Drawing.Graphics inGraphics, bool inOnlyDropDownButton)
		{
			if (VisualStyleRenderer.IsSupported)
			{
				if (!inOnlyDropDownButton)
					TextBox.DrawTextBox(inGraphics, ClientRectangle, string.Empty, Font, TextBoxState.Normal);

				int theWidth = DpiHelper.MultiplyByScaleFactor(17);

				if (Application.IsUsingDarkTheme)
				{
					using (Bitmap theBitmap = new Bitmap(theWidth, Height))
					{
						using (System.Drawing.Graphics theGraphics = System.Drawing.Graphics.FromImage(theBitmap))
							ComboBoxRenderer.DrawDropDownButton(theGraphics, new Rectangle(0, 0, theWidth, Height), comboBoxState);

						theBitmap.InvertColors();

						inGraphics.DrawImageUnscaled(theBitmap, Width - theWidth, 0);
						inGraphics.DrawRectangle(Renderer.DialogBorderPen, new Rectangle(Width - theWidth, 0, theWidth - 1, Height - 1));
					}
				}
				else ComboBoxRenderer.DrawDropDownButton(inGraphics, new Rectangle(Width - theWidth, 0, theWidth, Height), comboBoxState);
			}
			else
			{
				if (!inOnlyDropDownButton)
					inGraphics.DrawRectangle(Renderer.DialogBorderPen, new Rectangle(0, 0, Width - 1, Height - 1));
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			DrawComboBox(e.Graphics, false);

			int theX = DpiHelper.MultiplyByScaleFactor(2);
			int theSmallSize = DpiHelper.MultiplyByScaleFactor(16);

			// A single selection draws its icon before the text; the text then starts at 20 scaled
			// pixels instead of 2.
			if (SelectedItems.Count == 1)
			{
				ItemType theItem = SelectedItems[0];

				if (theItem != null)
				{
					string theCategory;
					string theText;
					int theCategoryIdx;
					Bitmap theBitmap;

					GetItemInfo(theItem, out theCategory, out theCategoryIdx, out theText, out theBitmap);

					if (theBitmap != null)
					{
						e.Graphics.DrawImage(theBitmap, new Rectangle(2, (Height - theSmallSize) / 2, theSmallSize, theSmallSize));
						
						theX = DpiHelper.MultiplyByScaleFactor(20);

						theBitmap.Dispose();
					}
				}
			}
			else if ((SelectedItems.Count > 0) && (SelectedItems.Count != ItemCount))
			{
				int x = theX + e.Graphics.MeasureString(Text, Font).ToSize().Width + 5;

				foreach (ItemType theItem in SelectedItems)
				{
					if (x > Width - 42) // ellipsis + text size(25) + dropdownbutton size(17)
					{
						e.Graphics.DrawString("...", Font, Renderer.DialogTextBrush, x, Height / 2 - Font.Height / 2);
						break;
					}

					string theCategory;
					string theText;
					int theCategoryIdx;
					Bitmap theBitmap;

					GetItemInfo(theItem, out theCategory, out theCategoryIdx, out theText, out theBitmap);

					if (theBitmap != null)
					{
						e.Graphics.DrawImage(theBitmap, new Rectangle(x, (Height - theSmallSize) / 2, theSmallSize, theSmallSize));
						x += DpiHelper.MultiplyByScaleFactor(18);

						theBitmap.Dispose();
					}
				}
			}

			string theTrimmedText = Tools.TrimText(e.Graphics, Font, Text, Width - 42);
			e.Graphics.DrawString(theTrimmedText, Font, Renderer.DialogTextBrush, theX, Height / 2 - Font.Height / 2);
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);

			// The check boxes are refreshed from SelectedItems on every opening, so unapplied
			// changes from an earlier opening are discarded.
			DropDownControl.SetState(0, IsAllSelected);

			int theIdx = 1;

			foreach (ItemType theItem in Items)
				DropDownControl.SetState(theIdx++, SelectedItems.Contains(theItem));
		}

		private void DropDown_Applied(object sender, EventArgs e)
		{
			// Closed before reading the check boxes; the null test covers a drop-down control that
			// is not a DropDownList.
			CloseDropDown();

			if (DropDownControl == null)
				return;

			suspendsSelectedItemsModified++;

			SelectedItems.Clear();
			int theIdx = 0;
			// When "all" is checked, every item is taken whatever its own box says.
			bool theAllSelected = DropDownControl.GetState(0);

			foreach (ItemType theItem in Items)
			{
				if (theAllSelected || DropDownControl.GetState(theIdx + 1))
					SelectedItems.Add(theItem);

				theIdx++;
			}

			suspendsSelectedItemsModified--;

			OnSelectedItemsModified(EventArgs.Empty);
		}

		private void selectedItems_Modified(object sender, EventArgs e)
		{
			if (suspendsSelectedItemsModified > 0)
				return;

			OnSelectedItemsModified(EventArgs.Empty);
		}

		protected override bool UpdateCurrentError(out string outError)
		{
			// No message is given; the base error logic then supplies the required-value text
			// where it applies.
			outError = null;
			return (SelectedItems.Count == 0);
		}

		/// <summary>
		/// Builds one tab per category and one check box per item, sizes itself to fit, and reports
		/// the choice only when Apply is clicked.
		/// </summary>
		private class DropDownList : UserControl
		{
			public DropDownList(DropDownListComboBox<ItemType> inDropDownUserControl)
			{
				parent = inDropDownUserControl;

				BackColor = Colors.DialogBackColor;

				int theButtonsBottom = 0;
				int theDropDownHeight = 0;
				int theDropDownWidth = 0;

				buttonApply = new Button();
				buttonApply.AutoSize = true;
				buttonApply.Font = Application.Font;
				buttonApply.Text = ZalsaNia.Kernel.WX.Resources.Manager.GetString("Apply");
				buttonApply.Click += new EventHandler(buttonApply_Click);
				Controls.Add(buttonApply);

				CheckBox checkBoxAll = new CheckBox();
				checkBoxAll.AutoSize = true;
				checkBoxAll.BackColor = Colors.DialogBackColor;
				checkBoxAll.Text = parent.GetAllSelectionsText();
				checkBoxAll.CheckedChanged += new EventHandler(checkBox_CheckedChanged);
				checkBoxes.Add(checkBoxAll);
				checkBoxAll.Location = new Point(5, 1);
				checkBoxAll.TextImageRelation = TextImageRelation.ImageBeforeText;

				Controls.Add(checkBoxAll);

				tabControl = new TabControl();
				// The tabs sit below whichever is lower, the "all" check box or the Apply button.
				tabControl.Location = new Point(2, Math.Max(checkBoxAll.Bottom, buttonApply.Bottom) + 2);
				tabControl.Multiline = true;
				tabControl.MinimumSize = new Size(275, 0);
				tabControl.MaximumSize = new Size(Application.Window.Width, Application.Window.Height * 2 / 3);

				Controls.Add(tabControl);

				Dictionary<string, int> theCategoryTop = new Dictionary<string, int>();

				foreach (ItemType theItem in parent.Items)
				{
					string theCategory;
					string theText;
					int theCategoryIdx;
					Bitmap theBitmap;

					parent.GetItemInfo(theItem, out theCategory, out theCategoryIdx, out theText, out theBitmap);

					TabPage theTabPage = null;

					foreach (TabPage theTab in tabControl.TabPages)
					{
						if (theTab.Text == theCategory)
						{
							theTabPage = theTab;
							break;
						}
					}

					if (theTabPage == null)
					{
						// A category not yet seen takes tab theCategoryIdx. Any missing tabs up to
						// that index are created first, and the last one created is used. An
						// existing tab at that index is renamed, so two categories sharing an
						// index end up on one tab.
						if (theCategoryIdx < tabControl.TabCount)
							theTabPage = tabControl.TabPages[theCategoryIdx] as TabPage;
						else for (int i = tabControl.TabCount; i <= theCategoryIdx; i++)
							{
								theTabPage = new TabPage();
								theTabPage.AutoScroll = true;
								tabControl.TabPages.Add(theTabPage);
							}
					}

					theTabPage.Text = theCategory;

					CheckBox theCheckBox = new CheckBox();
					theCheckBox.AutoSize = true;
					theCheckBox.BackColor = System.Drawing.Color.Transparent;
					theCheckBox.Text = theText;

					// When several items are highlighted, only the last one is kept.
					if (parent.IsHighlighted(theItem))
						lastHighlightedCheckBox = theCheckBox;

					if (theBitmap != null)
					{
						// The icon is copied at 12x12 scaled pixels, so the source bitmap can be
						// disposed right away.
						theCheckBox.Image = new Bitmap(theBitmap, ZalsaNia.Kernel.SX.Drawing.DpiHelper.MultiplyByScaleFactor(new Size(12, 12)));
						theBitmap.Dispose();
					}
					else theCheckBox.Image = null;

					theCheckBox.TextImageRelation = TextImageRelation.ImageBeforeText;
					theCheckBox.CheckedChanged += new EventHandler(checkBox_CheckedChanged);

					checkBoxes.Add(theCheckBox);

					theTabPage.Controls.Add(theCheckBox);

					int theTop;

					// Each category keeps its own running top, starting at 2 and growing by each
					// box height plus 2.
					if (!theCategoryTop.TryGetValue(theCategory, out theTop))
					{
						theTop = 2;
						theCategoryTop.Add(theCategory, theTop);
					}

					theCheckBox.Location = new Point(2, theTop);

					// The tallest column sets the height of every tab page, and the widest box
					// plus 25 sets the width.
					theButtonsBottom = Math.Max(theButtonsBottom, theCheckBox.Bottom);
					theDropDownWidth = Math.Max(theDropDownWidth, theCheckBox.Right);

					theCategoryTop[theCategory] += theCheckBox.Height + 2;
				}

				theDropDownHeight = theButtonsBottom + 2;
				tabControl.Size = new Size(theDropDownWidth + 25, theDropDownHeight);

				if (tabControl.TabCount > 0)
					tabControl.Height += (tabControl.GetTabRect(0).Height + 10) * tabControl.RowCount;

				buttonApply.Left = tabControl.Right - buttonApply.Width;

				Size = new Size(tabControl.Right + 2, tabControl.Bottom + 2);
			}

			internal System.Collections.Generic.List<CheckBox> DropDownCheckBoxes
			{
				get
				{
					return (checkBoxes);
				}
			}

			public event EventHandler Applied;

			public bool GetState(int inIdx)
			{
				return (checkBoxes[inIdx].Checked);
			}

			public void SetState(int inIdx, bool inState)
			{
				checkBoxes[inIdx].Checked = inState;
			}

			private void buttonApply_Click(object sender, EventArgs e)
			{
				if (Applied != null)
					Applied(this, EventArgs.Empty);
			}

			private void checkBox_CheckedChanged(object sender, EventArgs e)
			{
				// Ignored until the control is shown inside a host, so the initial setup does not
				// trigger cross-updates.
				if (Parent == null)
					return;

				CheckBox theCheckBox = sender as CheckBox;

				if (theCheckBox == null)
					return;

				int theIdx = checkBoxes.IndexOf(theCheckBox);

				if (theIdx == 0)
				{
					// Handlers are removed while the boxes are set, so "all" pushes its state to
					// every box without re-entering here.
					foreach (CheckBox theCheckBox2 in checkBoxes)
					{
						theCheckBox2.CheckedChanged -= new EventHandler(checkBox_CheckedChanged);
						theCheckBox2.Checked = theCheckBox.Checked;
						theCheckBox2.CheckedChanged += new EventHandler(checkBox_CheckedChanged);
					}
				}
				else
				{
					// Unchecking or checking a single item always clears "all"; it is never
					// checked again automatically, even when every item is checked.
					checkBoxes[0].CheckedChanged -= new EventHandler(checkBox_CheckedChanged);
					checkBoxes[0].Checked = false;
					checkBoxes[0].CheckedChanged += new EventHandler(checkBox_CheckedChanged);
				}
			}

			private System.Collections.Generic.List<CheckBox> checkBoxes = new System.Collections.Generic.List<CheckBox>();
			private DropDownListComboBox<ItemType> parent;
			private Button buttonApply;
			private TabControl tabControl;
			private CheckBox lastHighlightedCheckBox;
		}

		private ListWithEvents<ItemType> selectedItems;
		protected int suspendsSelectedItemsModified;
	}
}
