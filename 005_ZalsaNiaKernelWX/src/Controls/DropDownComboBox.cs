/*
 * Base for controls that look like a combo box and open a subclass-built control in a drop-down
 * under themselves. A mouse down toggles the drop-down: the first one wraps DropDownControl in a
 * ContextMenuStrip shown below the control, and the next one closes and disposes that strip.
 * comboBoxState follows hover, press and enabled state and decides how the drop-down button is
 * drawn. When the strip closes, its items are removed and its disposal waits for the next
 * Application.Idle. DropDown and DropDownClosed are raised around this cycle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.ToolStrips;
using ContextMenuStrip = ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;
using ToolStripControlHost = ZalsaNia.Kernel.WX.ToolStrips.ToolStripControlHost;
using Pens = ZalsaNia.Kernel.WX.Drawing.Pens;

namespace ZalsaNia.Kernel.WX.Controls
{
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
	public abstract class DropDownComboBox<EditingValueTypeT> : RequirableEditingControl<EditingValueTypeT>
	{
		protected System.Windows.Forms.VisualStyles.ComboBoxState comboBoxState = System.Windows.Forms.VisualStyles.ComboBoxState.Normal;

		Control dropDownControl;
		bool drawsImageAndText;
		ContextMenuStrip dropDownContextMenuStrip;

		[Category("ZalsaNia")]
		[Description("This event is raised when the drop-down control is shown.")]
		public event EventHandler DropDown;	

		[Category("ZalsaNia")]
		[Description("This event is raised when the drop-down control has been closed.")]
		public event EventHandler DropDownClosed;
		
		/// <summary>
		/// Subclasses build the hosted control here. It is created on first use and created again
		/// after it has been disposed.
		/// </summary>
		protected abstract Control CreateDropDownControl();

		protected DropDownComboBox() : this(true) { }

		protected DropDownComboBox(bool inDrawsImageAndText)
		{
			// When true, OnPaint draws Image and Text itself and the themed text box is drawn
			// without text. When false, the text box draws Text.
			drawsImageAndText=inDrawsImageAndText;
			Height=ComboBox.DefaultHeight;
		}

		Image image;
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Image Image
		{
			get { return image; }
			set { image=value; }
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		protected Control DropDownControl
		{
			get
			{
				if(dropDownControl==null)
					dropDownControl=CreateDropDownControl();
				
				return dropDownControl;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		protected System.Windows.Forms.VisualStyles.ComboBoxState ComboBoxState { get { return comboBoxState; } }

		public void CloseDropDown()
		{
			// This only closes the strip; it is disposed later through the Closed and Idle
			// handlers.
			if(dropDownContextMenuStrip!=null && !dropDownContextMenuStrip.IsDisposed)
				dropDownContextMenuStrip.Close();
		}

		protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			// The height is forced back to the combo box default after scaling. The min and max
			// sizes lock that height and keep the width between 50 and 1000.
			Height=ComboBox.DefaultHeight;
			
			MinimumSize=new Size(50, Height);
			MaximumSize=new Size(1000, Height);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			
			Invalidate();
		}
		
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			
			Invalidate();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			
			if(Enabled)
				comboBoxState=ComboBoxState.Normal;
			else
				comboBoxState=ComboBoxState.Disabled;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			
			if(Enabled)
			{
				comboBoxState=ComboBoxState.Hot;
				
				// Only the drop-down button is redrawn at once for the hover state, without a full
				// invalidate.
				using(Graphics g=CreateGraphics())
					DrawComboBox(g, true);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			
			// A Pressed state is kept while the drop-down is open.
			if(Enabled && comboBoxState!=ComboBoxState.Pressed)
			{
				comboBoxState=ComboBoxState.Normal;
				
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			DrawComboBox(e.Graphics, false);
				
			if(drawsImageAndText)
			{
				// Text starts 2 px in, or 20 px after a 16x16 image. For example, Width 150 with
				// an image gives a text rectangle at x=22 that is 110 wide, which leaves room for
				// the button.
				int texteLeft=2;
				
				if(image!=null)
				{
					e.Graphics.DrawImage(image, new Rectangle(2, (Height-16)/2, 16, 16));
					texteLeft=20;
				}
				
				e.Graphics.DrawString(Text, Font, Renderer.DialogTextBrush, new RectangleF(texteLeft+2, Height/2-Font.Height/2, Width-texteLeft-20, Height));
			}
		}
		
		protected virtual void DrawComboBox(Graphics inGraphics, bool inOnlyDropDownButton)
		{
			if(VisualStyleRenderer.IsSupported)
			{
				if(!inOnlyDropDownButton)
					TextBox.DrawTextBox(inGraphics, ClientRectangle, drawsImageAndText ? string.Empty : Text, Font, System.Windows.Forms.VisualStyles.TextBoxState.Normal);
				
				// The drop-down button is a 17 px strip, scaled for DPI, at the right edge.
				int iconWidth=DpiHelper.MultiplyByScaleFactor(17);
				ComboBoxRenderer.DrawDropDownButton(inGraphics, new Rectangle(Width-iconWidth, 0, iconWidth, Height), comboBoxState);
			}
			else
			{
		        // Without visual styles only a black border is drawn, and there is no drop-down
		        // button.
		        if(!inOnlyDropDownButton)
		            inGraphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, Width-1, Height-1));
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			// A strip that is still open means this press closes the drop-down instead of opening
			// it again.
			if(dropDownContextMenuStrip!=null)
			{
				dropDownContextMenuStrip.Close();
				dropDownContextMenuStrip.Dispose();
				dropDownContextMenuStrip=null;
			}
			else
			{
				if(dropDownControl==null || dropDownControl.IsDisposed)
					dropDownControl=CreateDropDownControl();
				
				OnDropDown(EventArgs.Empty);
				comboBoxState=ComboBoxState.Pressed;
				
				using(Graphics g=CreateGraphics())
					DrawComboBox(g, false);
				
				dropDownContextMenuStrip=new ContextMenuStrip();
				dropDownContextMenuStrip.ShowImageMargin=false;
				dropDownContextMenuStrip.Items.Add(new ToolStripControlHost(dropDownControl));
				dropDownContextMenuStrip.Closing+=new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
				dropDownContextMenuStrip.Closed+=new ToolStripDropDownClosedEventHandler(ContextMenuStrip_Closed);
				// The strip opens just below the control's bottom-left corner, in screen
				// coordinates.
				dropDownContextMenuStrip.Show(PointToScreen(new Point(0, Height)));
			}
		}

		void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
	        dropDownContextMenuStrip.Closing-=ContextMenuStrip_Closing;
	        // The host item is removed before the strip is disposed, so dropDownControl stays out
	        // of that disposal and can be reused. The IsDisposed check at mouse down covers the
	        // case where it was disposed anyway.
	        dropDownContextMenuStrip.Items.Clear();
		}
		
		void ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			// Disposal waits for the next idle so the strip is not disposed inside its own Closed
			// event.
			System.Windows.Forms.Application.Idle+=Application_Idle;
			
			// If the cursor is still over the control, the state is left as it is for OnMouseLeave
			// to reset.
			if(!ClientRectangle.Contains(PointToClient(Cursor.Position)))
			{
				comboBoxState=ComboBoxState.Normal;
				Invalidate();
			}
			
			OnDropDownClosed(EventArgs.Empty);
		}
		
		void Application_Idle(object sender, EventArgs e)
		{
			System.Windows.Forms.Application.Idle-=Application_Idle;
			
			// The check is needed because a mouse down may already have disposed the strip and
			// cleared the field.
			if(dropDownContextMenuStrip!=null)
			{
				dropDownContextMenuStrip.Dispose();
				dropDownContextMenuStrip=null;
			}
		}
		
		protected virtual void OnDropDown(EventArgs e)
		{
			if(DropDown!=null) DropDown(this, e);
		}
		
		protected virtual void OnDropDownClosed(EventArgs e)
		{
			if(DropDownClosed!=null) DropDownClosed(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			
			if(dropDownContextMenuStrip!=null)
			{
				dropDownContextMenuStrip.Dispose();
				dropDownContextMenuStrip=null;
			}
		}
	}
}
