/*
 * Provides a DataGridView check-box cell whose value is a CheckState, so it can hold checked,
 * unchecked or indeterminate rather than a plain bool. The CheckState property reads and writes
 * the cell's Value, and Checked is layered on top of it, so all three accessors share that one
 * stored value. DrawControl turns the current state plus the read-only and hover flags into a
 * visual-styles glyph state and draws it centred in the cell.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// DataGridViewCheckBoxCell able to manage 3 states
	/// </summary>
	public sealed class DataGridViewThreeStateCheckableCell : DataGridViewCheckableCell
	{
		#region Constructors

		public DataGridViewThreeStateCheckableCell()
			: base()
		{
		} 
		#endregion Constructors

		/// <summary>
		/// The value type is fixed to CheckState because the CheckState getter unboxes Value as
		/// that enum; assigning any other type throws.
		/// </summary>
		public override Type ValueType
		{
			get { return typeof(CheckState); }

			set { throw new ApplicationException("ValueType can only be System.Windows.Forms.CheckState."); }
		}

		public CheckState CheckState
		{
			get
			{
				// An unset cell reads as Unchecked; a Value of any type other than CheckState
				// makes the cast below throw InvalidCastException.
				if (this.Value == null)
				{
					return CheckState.Unchecked;
				}

				return (CheckState)this.Value;
			}

			set
			{
				this.Value = value;
			}
		}

		public override bool Checked
		{
			// Only Checked counts as true, so an Indeterminate cell reads false.
			get
			{
				return (this.CheckState == CheckState.Checked);
			}

			// Writing through Checked can only produce Checked or Unchecked, never Indeterminate.
			set
			{
				this.CheckState = value ? CheckState.Checked : CheckState.Unchecked;
			}
		}

		internal override void DrawControl(Graphics inGraphics, Rectangle inCellBounds)
		{
			// Each of the three states maps to Disabled when ReadOnly, else Hot while the mouse
			// hovers, else Normal; ReadOnly takes priority over hovering.
			CheckBoxState state = CheckBoxState.UncheckedNormal;

			switch (CheckState)
			{
				case CheckState.Checked:
					if (ReadOnly)
					{
						state = CheckBoxState.CheckedDisabled;
					}
					else
					{
						if (IsMouseHovering)
						{
							state = CheckBoxState.CheckedHot;
						}
						else
						{
							state = CheckBoxState.CheckedNormal;
						}
					}
					break;

				case CheckState.Indeterminate:
					if (ReadOnly)
					{
						state = CheckBoxState.MixedDisabled;
					}
					else
					{
						if (IsMouseHovering)
						{
							state = CheckBoxState.MixedHot;
						}
						else
						{
							state = CheckBoxState.MixedNormal;
						}
					}
					break;

				case CheckState.Unchecked:
					if (ReadOnly)
					{
						state = CheckBoxState.UncheckedDisabled;
					}
					else
					{
						if (IsMouseHovering)
						{
							state = CheckBoxState.UncheckedHot;
						}
						else
						{
							state = CheckBoxState.UncheckedNormal;
						}
					}
					break;
			}

			// The glyph is measured once in its unchecked form and used to centre every state;
			// with a 100x20 cell and a 13x13 glyph the offset is (43, 3), using integer division.
			Size size = CheckBoxRenderer.GetGlyphSize(inGraphics, CheckBoxState.UncheckedNormal);

			Tools.DrawCheckBox(inGraphics,
				new Point(
					inCellBounds.Left + (inCellBounds.Width - size.Width) / 2,
					inCellBounds.Top + (inCellBounds.Height - size.Height) / 2),
				state);
		}
	}
}
