/*
 * A Windows Forms button that shows and hides itself through IsShown instead of Visible, and hides
 * many inherited properties from the designer's property grid. It adds tooltip text, optional
 * first-pixel transparency for images, context-menu flags and copying of settings from a template
 * button. The constructor applies dialog colours and sets IsShown to true; at run time that sets
 * base.Visible and raises IsShownChanged. A ToolTip is created on the first mouse enter that has
 * text, is registered again on each enter and cleared on each leave. Dispose releases the tooltip
 * and the assigned ContextMenuStrip.
 */
using System;
using DotNetS = ZalsaNia.Kernel.SX.NetStandard;
using System.Windows.Forms;
using System.Drawing;

using ZalsaNia.Kernel.SX;

using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;
using static ZalsaNia.Kernel.WX.Resources;

using System.ComponentModel;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Summary description for Button.
	/// </summary>
	public class Button : System.Windows.Forms.Button, IContextMenuControl, ITemplatableControl, IControl
	{
		/// <summary>
		/// Creates a new Button instance.
		/// </summary>
		public Button() : base()
		{
			// Colours come from the shared dialog palette, so a new button matches dialog
			// backgrounds without being configured in the designer.
			this.BackColor = Drawing.Colors.DialogBackColor;
			this.ForeColor = Drawing.Colors.DialogTextColor;

			// With mnemonics off, an ampersand in Text is drawn as itself rather than marking an
			// access key.
			this.UseMnemonic = false;

			// The isShown field starts false, so this assignment gets past the equality guard in
			// the IsShown setter. Unless IsDesigned is true, it sets base.Visible to true and
			// raises IsShownChanged.
			this.IsShown = true;
		}
		#region New Properties

		[
		Category("ZalsaNia"),
		Description("Tells or sets whether the fist pixel (0,0) is used to make transparent the Image."),
		DefaultValue(false)
		]
		public bool UsesTransparency
		{
			// The Image setter reads this flag only at the moment an image is assigned. Turning it
			// on or off later leaves the current Image as it is.
			get
			{
				return this.usesTransparency;
			}
			set
			{
				this.usesTransparency = value;
			}
		}
		[
		DefaultValue(null)
		]
		public new Image Image
		{
			get
			{
				return base.Image;
			}
			set
			{
				// The image is copied into a new Bitmap, and the base stores that copy instead of
				// the object passed in. For example, if pixel (0,0) is white, every white pixel in
				// the copy becomes transparent. A null value skips the copy and clears the image.
				if ( this.UsesTransparency && value != null )
				{
					Bitmap bitmap = new Bitmap( value );
					Color color = bitmap.GetPixel( 0, 0 );
					bitmap.MakeTransparent( color );
					base.Image = bitmap;
				}
				else
				{
					base.Image = value;
				}
			}
		}
		#endregion
		#region Overloaded Properties
		/// <summary>
		/// Gets or sets the tool tip text.
		/// </summary>
		[
		Category("ZalsaNia"),
		Description("Gets or sets the tool tip text."),
		DefaultValue(""),
		Localizable(true)
		]
		public string ToolTipText
		{
			set
			{
				// The text is read only in OnMouseEnter. A change made while the pointer is over
				// the button appears on the next enter.
				toolTipText = value;
			}
			get
			{
				return toolTipText;
			}
		}

		/// <summary>
		/// Browsable(false) together with Hidden serialization removes this property from the
		/// property grid and keeps the designer from writing it into generated code.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new FlatStyle FlatStyle
		{
			get
			{
				return base.FlatStyle;
			}
			set
			{
				base.FlatStyle = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new bool UseVisualStyleBackColor
		{
			get
			{
				return base.UseVisualStyleBackColor;
			}
			set
			{
				base.UseVisualStyleBackColor = value;
			}
		}

		/// <summary>
		/// Localizable(false) keeps this layout value out of localized resources, even when the
		/// form itself is localizable.
		/// </summary>
		[
		Localizable(false)
		]
		public new int TabIndex
  		{
  			get
  			{
  				return base.TabIndex;
  			}
  			set
  			{
  				base.TabIndex = value;
  			}
  		}
          
		[
		Localizable(false)
		]
		public new Padding Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				base.Margin = value;
			}
		}

		[
		Localizable(false)
		]
		public new Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}

		[
		Localizable(false)
		]
		public new AnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				base.Anchor = value;
			}
		}
		[
		Localizable(false)
		]
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}
		[
		Localizable(false)
		]
		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}
		/// <summary>
		/// Returning false means focus and access-key cues are never drawn. The property is sealed
		/// so that subclasses cannot turn the cues back on.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		protected sealed override bool ShowKeyboardCues
		{
			get
			{
				return false;
			}
		}
		[
		Browsable(false),
		DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)
		]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}
		/// <summary>
		/// Because the Obsolete attribute is an error, any code that uses Visible through the
		/// Button type fails to compile. Visibility is changed only through IsShown, which writes
		/// base.Visible. A reference typed as the base class still reaches the base property.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibilityAttribute( DesignerSerializationVisibility.Hidden ),
		Obsolete( "Visible property cannot be used, use IsShown.", true),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}
		[
		Browsable(false),
		DesignerSerializationVisibilityAttribute( DesignerSerializationVisibility.Hidden ),
		Obsolete( "VisibleChanged event cannot be used, use IsVisibleChanged.", true),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler VisibleChanged;
		/// <summary>
		/// If a handler is attached to this hiding event, every visibility change throws
		/// NotSupportedException. Otherwise the base method raises the inherited VisibleChanged for
		/// handlers registered through the base type.
		/// </summary>
		protected override void OnVisibleChanged( EventArgs e )
		{
			if ( VisibleChanged != null )
			{
				throw new NotSupportedException( "VisibleChanged event cannot be used, use IsVisibleChanged." );
			}
			base.OnVisibleChanged( e );
		}
		/// <summary>
		/// Gets or sets the accessible description of the control.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string AccessibleDescription
		{
			get
			{
				return base.AccessibleDescription;
			}
			set
			{
				base.AccessibleDescription = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string AccessibleName
		{
			get
			{
				return base.AccessibleName;
			}
			set
			{
				base.AccessibleName = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new AccessibleRole AccessibleRole
		{
			get
			{
				return base.AccessibleRole;
			}
			set
			{
				base.AccessibleRole = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return base.ContextMenuStrip;
			}
			set
			{
				base.ContextMenuStrip = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ImeMode ImeMode
		{
			get
			{
				return base.ImeMode;
			}
			set
			{
				base.ImeMode = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				base.RightToLeft = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object Tag
		{
			get
			{
				return base.Tag;
			}
			set
			{
				base.Tag = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new bool UseWaitCursor
		{
			get
			{
				return base.UseWaitCursor;
			}
			set
			{
				base.UseWaitCursor = value;
			}
		}
		#endregion
		#region Overloaded Methods


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed members are released only on the disposing path. The ContextMenuStrip
			// assigned to this button is disposed with it.
			if ( disposing )
			{
				if ( ContextMenuStrip != null )
				{
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}
				if ( toolTip != null )
				{
					// RemoveAll detaches this control from the tooltip before the tooltip itself
					// is disposed.
					toolTip.RemoveAll();
					toolTip.Dispose();
					toolTip = null;
				}
				if ( SX.GC.IsCheckingOn )
				{
					SX.GC.CheckIfObjectIsCollected( this );
				}

			}
			// The base is disposed on every path, whether disposing is true or false.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Event raised when IsShown property is changed.
		/// </summary>
		[
		Category("ZalsaNia"),
		Description("This event is raised when the IsShown property has changed.")
		]
		public event EventHandler IsShownChanged;

		/// <summary>
		/// Raises the IsShownChanged event.
		/// Inheriting classes must call the base class method 
		/// so delegates are called.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnIsShownChanged( EventArgs e )
		{
			// This check prevents a NullReferenceException when nothing has subscribed.
			if ( IsShownChanged != null )
			{
				this.IsShownChanged( this, e );
			}
		}
		#region Managing Tool Tips
      protected override void OnMouseEnter(EventArgs eventargs)
      {
      	base.OnMouseEnter( eventargs );
          	
			// When the text is null or empty, nothing is registered and no ToolTip is created.
			if ( ToolTipText != null && ToolTipText != "" )
			{
				if ( toolTip == null )
				{
					// The tooltip is created once, on the first enter that has text, and reused
					// after that.
					toolTip = new ToolTip();
				}
				// The current text is registered again on each enter, so the latest ToolTipText is
				// shown.
				toolTip.SetToolTip( this, ToolTipText );
			}
      }
      protected override void OnMouseLeave(EventArgs eventargs)
      {
      	base.OnMouseLeave( eventargs );
          	
			if ( toolTip != null )
			{
				// Clearing on leave means the tooltip stays inactive until the next enter
				// registers the text again.
				toolTip.RemoveAll();
			}
      }

		#endregion

		/// <summary>
		/// This method only forwards to the base and adds no behaviour.
		/// </summary>
		protected override void OnSizeChanged( EventArgs e )
		{
			base.OnSizeChanged( e );
		}
		#endregion
		#region IContextMenuControl member
		[
		Category("ZalsaNia"),
		DefaultValue(false),
		Description("Tells or sets whether the control will be shown in the current context menu.")
		]
		public bool IsInContextMenu
		{
			get
			{
				return this.isInContextMenu;
			}
			set
			{
				this.isInContextMenu = value;
			}
		}
		/// <summary>
		/// As an explicit interface member, this can be reached only through an IContextMenuControl
		/// reference. It is stored separately from IsInContextMenu.
		/// </summary>
		bool IContextMenuControl.IsShownInContextMenu
		{
			get
			{
				return this.isShownInContextMenu;
			}
			set
			{
				this.isShownInContextMenu = value;
			}
		}
		#endregion
		#region ITemplatableControl member
		/// <summary>
		/// Set UsesTransparency before calling this method, because the Image assignment below goes
		/// through this class's setter.
		/// </summary>
		public void InitializeFromTemplate( Control inTemplateControl )
		{
			Button templateButton = inTemplateControl as Button;
			// A null template, or one that is not this Button type, throws before any property is
			// changed.
			if ( templateButton == null )
			{
				throw new Exception( "Template control must inherit from Label." );
			}

			Text = templateButton.Text;
			// The template's image goes through the Image setter, so it is copied and made
			// transparent when UsesTransparency is on.
			Image = templateButton.Image;
			TextAlign = templateButton.TextAlign;
			ImageAlign = templateButton.ImageAlign;

			// The template is kept by reference and is not cloned. TemplateControl returns that
			// same object.
			this.templateControl = templateButton;
		}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Control TemplateControl
		{
			get
			{
				return this.templateControl;
			}
		}
		#endregion
		#region IControl member
		[
		Category("ZalsaNia"),
		Description("Tells or sets whether the control is displayed."),
		DefaultValue( true )
		]
		public bool IsShown
		{
			get
			{
				return this.isShown;
			}
			set
			{
				// Assigning the current value does nothing, so IsShownChanged is raised only for
				// real changes.
				if ( this.isShown == value )
				{
					return;
				}
				// The field is updated before the design-time check, so the getter always returns
				// the last value assigned.
				this.isShown = value;

				// In design mode, base.Visible is left alone and no event is raised, so the button
				// stays visible on the design surface.
				if ( IsDesigned )
				{
					return;
				}
				// For example, setting IsShown to false at run time clears the field, hides the
				// control and raises IsShownChanged once. Setting false again stops at the guard
				// above.
				base.Visible = value;

				OnIsShownChanged( EventArgs.Empty );
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ZalsaNia.Kernel.WX.Dialogs.Dialog Dialog
		{
			get
			{
				// The parent dialog is looked up again on every read; it is not cached.
				return Dialogs.Tools.SearchParentDialog( this );
			}
		}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool IsDesigned
		{
			get
			{
				// DesignMode is checked first, and Tools.IsDesigned is consulted only when
				// DesignMode is false.
				if ( this.DesignMode )
				{
					return true;
				}
				return Tools.IsDesigned( this );
			}
		}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public PaneTitle PaneTitle
		{
			get
			{
				return this.paneTitle;
			}
			set
			{
				this.paneTitle = value;
			}
		}

		#endregion
		/// <summary>
		/// This starts at false so that the constructor's IsShown = true counts as a change.
		/// </summary>
		private bool isShown = false;
		private PaneTitle paneTitle = null;
		
		private bool isInContextMenu = false;
		private bool isShownInContextMenu = false;
		private System.Windows.Forms.Control templateControl = null;
		private bool usesTransparency = false;
		/// <summary>
		/// This stays null until the first mouse enter that has text, and is set back to null in
		/// Dispose.
		/// </summary>
		private ToolTip toolTip = null;
		/// <summary>
		/// The starting value matches DefaultValue(""), so the designer does not serialize an
		/// unchanged ToolTipText.
		/// </summary>
		private string toolTipText = "";
	}
}
