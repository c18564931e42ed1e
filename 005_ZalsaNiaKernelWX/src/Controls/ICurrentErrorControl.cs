namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control that can have its current state invalidated to display the correct value to the user.</summary>
	public interface ICurrentErrorControl : IControl
	{
		/// <summary>Occurs when the value of the <c>CurrentError</c> property has changed.</summary>
		event System.EventHandler CurrentErrorChanged;

		/// <summary>Occurs when the control is going to update the value of the <see cref="CurrentError"/> property.</summary>
		event UpdatingCurrentErrorEventHandler UpdatingCurrentError;

		/// <summary>Gets a <c>string</c> indicating the error to report for the current state of the control.</summary>
		/// <value>A <c>string</c> indicating the error to report for the current state of the control, or <c>null</c> if the control is in a valid state.</value>
		string CurrentError { get; }

		/// <summary>Gets a <c>bool</c> indicating if the control can display the error icon.</summary>
		/// <value>A <c>bool</c> indicating if the control can display the error icon.</value>
		bool ShowsErrorIcon { get; }
		
		/// <summary>Gets or sets a <c>bool</c> indicating if the control must manage its own current error.</summary>
		/// <value>A <c>bool</c> indicating if the control must manage its own current error.</value>
		bool ManagesCurrentError { get; set; }
		
		/// <summary>Updates the value of the <see cref="CurrentError"/> property.</summary>
		/// <remarks>This method is supposed to update the <c>CurrentError</c> property according to the state of the control, and trigger the <see cref="CurrentErrorChanged"/> is the value changes.</remarks>
		void UpdateCurrentError();
	}
}
