/*
 * Runs the inner ComboBox once the control is live. The combo is created lazily, when the control
 * is entered or editing begins. UpdateControls lays it over the whole client area or parks it just
 * off the left edge, and OnPaintBackground draws a passive text box in its place while it is
 * parked. Layout stays inert until OnCreateControl records _LastWidth, and after that SizeChanged
 * re-runs it only when the width changes. Text and selection changes in the combo mark the grid
 * cell dirty, refresh the error state or trigger validation, and the dropdown's items are merged
 * with the list GetComboBoxItems returns each time it opens.
 */
using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Drawing;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using ZalsaNia.Kernel.SX.Diagnostics;

namespace ZalsaNia.Kernel.WX.Controls
{
	partial class DataGridViewPresettableComboBox<EditingValueTypeT, CellTypeT>
	    where CellTypeT : IDataGridViewCell
	{
		/// <summary>
		/// Clears this editing control of any value and removes the items in the dropdown.
		/// </summary>
		public virtual void ClearAll()
		{
			Clear();
			// Testing IsComboBoxCreated keeps ClearAll from creating a combo through the ComboBox
			// getter only to empty it.
			if (IsComboBoxCreated)
				_ComboBox.Items.Clear();
		}
		
		/// <summary>
		/// Lets the framework know that this control scales its children.
		/// </summary>
		protected override bool ScaleChildren
		{
			get
			{
				// Returning false keeps the framework from scaling child controls; ScaleControl
				// below scales the combo itself.
				return false;
			}
		}

		/// <summary>
		/// Performs the work of scaling the entire control and any child controls.
		/// </summary>
		/// <param name="factor">The factor by which the height and width of the control will be scaled.</param>
		/// <param name="specified">A <see cref="T:System.Windows.Forms.BoundsSpecified" /> value that specifies the bounds of the control to use when defining its size and position.</param>
		protected override void ScaleControl( SizeF factor, BoundsSpecified specified )
		{
			// DropDownList is only a placeholder for "nothing to restore"; the temporary swap and
			// the restore happen only for Simple.
			ComboBoxStyle dropDownStyle = ComboBoxStyle.DropDownList;
			if (IsComboBoxCreated)
			{
				dropDownStyle = ComboBox.DropDownStyle;
				// A Simple combo is scaled under the DropDown style, and Simple is put back after
				// SetBounds.
				if (dropDownStyle == ComboBoxStyle.Simple)
				{
					ComboBox.DropDownStyle = ComboBoxStyle.DropDown;
				}
				ComboBox.Scale( factor );
			}
			
			Point location = Location;
			// Coordinates are scaled and truncated; for example, (10, 20) with factor (1.5, 1.25)
			// becomes (15, 25).
			location.X = (int) (location.X * factor.Width );
			location.Y = (int) (location.Y * factor.Height );
			
			// Only the width scales, so 120 at factor 1.5 becomes 180; the height is reset to
			// DefaultHeight instead of being scaled.
			SetBounds( location.X, location.Y, (int) (Width * factor.Width ), DefaultHeight, BoundsSpecified.All );
			
			if (IsComboBoxCreated)
			{
				if (dropDownStyle == ComboBoxStyle.Simple)
				{
					ComboBox.DropDownStyle = dropDownStyle;
				}
			}
		}

		protected void UpdateControls()
		{
			// The flag stops a nested call while a pass is already running.
			if (_UpdatingControls)
				return;
			
			// _LastWidth stays -1 until OnCreateControl runs outside design mode, so no layout
			// happens before that.
			if (_LastWidth == -1)
				return;
			
			_UpdatingControls = true;

			SuspendLayout();
			UpdateControlsRaw();
			ResumeLayout( true );

			_UpdatingControls = false;
		}

		protected virtual void UpdateControlsRaw()
		{
			// Borders count on both sides; with the default BorderWidth of 0 the height equals
			// DefaultHeight.
			Height = DefaultHeight + ( 2 * BorderWidth );
			
			if (!IsComboBoxCreated)
				return;

			// While editing, or in DropDownList mode, the combo fills the control and stretches
			// with it through the Right anchor. Otherwise it is moved left by its own width so it
			// sits outside the visible area and the passive drawing shows instead.
			if (IsEdited || DropDownStyle == ComboBoxStyle.DropDownList)
			{
				ComboBox.SetBounds( 0, 0, Width, Height, BoundsSpecified.All );
				ComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			}
			else
			{
				ComboBox.Left = -ComboBox.Width;
				ComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			
			// Design-time instances skip this setup, so _LastWidth stays -1 and UpdateControls
			// never lays anything out.
			if (IsDesigned)
				return;
			
			_LastWidth = Width;
			
			UpdateControls();
			
			SizeChanged += new EventHandler( DataGridViewPresettableComboBox_SizeChanged );
		}

		private void DataGridViewPresettableComboBox_SizeChanged( object sender, EventArgs e )
		{
			// Changes that affect only the height trigger no layout.
			if (Width == _LastWidth)
				return;
			
			_LastWidth = Width;

			UpdateControls();
		}

		protected virtual string FormatPassiveText( object inValue )
		{
			if (inValue == null)
				return string.Empty;
			else
				return inValue.ToString();
		}

		protected override void OnPaintBackground( PaintEventArgs e )
		{
			base.OnPaintBackground( e );
			
			if (!DrawsPassiveComboBox)
				return;
			
			// This condition is the same one under which UpdateControlsRaw parks the combo
			// off-screen.
			if ( !IsEdited && ( DropDownStyle != ComboBoxStyle.DropDownList ) )
			{
				TextBoxState state;
				if (Enabled)
					state = TextBoxState.Normal;
				else
					state = TextBoxState.Disabled;
				
				SolidBrush backColorBrush = new SolidBrush( BackColor );
				SolidBrush foreColorBrush = new SolidBrush( ForeColor );
				// Disabled colours left empty fall back to LightGray for the background and to RGB
				// (125, 125, 125) for the text.
				SolidBrush disabledBackColorBrush = new SolidBrush( DisabledBackColor.IsEmpty ? Color.LightGray : DisabledBackColor );
				SolidBrush disabledForeColorBrush = new SolidBrush( DisabledForeColor.IsEmpty ? Color.FromArgb(125, 125, 125) : DisabledForeColor );

				TextBox.DrawTextBox( e.Graphics, ClientRectangle, Text, Font, state, backColorBrush, foreColorBrush, disabledBackColorBrush, disabledForeColorBrush );

				backColorBrush.Dispose();
				foreColorBrush.Dispose();
				disabledBackColorBrush.Dispose();
				disabledForeColorBrush.Dispose();
			}
		}

		protected override void OnSizeChanged( EventArgs e )
		{
			base.OnSizeChanged( e );
			// Repaints the passive text box at its new size.
			Invalidate();
		}

		protected override void OnEnter( EventArgs e )
		{
			base.OnEnter( e );
			
			if (IsDesigned)
				return;
			
			// The combo is created here if it is missing; SelectText runs both before and after it
			// takes focus.
			CreateComboBox();
			
			SelectText();
			ComboBox.Select();
			SelectText();
		}

		protected override void OnValueChanged( EventArgs e )
		{
			base.OnValueChanged( e );
			
			SelectText();
		}

		private void SelectText()
		{
			if (!IsComboBoxCreated)
				return;
			
			int start, length;
			GetTextSelection( out start, out length );
			// Either part equal to -1 means there is nothing to apply. By default GetTextSelection
			// returns -1 unless SelectsAllOnEnter is set, and then the text "abc" gives (0, 3).
			if (start == -1 || length == -1)
				return;


			ComboBox.SetLastSelect( start, length );
		}

		protected virtual void GetTextSelection( out int outStart, out int outLength )
		{
			outStart = -1;
			outLength = -1;
			
			if (SelectsAllOnEnter)
			{
				outStart = 0;
				outLength = Text.Length;
			}
		}

		protected override void OnIsEditedChanged( EventArgs e )
		{
			base.OnIsEditedChanged( e );
			
			if (IsDesigned)
				return;
			
			if (IsEdited)
			{
				// The combo is created only when editing starts; UpdateControls runs in both cases
				// to fill or park it.
				CreateComboBox();
			}

			UpdateControls();
		}
		
		protected virtual void ComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Setting IgnoresComboBoxValueChanged lets code change the combo without triggering
			// error updates, validation or dirty marking.
			if ( IsDesigned || IgnoresComboBoxValueChanged )
				return;
			
			UpdateCurrentError();
			// The base OnValidated calls UpdateValue outside design mode, so picking an item
			// commits the value.
			OnValidated( EventArgs.Empty );
		}
		
		protected virtual void ComboBox_TextChanged( object sender, EventArgs e )
		{
			if ( IsDesigned || IgnoresComboBoxValueChanged )
				return;
			
			if (FitsToTextLength)
			{
				using (Graphics g = CreateGraphics())
				{
					// With a text 150 px wide and a combo 120 px wide, the control grows by 30 px,
					// but only if 150 is below MaximumSize.Width minus ComboBox.Left.
					int textLength = g.MeasureString( Text, Font ).ToSize().Width;
					if (ComboBox.Width < textLength)
					{
						if (textLength < MaximumSize.Width - ComboBox.Left)
						{
							SuspendLayout();
							Width = Width + (textLength - ComboBox.Width);
							UpdateControls();
							ResumeLayout( true );
						}
					}
				}
			}

			// The current cell is marked dirty only when the control is hosted in a grid.
			if ( DataGridView != null )
				DataGridView.NotifyCurrentCellDirty( true );

			UpdateCurrentError();

			// The passive box shows Text, so it is repainted when not being edited.
			if ( !IsEdited )
				Invalidate( false );
		}

		private void ComboBox_DropDown( object sender, EventArgs e )
		{
		    UpdateComboBoxItems();
	    }

		protected internal void UpdateComboBoxItems()
		{
			ComboBox.BeginUpdate();

			// The selection is captured before the merge so it can be reapplied to a re-added
			// item.
			string selectedItem = ComboBox.SelectedItem as string;

			List<string> items = new List<string>();

			GetComboBoxItems( items );
			for (int i = 0; i < items.Count;++i )
			{
				string item = items[ i ];

				// Entries that differ at position i are removed until a match appears or the list
				// runs short. For example, a combo holding [a, x, b] that should hold [a, b] keeps
				// a, removes x, then matches b.
				while ( ComboBox.Items.Count > i && item != (string) ComboBox.Items[ i ] )
					ComboBox.Items.RemoveAt( i );
				
				if ( ComboBox.Items.Count <= i || item != (string) ComboBox.Items[ i ] )
				{
					ComboBox.Items.Add( item );
					
					// Only newly appended items restore the old selection; entries kept in place
					// are left untouched.
					if ( item == selectedItem )
						ComboBox.SelectedIndex = i;
				}
			}
			// Any surplus entries past the wanted count are removed from the end.
			for ( int i = ComboBox.Items.Count - 1; i >= items.Count; --i )
			{
				ComboBox.Items.RemoveAt( i );
			}
			
			ComboBox.EndUpdate();
		}

		/// <summary>
		/// Subclasses fill the list, and its order becomes the dropdown's order.
		/// </summary>
		protected abstract void GetComboBoxItems( List<string> ioItems );
	
		/// <summary>
		/// Reading through the interface uses the ComboBox getter, which creates the combo if it
		/// does not exist.
		/// </summary>
		ComboBox IComboBoxOwner.ComboBox
		{
			get
			{
				return ComboBox;
			}
		}

		bool IComboBoxOwner.DrawsPassiveComboBox
		{
			get
			{
				return DrawsPassiveComboBox;
			}
		}
		
		string IComboBoxOwner.FormatPassiveText( object inValue )
		{
			return FormatPassiveText( inValue );
		}
		
		/// <summary>
		/// Initializes the control from a template control.
		/// </summary>
		public override void InitializeFromTemplate( System.Windows.Forms.Control inTemplateControl )
		{
			base.InitializeFromTemplate( inTemplateControl );

			// The template must be of this exact closed generic type or derive from it.
			DataGridViewPresettableComboBox<EditingValueTypeT, CellTypeT> template = inTemplateControl as DataGridViewPresettableComboBox<EditingValueTypeT, CellTypeT>;
			if (template == null)
				throw new Exception( "Template control must inherit from DataGridViewPresettableComboBox." );

			// The base call has already copied the colours and the preset and required flags.
			DropDownStyle = template.DropDownStyle;
			SelectsAllOnEnter = template.SelectsAllOnEnter;
		}
		//End_Of_File
	}
}
