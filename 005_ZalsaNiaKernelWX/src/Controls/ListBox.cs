using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A list box of the application: its font and colors follow the application theme, it tells which item is clicked or double-clicked; it is shown or hidden through <see cref="IsShown"/>.
	/// </summary>
	public class ListBox : System.Windows.Forms.ListBox, IControl
	{
		#region Fields

		private bool isShown;
		private PaneTitle paneTitle;

		#endregion Fields

		#region Constructors

		public ListBox()
		{
			Font = Application.Font;
			BackColor = Colors.ControlEditBackgroundColor;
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

		#region Events

		/// <summary>
		/// Raised when an item is clicked.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when an item is clicked.")]
		public event IndexEventHandler ItemClick;

		/// <summary>
		/// Raised when an item is double-clicked.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when an item is double-clicked.")]
		public event IndexEventHandler ItemDoubleClick;

		#endregion Events

		#region Properties

		/// <summary>
		/// Tells or sets whether the list box takes part in the current error of its container.
		/// </summary>
		[Category("ZalsaNia")]
		[DefaultValue(true)]
		public bool ManagesCurrentError { get; set; } = true;

		#endregion Properties

		#region Methods

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			int lIndex = IndexFromPoint(e.Location);
			if (lIndex != NoMatches)
			{
				ItemClick?.Invoke(this, new IndexEventArgs(lIndex));
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			int lIndex = IndexFromPoint(e.Location);
			if (lIndex != NoMatches)
			{
				ItemDoubleClick?.Invoke(this, new IndexEventArgs(lIndex));
			}
		}

		#endregion Methods
	}
}
