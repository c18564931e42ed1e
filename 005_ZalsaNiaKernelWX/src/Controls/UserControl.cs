using System;
using System.ComponentModel;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A user control of the application: its font and colors follow the application theme; it is shown or hidden through <see cref="IsShown"/>.
	/// </summary>
	public class UserControl : System.Windows.Forms.UserControl, IControl
	{
		#region Fields

		private bool isShown;
		private PaneTitle paneTitle;
		private System.Windows.Forms.ToolTip toolTip;
		private string toolTipText;

		#endregion Fields

		#region Constructors

		public UserControl()
		{
			Font = Application.Font;
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
			IsShown = true;
		}

		#endregion Constructors

		#region IControl

		/// <summary>
		/// Raised when <see cref="IsShown"/> has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the IsShown property has changed.")]
		public event EventHandler IsShownChanged;

		/// <summary>
		/// Tells or sets whether the control is displayed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the control is displayed.")]
		[DefaultValue(true)]
		public bool IsShown
		{
			get
			{
				return isShown;
			}
			set
			{
				if (isShown == value)
				{
					return;
				}
				isShown = value;
				if (IsDesigned)
				{
					return;
				}
				Visible = value;
				OnIsShownChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets whether the control is being designed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned
		{
			get
			{
				return DesignMode || Tools.IsDesigned(this);
			}
		}

		/// <summary>
		/// Gets the dialog containing this control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog Dialog
		{
			get
			{
				return Dialogs.Tools.SearchParentDialog(this);
			}
		}

		/// <summary>
		/// Gets the enhanced container holding this control, or null.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EnhancedContainers.EnhancedContainer EnhancedContainer
		{
			get
			{
				return EnhancedContainers.EnhancedContainer.SearchParentEnhancedContainer(this);
			}
		}

		/// <summary>
		/// The part of the title of the pane that corresponds to this control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle
		{
			get
			{
				return paneTitle;
			}
			set
			{
				paneTitle = value;
			}
		}

		/// <summary>
		/// Raises the <see cref="IsShownChanged"/> event.
		/// </summary>
		protected virtual void OnIsShownChanged(EventArgs e)
		{
			IsShownChanged?.Invoke(this, e);
		}

		#endregion IControl

		#region Tool tip

		/// <summary>
		/// The tool tip shown over the control.
		/// </summary>
		[Category("ZalsaNia")]
		[DefaultValue(null)]
		[Localizable(true)]
		public virtual string ToolTipText
		{
			get
			{
				return toolTipText;
			}
			set
			{
				toolTipText = value;
				if (toolTip == null && !string.IsNullOrEmpty(value))
				{
					toolTip = new System.Windows.Forms.ToolTip();
				}
				if (toolTip != null)
				{
					toolTip.SetToolTip(this, value);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && toolTip != null)
			{
				toolTip.Dispose();
				toolTip = null;
			}
			base.Dispose(disposing);
		}

		#endregion Tool tip

		/// <summary>
		/// The index key of the control's contextual help.
		/// </summary>
		[Browsable(false)]
		public string ControlKeyForHelp { get; set; }
	}
}
