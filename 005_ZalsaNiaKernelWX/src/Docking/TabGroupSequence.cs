/*
 * Lays out its parts along one axis by percentage Space shares, keeping one ResizeBar between each
 * pair of neighbouring parts. Insert, Remove and Replace change the parts and their shares, then
 * call PerformLayout on the inner control, whose OnLayout runs RepositionChildren to set every
 * bound. A dragged bar reports through IResizableControl: StartResizeOperation limits the drag so
 * both neighbours keep MinimumLength pixels, and EndResizeOperation moves share from one neighbour
 * to the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Parts of the document groups side by side (Horizontal) or one above the other (Vertical),
	/// each taking its <see cref="TabGroupBase.Space"/> share, with bars between them to move the
	/// shares.
	/// </summary>
	internal sealed class TabGroupSequence : TabGroupBase, IResizableControl
	{
		[ToolboxItem(false)]
		private sealed class SequenceControl : Control
		{
			private TabGroupSequence sequence;

			public SequenceControl(TabGroupSequence inSequence)
			{
				sequence = inSequence;
			}

			/// <summary>
			/// Any layout of this control, from a resize or from PerformLayout, places the
			/// sequence's parts and bars again.
			/// </summary>
			protected override void OnLayout(LayoutEventArgs levent)
			{
				base.OnLayout(levent);
				sequence.RepositionChildren();
			}
		}

		/// <summary>
		/// Pixels each of the two parts beside a dragged bar keeps.
		/// </summary>
		private const int MinimumLength = 40;

		private Orientation orientation;
		private List<TabGroupBase> children;
		private List<ResizeBar> bars;
		private SequenceControl control;

		public TabGroupSequence(TabbedGroups inTabbedGroups, TabGroupSequence inParent, Orientation inOrientation)
			: base(inTabbedGroups, inParent)
		{
			orientation = inOrientation;
			children = new List<TabGroupBase>();
			bars = new List<ResizeBar>();
			control = new SequenceControl(this);
		}

		/// <summary>How the parts follow each other; set only while the sequence has one part, which has no bars.</summary>
		public Orientation Orientation
		{
			get { return orientation; }
			internal set { orientation = value; }
		}

		public int Count
		{
			get { return children.Count; }
		}

		public TabGroupBase this[int inIndex]
		{
			get { return children[inIndex]; }
		}

		public override Control GroupControl
		{
			get { return control; }
		}

		public int IndexOf(TabGroupBase inChild)
		{
			return children.IndexOf(inChild);
		}

		/// <summary>Inserts the part at inIndex; it takes an equal share, the others giving it up in proportion.</summary>
		public void Insert(int inIndex, TabGroupBase inChild)
		{
			inChild.Parent = this;
			// Example: two parts at 50 each, a third inserted: share is 100/3, about 33.33, and
			// each old part becomes 50 * 66.67 / 100, about 33.33, so shares summing to 100 still
			// do.
			decimal share = 100M / (children.Count + 1);
			foreach (TabGroupBase child in children)
				child.Space = child.Space * (100M - share) / 100M;
			inChild.Space = share;
			children.Insert(inIndex, inChild);
			control.Controls.Add(inChild.GroupControl);
			UpdateBars();
			control.PerformLayout();
		}

		/// <summary>Takes the part out; the others share its space.</summary>
		public void Remove(TabGroupBase inChild)
		{
			// A part not in the sequence is ignored.
			if (!children.Remove(inChild))
				return;
			Tools.RemoveControl(control, inChild.GroupControl);
			decimal total = 0M;
			foreach (TabGroupBase child in children)
				total += child.Space;
			foreach (TabGroupBase child in children)
				child.Space = total > 0M ? child.Space * 100M / total : 100M / children.Count;
			UpdateBars();
			control.PerformLayout();
		}

		/// <summary>Puts inNew in the place and share of inOld.</summary>
		public void Replace(TabGroupBase inOld, TabGroupBase inNew)
		{
			int index = children.IndexOf(inOld);
			Tools.RemoveControl(control, inOld.GroupControl);
			inNew.Parent = this;
			inNew.Space = inOld.Space;
			// The count of parts is unchanged, so the bars stay as they are.
			children[index] = inNew;
			control.Controls.Add(inNew.GroupControl);
			control.PerformLayout();
		}

		private void UpdateBars()
		{
			// Keeps exactly one bar fewer than there are parts, dropping and disposing surplus
			// bars from the end; new bars take the current orientation, and existing bars keep
			// theirs.
			while (bars.Count > Math.Max(0, children.Count - 1))
			{
				ResizeBar bar = bars[bars.Count - 1];
				bars.RemoveAt(bars.Count - 1);
				Tools.RemoveControl(control, bar);
				bar.Dispose();
			}
			while (bars.Count < children.Count - 1)
			{
				ResizeBar bar = new ResizeBar(orientation, this);
				bars.Add(bar);
				control.Controls.Add(bar);
			}
		}

		private void RepositionChildren()
		{
			Rectangle area = control.ClientRectangle;
			int vector = ResizeBarVector;
			bool horizontal = orientation == Orientation.Horizontal;
			// Bars take their fixed width out of the length first; the parts share the rest.
			int length = (horizontal ? area.Width : area.Height) - bars.Count * vector;
			int position = 0;
			int used = 0;
			for (int i = 0; i < children.Count; i++)
			{
				// Each part but the last gets its share truncated to whole pixels, and the last
				// takes what is left. Example: width 204, two parts at 50, one bar of 4: length
				// 200, first part 0..100, bar 100..104, second part 104..204.
				int childLength = i == children.Count - 1 ? Math.Max(0, length - used) : (int)(length * children[i].Space / 100M);
				used += childLength;
				children[i].GroupControl.Bounds = horizontal
					? new Rectangle(position, 0, childLength, area.Height)
					: new Rectangle(0, position, area.Width, childLength);
				position += childLength;
				if (i < bars.Count)
				{
					bars[i].Bounds = horizontal
						? new Rectangle(position, 0, vector, area.Height)
						: new Rectangle(0, position, area.Width, vector);
					position += vector;
				}
			}
		}

		#region IResizableControl

		public Color ResizeBarColor
		{
			get { return SystemColors.Control; }
		}

		public int ResizeBarVector
		{
			get { return 4; }
		}

		public Color BackgroundColor
		{
			get { return SystemColors.Control; }
		}

		public bool CanBeResized(ResizeBar bar)
		{
			return true;
		}

		public bool StartResizeOperation(ResizeBar bar, ref Rectangle screenBoundary)
		{
			// Bar i lies between parts i and i + 1.
			int index = bars.IndexOf(bar);
			Control before = children[index].GroupControl;
			Control after = children[index + 1].GroupControl;
			Rectangle first = before.RectangleToScreen(before.ClientRectangle);
			Rectangle second = after.RectangleToScreen(after.ClientRectangle);
			// The bar may travel from MinimumLength past the start of the part before it to
			// MinimumLength short of the end of the part after it.
			screenBoundary = orientation == Orientation.Horizontal
				? Rectangle.FromLTRB(first.Left + MinimumLength, first.Top, second.Right - MinimumLength, first.Bottom)
				: Rectangle.FromLTRB(first.Left, first.Top + MinimumLength, first.Right, second.Bottom - MinimumLength);
			return true;
		}

		public void EndResizeOperation(ResizeBar bar, int delta)
		{
			int index = bars.IndexOf(bar);
			int length = (orientation == Orientation.Horizontal ? control.ClientSize.Width : control.ClientSize.Height) - bars.Count * ResizeBarVector;
			if (index < 0 || length <= 0)
				return;
			// Pixels become percent of the length without bars: length 200 and delta 20 move 10
			// percent, clamped so neither share drops below zero.
			decimal moved = 100M * delta / length;
			moved = Math.Max(-children[index].Space, Math.Min(children[index + 1].Space, moved));
			children[index].Space += moved;
			children[index + 1].Space -= moved;
			control.PerformLayout();
		}

		#endregion
	}
}
