using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A user control editing a value of a type, that may require one: its current error tells when the
	/// required value is missing (see <see cref="RequirableControl"/>).
	/// </summary>
	[ToolboxItem(false)]
	public abstract class RequirableEditingControl<EditingValueTypeT> : RequirableControl, IEditingControl<EditingValueTypeT>
	{
		#region Fields

		private ToolTip toolTip;
		private string toolTipText;

		#endregion Fields

		#region Events

		[Category("ZalsaNia")]
		[Description("This event is raised when the Value property has changed.")]
		public event EventHandler ValueChanged;

		#endregion Events

		#region Properties

		/// <summary>
		/// The edited value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract EditingValueTypeT Value { get; set; }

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
					toolTip = new ToolTip();
				}
				if (toolTip != null)
				{
					toolTip.SetToolTip(this, value);
				}
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Clears the value (sets the default value of the type).
		/// </summary>
		public virtual void Clear()
		{
			Value = default(EditingValueTypeT);
		}

		/// <summary>
		/// Raises <see cref="ValueChanged"/> once the current error follows the new value.
		/// </summary>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (!IsDesigned)
			{
				UpdateCurrentError();
			}
			ValueChanged?.Invoke(this, e);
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

		#endregion Methods
	}
}
