/*
 * Base for grid editing controls. It holds the hosting grid, the row index and the value-changed
 * flag that the editing-control members expose, converts between the grid's formatted value and
 * the typed Value through FormatValue and ParseValue, and copies shared settings from a template
 * control. Validation commits an edit through the abstract UpdateValue, and when the grid wants
 * Tab or Return the parent container is validated first.
 */
using System;
using System.ComponentModel;
using ZalsaNia.Kernel.WX.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Base class for extended <see cref="System.Windows.Forms.DataGridViewEditingControl" />.
	/// </summary>
	[ToolboxItem( false )]
	public abstract partial class DataGridViewPresettableEditingControl<ColumnTypeT, CellTypeT, EditingValueTypeT> : PresettableEditingControl<EditingValueTypeT>, IDataGridViewGenericEditingControl
		where ColumnTypeT : IDataGridViewColumn
		where CellTypeT : IDataGridViewCell
	{
		/// <summary>
		/// Set only through EditingControlDataGridView and read back by the protected DataGridView
		/// property.
		/// </summary>
		private DataGridView _DataGridView;
		private int _RowIndex;
		/// <summary>
		/// Only stored and returned; no logic here reads it.
		/// </summary>
		private bool _EditingControlValueChanged;
		/// <summary>
		/// Recorded by InitializeFromTemplate and exposed through TemplateControl.
		/// </summary>
		private Control _TemplateControl;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DataGridViewPresettableEditingControl" /> class.
		/// </summary>
		public DataGridViewPresettableEditingControl()
		{
		}
		//=================================================================
		/// <summary>
		/// Updates the value of this editing control.
		/// </summary>
		public abstract void UpdateValue();

		/// <summary>
		/// Gets the DataGridView behind this editing control.
		/// </summary>
		protected DataGridView DataGridView
		{
			get
			{
				return _DataGridView;
			}
		}
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Validated" /> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected override void OnValidated( EventArgs e )
		{
			// UpdateValue runs before the base raises Validated, so handlers see the committed
			// value; it is skipped at design time.
			if ( !IsDesigned )
				UpdateValue();
			
			base.OnValidated( e );
		}
		/// <summary>
		/// Gets the System.Type of the edited value (same as <typeparamref name="EditingValueTypeT" /> by default).
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual Type EditingValueType
		{
			get
			{
				return typeof(EditingValueTypeT);
			}
		}
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual object EditingValue
		{
			get
			{
				return Value;
			}
			set
			{
				// A boxed value of another type throws InvalidCastException; null throws when
				// EditingValueTypeT is a value type.
				Value = (EditingValueTypeT) value;
			}
		}
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual Type CellType
		{
			get
			{
				return typeof(CellTypeT);
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual Type ColumnType
		{
			get
			{
				return typeof(ColumnTypeT);
			}
		}
		/// <summary>
		/// Initializes the control from a template control.
		/// </summary>
		public virtual void InitializeFromTemplate( System.Windows.Forms.Control inTemplateControl )
		{
			// A template with different generic arguments fails this cast and causes the exception
			// below.
			DataGridViewPresettableEditingControl<ColumnTypeT, CellTypeT, EditingValueTypeT> template = inTemplateControl as DataGridViewPresettableEditingControl<ColumnTypeT, CellTypeT, EditingValueTypeT>;
			if (template == null)
				throw new Exception( "Template control must inherit from DataGridViewPresettableEditingControl." );

			_TemplateControl = template;

			// Only the colours and the preset and required flags are copied; derived overrides add
			// their own settings after calling this.
			BackColor = template.BackColor;
			ForeColor = template.ForeColor;
			PresetsValue = template.PresetsValue;
			RequiresValue = template.RequiresValue;
		}
		
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Control TemplateControl
		{
			get
			{
				return _TemplateControl;
			}
		}
		//=================================================================
		#region IDataGridViewEditingControl Members

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual System.Windows.Forms.DataGridView EditingControlDataGridView
		{
			get
			{
				return _DataGridView;
			}
			set
			{
				// The as cast stores null for a grid that is not this DataGridView type, yet
				// TabStop is still turned off for any non-null grid.
				_DataGridView = value as DataGridView;
				if ( value != null )
					TabStop = false;
			}
		}
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual object EditingControlFormattedValue
		{
			get
			{
				// The getter formats the typed value for the grid, and the setter parses the
				// grid's value back through EditingValue.
				return FormatValue( EditingValue );
			}
			set
			{
				EditingValue = ParseValue( value );
			}
		}
		public virtual object GetEditingControlFormattedValue( DataGridViewDataErrorContexts inContext )
		{
			return EditingControlFormattedValue;
		}
		public virtual bool EditingControlWantsInputKey( Keys inKeyData, bool inDataGridViewWantsInputKey )
		{
			// When the grid wants the key, false lets the grid handle it, and Tab or Return first
			// validate the container. The comparison is exact, so Shift+Tab carries a modifier and
			// does not match. Keys the grid does not want go to this control.
			if ( inDataGridViewWantsInputKey )
			{
				if (( inKeyData == Keys.Tab )||( inKeyData == Keys.Return ))
				{
					ValidateParentContainer();
				}
			}
			else
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Intentionally does nothing; no selection is prepared here.
		/// </summary>
		public virtual void PrepareEditingControlForEdit( bool inSelectAll )
		{
		}
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual bool RepositionEditingControlOnValueChange
		{
			get
			{
				// False tells the grid not to reposition the control when the value changes.
				return false;
			}
		}
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int EditingControlRowIndex
		{
			get
			{
				return _RowIndex;
			}
			set
			{
				_RowIndex = value;
			}
		}
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Cursor EditingPanelCursor
		{
			get
			{
				return Cursor;
			}
		}
		/// <summary>
		/// Cell styles are not applied; derived classes can override this.
		/// </summary>
		public virtual void ApplyCellStyleToEditingControl( System.Windows.Forms.DataGridViewCellStyle inDataGridViewCellStyle )
		{
		}
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool EditingControlValueChanged
		{
			get
			{
				return _EditingControlValueChanged;
			}
			set
			{
				_EditingControlValueChanged = value;
			}
		}

		#endregion
		//End_Of_File
	}
}
