using System;
using System.ComponentModel;
using ZalsaNia.Kernel.WX.Drawing;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;

namespace ZalsaNia.Kernel.WX.Controls
{
	partial class DataGridViewPresettableComboBox<EditingValueTypeT, CellTypeT>
	    where CellTypeT : IDataGridViewCell
	{
		/// <summary>
		/// Forces the creation of the combobox associated with this control.
		/// </summary>
		protected void CreateComboBox()
		{
			
			CreateComboBox( true );
		}

		/// <summary>
		/// Forces the creation of the combobox associated with this control. It is recommended to check whether the
		/// handle has already been created before calling this method.
		/// </summary>
		protected void CreateComboBox( bool inCheckNotCreatedBeforeOnCreateControl )
		{
			if (_ComboBox != null)
				return;
			
			CreateComboBoxRaw();
		}

		protected virtual void CreateComboBoxRaw()
		{
			SuspendLayout();

			_ComboBox = new ComboBox();
			// The child starts 20 pixels past the right edge and at a fixed 200x21;
			// UpdateControlsRaw later either fits it to the control or moves it off to the left.
			_ComboBox.Name = "comboBox";
			// The owning control handles errors and presetting, so the inner combo box must not do
			// either.
			_ComboBox.ManagesCurrentError = false;
			_ComboBox.MaxDropDownItems = 10;
			_ComboBox.PresetsValue = false;
			_ComboBox.ReadOnly = ReadOnly;
			_ComboBox.Size = new Size( 200, 21 );
			_ComboBox.TabStop = false;
			_ComboBox.Text = base.Text;
			_ComboBox.Left = Right + 20;
			_ComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			_ComboBox.AutoCompleteMode = AutoCompleteMode.None;
			_ComboBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
			// The Disposed handler throws if the child is disposed while still referenced, so
			// DisposeComboBox has to unhook it before disposing.
			_ComboBox.Disposed += new EventHandler( ComboBox_Disposed );
			_ComboBox.TextChanged += new EventHandler( ComboBox_TextChanged );
			_ComboBox.CausesValidation = CausesValidation;
			
			Controls.Add( _ComboBox );
			// This goes after Controls.Add because UpdateDropDownStyle hooks the DropDown and
			// SelectedIndexChanged handlers that match the current style.
			UpdateDropDownStyle();

			ResumeLayout( false );
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="DataGridViewPresettableComboBox" />
		/// and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				DisposeComboBox();
			}
			
			base.Dispose( disposing );
		}
		
		private void DisposeComboBox()
		{
			if (_ComboBox == null)
				return;
			
			// All handlers are removed before Dispose and the field is cleared afterwards, so
			// ComboBox_Disposed sees null and does not throw.
			_ComboBox.Disposed -= new EventHandler( ComboBox_Disposed );
			_ComboBox.DropDown -= new EventHandler( ComboBox_DropDown );
			_ComboBox.SelectedIndexChanged -= new EventHandler( ComboBox_SelectedIndexChanged );
			_ComboBox.TextChanged -= new EventHandler( ComboBox_TextChanged );
			_ComboBox.Dispose();
			_ComboBox = null;
		}
		
		private void ComboBox_Disposed( object sender, EventArgs e )
		{
			if (_ComboBox != null)
				throw new Exception( "ComboBox cannot be disposed before its parent." );
		}
		
		private void UpdateDropDownStyle()
		{
			if (!IsComboBoxCreated)
				return;
			
			// Each call adds handlers for DropDown and DropDownList, so it has to run only once
			// for each combo box, or the handlers fire twice.
			ComboBox.DropDownStyle = DropDownStyle;
			switch ( DropDownStyle )
			{
				case ComboBoxStyle.DropDown:
					ComboBox.SelectedIndexChanged += new EventHandler( ComboBox_SelectedIndexChanged );
					ComboBox.DropDown += new EventHandler( ComboBox_DropDown );
					break;
				
				case ComboBoxStyle.DropDownList:
					ComboBox.SelectedIndexChanged += new EventHandler( ComboBox_SelectedIndexChanged );
					ComboBox.DropDown += new EventHandler( ComboBox_DropDown );
					break;
				
				case ComboBoxStyle.Simple:
					ComboBox.SelectedIndexChanged -= new EventHandler( ComboBox_SelectedIndexChanged );
					ComboBox.DropDown -= new EventHandler( ComboBox_DropDown );
					break;
			}
		}

		//End_Of_File
	}
}
