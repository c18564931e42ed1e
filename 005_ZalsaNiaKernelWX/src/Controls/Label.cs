using System;
using System.ComponentModel;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A label of the application: its font and colors follow the application theme; it is shown or hidden through <see cref="IsShown"/>.
	/// </summary>
	public class Label : System.Windows.Forms.Label, IControl
	{
		#region Fields

		private bool isShown;
		private PaneTitle paneTitle;

		#endregion Fields

		#region Constructors

		public Label()
		{
			Font = Application.Font;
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
	}
}
