namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control that can use a virtual keyboard.</summary>
	public interface IVirtualKeyboardControl : IControl
	{
      /// <summary>Occurs when the edited state changes.</summary>
		event System.EventHandler IsEditedChanged;

		/// <summary>Gets a <c>bool</c> value indicating if the control content has been edited by the user.</summary>
		/// <value>A <c>bool</c> value indicating if the control content has been edited by the user.</value>
		bool IsEdited { get; }
	}
}
