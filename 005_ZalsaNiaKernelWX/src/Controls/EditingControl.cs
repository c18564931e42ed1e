using System;
using System.ComponentModel;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A user control editing a value of a type, with a current error (none by default).
	/// </summary>
	[ToolboxItem(false)]
	public abstract class EditingControl<EditingValueTypeT> : CurrentErrorControl, IEditingControl<EditingValueTypeT>
	{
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

		#endregion Methods
	}
}
