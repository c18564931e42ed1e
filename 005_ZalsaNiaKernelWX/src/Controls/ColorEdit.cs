/*
 * Edits a color through a child ColorButton that opens a color dialog when clicked, and paints its
 * own clear button at the right edge whenever a value is not required. Every change goes through
 * SetValue and the Value setter, which pushes the color into the button, repaints and raises
 * ValueChanged. When the control is hosted as a DataGridView editor, that event marks the current
 * cell dirty. UpdateControls does the layout and picks the clear icon size; it runs when
 * RequiresValue changes, on scaling and on resizes once the handle exists. Preset and grid values
 * travel as strings through Color.ToString and Color.Parse.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;
using Color = ZalsaNia.Kernel.SX.Drawing.Color;
using ColorDialog = ZalsaNia.Kernel.WX.Dialogs.ColorDialog;
using Bitmap = System.Drawing.Bitmap;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Color editing control with an optional clear button.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.Button))]
	[ToolboxItem(true)]
	public class ColorEdit : PresettableEditingControl<ZalsaNia.Kernel.SX.Drawing.Color>, IDataGridViewGenericEditingControl
	{
		/// <summary>
		/// Fixed height applied to the control in the constructor and to the color button on every
		/// layout pass.
		/// </summary>
		int height = 18 + DpiHelper.MultiplyByScaleFactor(6);
		Color value = Color.Empty;
		ColorButton colorButton;
		Bitmap clearButtonBitmap;
		Rectangle clearButtonBounds;
		ItemState clearButtonState;
		
		public ColorEdit()
		{
			colorButton=new ColorButton();
			colorButton.Click+=new EventHandler(colorButton_Click);
			
			SuspendLayout();
			Controls.Add(colorButton);
			Height=height;
			ResumeLayout(true);
		}
		
		[Category("ZalsaNia")]
		[Description("Tells or sets whether to display the RGB values on the button.")]
		[DefaultValue(false)]
		public bool DisplaysRGB
		{
			get { return colorButton.DisplaysRGB; }
			set
			{
				if(value==colorButton.DisplaysRGB) return;
				colorButton.DisplaysRGB=value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Color Value
		{
			get { return value; }
			set
			{
				// Assigning the current color again is a no-op, so it neither repaints nor raises
				// ValueChanged, and a grid cell is not marked dirty.
				if(this.value==value) return;
				
				this.value=value;
				colorButton.Value=value;
				Invalidate(false);
				OnValueChanged(EventArgs.Empty);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal virtual bool IsClearButtonVisible { get { return !RequiresValue; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool ShowColorWhenDisabled
		{
			get { return colorButton.ShowColorWhenDisabled; }
			set { colorButton.ShowColorWhenDisabled=value; }
		}

		public override bool RequiresValue
		{
			get
			{
				return base.RequiresValue;
			}
			set
			{
				// The clear button's visibility depends on this flag, so the layout is redone at
				// once.
				base.RequiresValue = value;
				
				UpdateControls();
			}
		}

		/// <summary>
		/// Presets are stored as text: GetPresetValue writes the color with ToString and
		/// SetPresetValue reads it back with Color.Parse.
		/// </summary>
		public override Type PresetValueType
		{
			get { return typeof(string); }
		}

		internal ColorButton ColorButton
		{
			get { return colorButton; }
		}
		
		internal Rectangle ClearButtonBounds
		{
			get { return clearButtonBounds; }
			set { clearButtonBounds=value; }
		}

		internal Bitmap ClearButtonBitmap
		{
			get { return clearButtonBitmap; }
			set { clearButtonBitmap=value; }
		}

		internal ItemState ClearButtonState
		{
			get { return clearButtonState; }
			set { clearButtonState=value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override System.Drawing.Color BackColor
		{
			get { return base.BackColor; }
			
			set { base.BackColor = value; }
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override System.Drawing.Color ForeColor
		{
			get { return base.ForeColor; }
			
			set { base.ForeColor = value; }
		}
		
		public override void Clear()
		{
      SetValue(Color.Empty);
		}

		/// <summary>
		/// The dialog, the clear button, presets, templates and the grid all set the color here, so
		/// an override sees every change that does not come from Value directly.
		/// </summary>
		protected virtual void SetValue(Color inColor)
		{
			Value=inColor;
		}
		
		/// <summary>
		/// Children are not scaled one by one; ScaleControl redoes the whole layout instead.
		/// </summary>
		protected override bool ScaleChildren { get { return false; } }

		protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			UpdateControls();
		}

		protected override bool UpdateCurrentError(out string outError)
		{
			outError = null;
			// The result is true exactly when no color is set, and no message text is given.
			return value.IsEmpty;
		}

		public override object GetPresetValue() { return value.ToString(); }

		public override bool SetPresetValue(object inValue)
		{
			try
			{
				// An exception from the string cast or from Color.Parse is caught and reported as
				// false, and the color is left as it was.
				SetValue(Color.Parse((string)inValue));
			}
			catch { return false; }
			
			return true;
		}

		internal virtual void UpdateControls()
		{
			// No layout is done in design mode, so the clear button bounds stay as they were.
			if(IsDesigned) return;
			Size iconSize = Size.Empty;
			
			// The icon size comes from the button height before the SetBounds call below. Heights
			// under 28 give 16x16, under 36 give 24x24, under 52 give 32x32, and anything larger
			// gives 48x48.
			if(colorButton.Height<28)
				iconSize=new Size(16, 16);
			else if(colorButton.Height<36)
				iconSize=new Size(24, 24);
			else if(colorButton.Height<52)
				iconSize=new Size(32, 32);
			else
				iconSize=new Size(48, 48);
			
			SuspendLayout();
			
			int x=0;
			int width=Width;
			
			clearButtonBounds=Rectangle.Empty;
			
			if(IsClearButtonVisible)
			{
				// The clear button is a square as tall as the color button, cut from the right
				// edge. For example, Width 120 and button height 24 give clear bounds at x=96, 24
				// by 24, and a color button 96 wide.
				width-=colorButton.Height;
				clearButtonBounds=new Rectangle(width, 0, colorButton.Height, colorButton.Height);
			}
			
			// Math.Max keeps the width at 0 when the control is narrower than the clear button.
			colorButton.SetBounds(x, 0, Math.Max(0, width), height);
			
			ResumeLayout(true);
			
			// The bitmap is rebuilt only when the icon size changes, not on every layout pass.
			if(clearButtonBitmap==null || iconSize!=clearButtonBitmap.Size)
				clearButtonBitmap=Tools.GetClearButtonBitmap(iconSize);
			
			Invalidate(false);
		}
		
		protected void ShowPaletteDialog()
		{
			var colorPickerDialog=new ColorDialog();
			// The dialog starts from the current color, and only OK applies its choice.
			colorPickerDialog.Color=Value;
			
			if(colorPickerDialog.ShowDialog(this)==DialogResult.OK)
				SetValue(colorPickerDialog.Color);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is painted until UpdateControls has created the icon.
			if(clearButtonBitmap==null) return;
			
			int iconWidth=clearButtonBitmap.Width;
			// This offset centers the icon in its square. For example, a height of 24 and an icon
			// of 16 give a shift of 4 on both axes.
			int clearButtonShift=(colorButton.Height-iconWidth)/2;
			
			if(IsClearButtonVisible)
			{
				// The clear button looks active only when the control is enabled and a color is
				// set; otherwise it is drawn greyed with the background color.
				if(Enabled && value!=Color.Empty)
				{
					if(clearButtonState!=ItemState.None)
						Renderer.DrawActiveItemBackground(e.Graphics, clearButtonBounds, clearButtonState);
					
					e.Graphics.DrawImageUnscaled(clearButtonBitmap, clearButtonBounds.Left+clearButtonShift, clearButtonShift, iconWidth, iconWidth);
				}
				else
					ControlPaint.DrawImageDisabled(e.Graphics, clearButtonBitmap, clearButtonBounds.Left+clearButtonShift, clearButtonShift, BackColor);
			}
			
			// Paint subscribers run here, after the clear button has been drawn.
			RaisePaintEvent(this, e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			// This handles a cursor that enters directly over the clear button, before any mouse
			// move arrives.
			if(clearButtonBounds.Contains(PointToClient(Cursor.Position)))
				ToolTipText=ZalsaNia.Kernel.SX.ResourceDictionary.GetString(typeof (Resources), "Clear");
			
			base.OnMouseEnter(e);
		}
		
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			
			// The state changes and the repaint happen only when the cursor crosses into or out of
			// the clear area. A Disabled state is left as it is.
			if(clearButtonBounds.Contains(e.Location) && clearButtonState!=ItemState.Disabled)
			{
				if(clearButtonState!=ItemState.Hot)
				{
					clearButtonState=ItemState.Hot;
					Invalidate(false);
					
					ToolTipText=ZalsaNia.Kernel.SX.ResourceDictionary.GetString(typeof (Resources), "Clear");
				}
			}
			else if(clearButtonState!=ItemState.None && clearButtonState!=ItemState.Disabled)
			{
				clearButtonState=ItemState.None;
				Invalidate(false);
			}
		}
		
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			
			if(clearButtonState!=ItemState.None)
			{
				clearButtonState=ItemState.None;
				Invalidate(false);
			}
			
			// Leaving the control always drops the clear tooltip.
			ToolTipText=null;
		}
		
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			
			// Before the handle exists, layout is left to ScaleControl and to the RequiresValue
			// setter.
			if(!IsHandleCreated) return;
			
			UpdateControls();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			
			// A click on the clear area clears even when the color is already empty; the Value
			// setter then does nothing.
			if(clearButtonBounds.Contains(e.Location) && clearButtonState!=ItemState.Disabled)
				Clear();
		}

		void colorButton_Click(object sender, EventArgs e)
		{
			// This indirection lets a subclass replace the dialog by overriding
			// OnColorButtonClicked.
			OnColorButtonClicked(sender, e);
		}
		
		protected virtual void OnColorButtonClicked(object sender, EventArgs e)
		{
			ShowPaletteDialog();
		}
		
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		protected override void OnValueChanged(System.EventArgs e)
		{
			base.OnValueChanged(e);
			
			// Only changes made while the control is visibly editing a cell flag the change and
			// dirty the cell. Changes to a hidden or detached instance do not.
			if(dataGridView!=null && dataGridView.EditingControl!=null && dataGridView.EditingControl.Visible)
			{
				editingControlValueChanged=true;
				dataGridView.NotifyCurrentCellDirty(true);
			}
		}
		

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual Type CellType { get { return typeof(DataGridViewEditingColorEditCell); } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Type ColumnType { get { return typeof(DataGridViewEditingColumn); } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual Type EditingValueType { get { return typeof(Color); } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual object EditingValue
		{
			get { return Value; }
			// The value is unboxed to Color, so a value of any other type throws.
			set { SetValue((Color)value); }
		}

		/// <summary>
		/// A null value passes through as null in both directions. Otherwise cell text is the
		/// color's ToString form, which ParseValue reads back with Color.Parse.
		/// </summary>
		public virtual object FormatValue(object inValue)
		{
			if(inValue==null) return null;
			return ((Color)inValue).ToString();
		}
		
		public virtual object ParseValue(object inValue)
		{
			if(inValue==null) return null;
			var str=(string)inValue;
			return Color.Parse(str);
		}

		Control templateControl;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Control TemplateControl { get { return templateControl; } }

		/// <summary>
		/// Copies the template's color and RequiresValue into this editor. A template that is not a
		/// ColorEdit throws.
		/// </summary>
		public virtual void InitializeFromTemplate(Control inTemplateControl)
		{
			var colorPickerTextBox=inTemplateControl as ColorEdit;
			
			if(colorPickerTextBox==null)
				throw new Exception("Template control must inherit from ColorEdit.");
			
			SetValue(colorPickerTextBox.Value);
			RequiresValue=colorPickerTextBox.RequiresValue;
		}

		System.Windows.Forms.DataGridView dataGridView;
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public System.Windows.Forms.DataGridView EditingControlDataGridView
		{
			get { return dataGridView; }
			set { dataGridView=value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object EditingControlFormattedValue
		{
			// The getter returns the string form of the color; the setter parses the text and
			// applies it through EditingValue.
			get { return FormatValue(EditingValue); }
			set { EditingValue=ParseValue(value);  }
		}

		public virtual object GetEditingControlFormattedValue(DataGridViewDataErrorContexts inContext)
		{
			return EditingControlFormattedValue;
		}

		public virtual bool EditingControlWantsInputKey(Keys inKeyData, bool inDataGridViewWantsInputKey)
		{
			// The control takes only the keys the grid does not want for itself.
			return !inDataGridViewWantsInputKey;
		}

		public virtual void PrepareEditingControlForEdit(bool inSelectAll)
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		int rowIndex;
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int EditingControlRowIndex
		{
			get { return rowIndex; }
			set { rowIndex=value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Cursor EditingPanelCursor { get { return Cursor; } }

		public virtual void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle inDataGridViewCellStyle)
		{
		}

		/// <summary>
		/// OnValueChanged sets this flag, and the grid reads and resets it through the interface.
		/// </summary>
		bool editingControlValueChanged;
		
		bool IDataGridViewEditingControl.EditingControlValueChanged
		{
			get
			{
				return editingControlValueChanged;
			}
			set
			{
				editingControlValueChanged=value;
			}
		}
	}
}
