namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control that supports text prompts.</summary>
	/// <remarks>The prompt is used only if the control can be edited, and is empty or having its default value.</remarks>
	public interface IPromptControl : IControl
	{
		/// <summary>Occurs when the value of the <c>IsEdited</c> property has changed.</summary>
		event System.EventHandler IsEditedChanged;

		/// <summary>Occurs when the value of the <c>Prompt</c> property has changed.</summary>
		event System.EventHandler PromptChanged;

		/// <summary>Gets a <c>bool</c> value indicating if the control content has been edited by the user.</summary>
		/// <value>A <c>bool</c> value indicating if the control content has been edited by the user.</value>
		bool IsEdited { get; }

		/// <summary>Gets or sets a <c>string</c> value representing the prompt text shown inside the control when it is empty.</summary>
		/// <value>A <c>string</c> representing the prompt text.</value>
		string Prompt { get; set; }
	}
}
