using System;
using System.ComponentModel;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A user control editing a value of a type, that may require one: its current error tells when the
	/// required value is missing (see <see cref="RequirableControl"/>).
	/// </summary>
	[ToolboxItem(false)]
	public abstract class RequirableEditingControl<EditingValueTypeT> : RequirableControl, IEditingControl<EditingValueTypeT>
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
		/// Validates the control as its container does when the focus leaves it (Validating, then Validated
		/// unless cancelled), so that its value is taken.
		/// </summary>
		protected void ValidateParentContainer()
		{
			CancelEventArgs lArgs = new CancelEventArgs();
			OnValidating(lArgs);
			if (!lArgs.Cancel)
			{
				OnValidated(EventArgs.Empty);
			}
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
