using System;
using System.ComponentModel;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Drawing;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Base class for very simple to use ComboBox that are not editable controls in a <see cref="DataGridView" />.
	/// </summary>
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
	public abstract partial class DataGridViewPresettableComboBox<EditingValueTypeT, CellTypeT> : DataGridViewPresettableEditingControl<DataGridViewEditingColumn, CellTypeT, EditingValueTypeT>, IComboBoxOwner
		where CellTypeT : IDataGridViewCell
	{
		/// <summary>
		/// Created lazily through the ComboBox property; stays null until the control is entered,
		/// edited, or a member that reads ComboBox is used.
		/// </summary>
		private ComboBox _ComboBox = null;
		private bool _SelectsAllOnEnter = true;
		private ComboBoxStyle _DropDownStyle = ComboBoxStyle.DropDown;
		/// <summary>
		/// Re-entrancy guard so that layout changes made inside UpdateControls do not start a
		/// nested update.
		/// </summary>
		private bool _UpdatingControls = false;
		
		private bool _ReadOnly = false;
		/// <summary>
		/// -1 means OnCreateControl has not run yet; UpdateControls does nothing until a real width
		/// has been recorded.
		/// </summary>
		private int _LastWidth = -1;
		private bool _FitsToTextLength = false;
		private bool _IgnoresComboBoxValueChanged;
		private Color _DisabledBackColor;
		private Color _DisabledForeColor;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataGridViewPresettableComboBox" /> class.
		/// </summary>
		public DataGridViewPresettableComboBox()
		{
		}
		
		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size( 120, 21 );
			}
		}
		//=================================================================
		/// <summary>
		/// Gets the underlying ComboBox.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected ComboBox ComboBox
		{
			get
			{
				// Reading this property creates the combo box as a side effect, so callers that
				// only need to test for it should use IsComboBoxCreated.
				if (_ComboBox == null)
				{
					SuspendLayout();
					CreateComboBox();
					ResumeLayout(false);
				}
				return _ComboBox;
			}
		}
		/// <summary>
		/// Gets a <see cref="bool" /> indicating if combobox was created.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected bool IsComboBoxCreated
		{
			get
			{
				return _ComboBox != null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control, and its underlying combobox, cause validation to be performed on any controls that require validation when they receive focus.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
				// The combo box may not exist yet; CreateComboBoxRaw copies CausesValidation when
				// it does get created.
				if (_ComboBox != null)
					_ComboBox.CausesValidation = value;
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal ComboBoxStyle DropDownStyle
		{
			get
			{
				return _DropDownStyle;
			}
			set
			{
				if (_DropDownStyle == value)
					return;

				ComboBoxStyle oldStyle = _DropDownStyle;
				_DropDownStyle = value;

				// DropDownList needs the child right away because the passive text box drawing is
				// skipped for that style; Simple drops the child entirely. Changing to DropDown
				// creates nothing.
				switch (_DropDownStyle)
				{
					case ComboBoxStyle.DropDownList:
						// The overload with a flag still returns early when the combo box already
						// exists, so an existing child keeps its old style here.
						CreateComboBox( false );
						break;
					
					case ComboBoxStyle.Simple:
						DisposeComboBox();
						break;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get
			{
				if (IsComboBoxCreated)
				{
					// An out-of-range index is treated as no selection, so the text reads as empty
					// instead of a stale entry.
					if (_ComboBox.SelectedIndex >= _ComboBox.Items.Count)
						return string.Empty;

					return _ComboBox.Text;
				}
				else
				{
					return base.Text;
				}
			}
			set
			{
				// base.Text is always set, so the value survives when the combo box is disposed
				// and is copied into the next one that gets created.
				base.Text = value;
				if (IsComboBoxCreated)
				{
					_ComboBox.Text = value;
					
					// An empty or null text also clears the selection; setting Text alone can
					// leave a list item selected.
					if ((value == null) || (value == ""))
						_ComboBox.SelectedItem = null;
				}
				// The passive text box is painted from Text, so it has to be repainted when it is
				// not being edited.
				if (!IsEdited)
					Invalidate();
			}
		}

		/// <summary>
		/// Gets a <see cref="bool" /> that indicates if the control is empty (i.e. Text == string.Empty).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsEmpty
		{
			get
			{
				return string.IsNullOrEmpty( Text );
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected bool SelectsAllOnEnter
		{
			get
			{
				return _SelectsAllOnEnter;
			}
			set
			{
				_SelectsAllOnEnter = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the text in the text portion is read-only.
		/// </summary>
		[Category( "ZalsaNia" )]
		[Description( "Tells or sets whether the text in the text portion is read-only." )]
		[DefaultValue( false )]
		public bool ReadOnly
		{
			get
			{
				return _ReadOnly;
			}
			set
			{
				if ( _ReadOnly == value )
					return;

				_ReadOnly = value;
				if (IsComboBoxCreated)
					_ComboBox.ReadOnly = value;
				// Read-only mode switches to Simple, which disposes the combo box. Clearing
				// ReadOnly later does not bring back the earlier style.
				if ( _ReadOnly )
				{
					DropDownStyle = ComboBoxStyle.Simple;
				}
			}
		}

		/// <summary>
		/// Gets the default height of this control.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int DefaultHeight
		{
			get
			{
				return ZalsaNia.Kernel.WX.Controls.ComboBox.DefaultHeight;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool FitsToTextLength
		{
			get
			{
				return _FitsToTextLength;
			}
			set
			{
				_FitsToTextLength = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected int SelectedIndex
		{
			get
			{
				return ComboBox.SelectedIndex;
			}
			set
			{
				// The items are refreshed first, so the index or item refers to the current list
				// and not to the one from the last drop-down.
				UpdateComboBoxItems();
				ComboBox.SelectedIndex = value;
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected object SelectedItem
		{
			get
			{
				return ComboBox.SelectedItem;
			}
			set
			{
				UpdateComboBoxItems();
				ComboBox.SelectedItem = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal bool IgnoresComboBoxValueChanged
		{
			get
			{
				return _IgnoresComboBoxValueChanged;
			}
			set
			{
				_IgnoresComboBoxValueChanged = value;
			}
		}

		/// <summary>
		/// Gets the size, in pixels, of the ComboBox borders.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal virtual int BorderWidth
		{
			get
			{
				return 0;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool DrawsPassiveComboBox
		{
			get
			{
				return true;
			}
		}
		//=================================================================
		/// <summary>
		/// Gets or sets a value indicating whether the items in the combo box are sorted.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSorted
		{
			get
			{
				return ComboBox.Sorted;
			}
			set
			{
				ComboBox.Sorted = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Color BackColor
		{
			get
			{
				return ComboBox.BackColor;
			}
			set
			{
				// Transparent is ignored and Empty means the default edit background, so the combo
				// box always gets an opaque color.
				if ( value == Color.Transparent )
					return;

				if ( value == Color.Empty )
					ComboBox.BackColor = Colors.ControlEditBackgroundColor;
				else
					ComboBox.BackColor = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color DisabledBackColor
		{
			get
			{
				return _DisabledBackColor;
			}
			set
			{
				_DisabledBackColor = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color DisabledForeColor
		{
			get
			{
				return _DisabledForeColor;
			}
			set
			{
				_DisabledForeColor = value;
			}
		}
		//End_Of_File
	}
}
