using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A list box whose order the user changes: beside the list, icons move the selected items up or down and
	/// remove them (<see cref="ItemRemoved"/>); each icon click is told by <see cref="IconClick"/>.
	/// </summary>
	public class OrderedListBox : UserControl
	{
		#region Fields

		private readonly ListBox listBox;
		private readonly FlowLayoutPanel iconsPanel;
		private OrderedListBoxIcon icons;

		#endregion Fields

		#region Constructors

		public OrderedListBox()
		{
			listBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			listBox.SelectedIndexChanged += (sender, e) => OnSelectedIndexChanged(e);
			iconsPanel = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
			Controls.Add(listBox);
			Controls.Add(iconsPanel);
			Icons = OrderedListBoxIcon.Up | OrderedListBoxIcon.Down | OrderedListBoxIcon.Remove;
		}

		#endregion Constructors

		#region Events

		[Category("ZalsaNia")]
		[Description("This event is raised when an icon is clicked.")]
		public event OrderedListBoxIconClickEventHandler IconClick;

		[Category("ZalsaNia")]
		[Description("This event is raised when items are removed by the Remove icon.")]
		public event ItemsEventHandler ItemRemoved;

		[Category("ZalsaNia")]
		public event EventHandler SelectedIndexChanged;

		#endregion Events

		#region Properties

		/// <summary>
		/// The icons shown beside the list.
		/// </summary>
		[Category("ZalsaNia")]
		[DefaultValue(OrderedListBoxIcon.Up | OrderedListBoxIcon.Down | OrderedListBoxIcon.Remove)]
		public OrderedListBoxIcon Icons
		{
			get
			{
				return icons;
			}
			set
			{
				icons = value;
				iconsPanel.Controls.Clear();
				foreach (OrderedListBoxIcon lIcon in new[] { OrderedListBoxIcon.Up, OrderedListBoxIcon.Down, OrderedListBoxIcon.Add, OrderedListBoxIcon.Remove, OrderedListBoxIcon.Edit })
				{
					if ((value & lIcon) != 0)
					{
						OrderedListBoxIcon lClickedIcon = lIcon;
						System.Windows.Forms.Button lButton = new System.Windows.Forms.Button { Text = GetIconText(lIcon), Size = new Size(24, 24), Margin = new Padding(2, 0, 0, 2), Tag = lIcon };
						lButton.Click += (sender, e) => OnIconClick(new OrderedListBoxIconClickEventArgs(lClickedIcon));
						iconsPanel.Controls.Add(lButton);
					}
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.ListBox.ObjectCollection Items
		{
			get { return listBox.Items; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedItem
		{
			get { return listBox.SelectedItem; }
			set { listBox.SelectedItem = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			get { return listBox.SelectedIndex; }
			set { listBox.SelectedIndex = value; }
		}

		[Category("ZalsaNia")]
		[DefaultValue(SelectionMode.One)]
		public SelectionMode SelectionMode
		{
			get { return listBox.SelectionMode; }
			set { listBox.SelectionMode = value; }
		}

		#endregion Properties

		#region Methods

		private static string GetIconText(OrderedListBoxIcon inIcon)
		{
			switch (inIcon)
			{
				case OrderedListBoxIcon.Up: return "\u25B2";
				case OrderedListBoxIcon.Down: return "\u25BC";
				case OrderedListBoxIcon.Add: return "+";
				case OrderedListBoxIcon.Remove: return "\u2715";
				default: return "\u2026";
			}
		}

		/// <summary>
		/// Moves the selected items one place up or down, or removes them, then raises <see cref="IconClick"/>.
		/// </summary>
		protected virtual void OnIconClick(OrderedListBoxIconClickEventArgs e)
		{
			List<int> lIndices = new List<int>();
			foreach (int lIndex in listBox.SelectedIndices)
			{
				lIndices.Add(lIndex);
			}
			if (IsMoveIcon(e.Icon) && lIndices.Count > 0)
			{
				int lStep = e.Icon == OrderedListBoxIcon.Up ? -1 : 1;
				if (lIndices[0] + lStep >= 0 && lIndices[lIndices.Count - 1] + lStep < listBox.Items.Count)
				{
					listBox.BeginUpdate();
					for (int i = lStep < 0 ? 0 : lIndices.Count - 1; i >= 0 && i < lIndices.Count; i -= lStep)
					{
						object lItem = listBox.Items[lIndices[i]];
						listBox.Items.RemoveAt(lIndices[i]);
						listBox.Items.Insert(lIndices[i] + lStep, lItem);
					}
					listBox.ClearSelected();
					foreach (int lIndex in lIndices)
					{
						listBox.SetSelected(lIndex + lStep, true);
					}
					listBox.EndUpdate();
				}
			}
			else if (e.Icon == OrderedListBoxIcon.Remove && lIndices.Count > 0)
			{
				List<object> lItems = new List<object>();
				for (int i = lIndices.Count - 1; i >= 0; i--)
				{
					lItems.Insert(0, listBox.Items[lIndices[i]]);
					listBox.Items.RemoveAt(lIndices[i]);
				}
				ItemRemoved?.Invoke(this, new ItemsEventArgs(lIndices, lItems));
			}
			IconClick?.Invoke(this, e);
		}

		private static bool IsMoveIcon(OrderedListBoxIcon inIcon)
		{
			return inIcon == OrderedListBoxIcon.Up || inIcon == OrderedListBoxIcon.Down;
		}

		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			SelectedIndexChanged?.Invoke(this, e);
		}

		#endregion Methods
	}
}
