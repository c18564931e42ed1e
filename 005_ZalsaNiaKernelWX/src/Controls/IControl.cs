using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a basic ZalsaNia control.</summary>
	/// <remarks>
	/// Provided by the ZalsaNia.Kernel.WX assembly, this interface corresponds to basic controls in ZalsaNia application dialog boxes.
	/// It is intended to be used by the <c>Dialog</c> type to efficiently store and manage each control.
	/// </remarks>
	public interface IControl
	{
		/// <summary>Occurs when the value of the <see cref="IsShown"/> property has changed.</summary>
		event System.EventHandler IsShownChanged;

		/// <summary>Gets or sets a <c>bool</c> value indicating if the control is shown.</summary>
		/// <value>A <c>bool</c> value indicating if the control is shown.</value>
		bool IsShown { get; set; }

		/// <summary>Gets or sets a <c>bool</c> value indicating if the control is enabled.</summary>
		/// <value>A <c>bool</c> value indicating if the control is enabled.</value>
		bool Enabled { get; set; }
 
		/// <summary>Gets the dialog containing the control.</summary>
		/// <value>A <c>Dialog</c> containing the control, or <c>null</c> if the control does not belong to a dialog box.</value>
		Dialog Dialog { get; }

		/// <summary>Gets a <c>bool</c> indicating if the control is being designed.</summary>
		/// <value>A <c>bool</c> indicating if the control is being designed.</value>
		bool IsDesigned { get; }

		/// <summary>Gets or sets the <c>PaneTitle</c> to associate with the control.</summary>
		/// <value>A <c>PaneTitle</c> to associate with the control.</value>
		PaneTitle PaneTitle { get; set; }
	}
}
