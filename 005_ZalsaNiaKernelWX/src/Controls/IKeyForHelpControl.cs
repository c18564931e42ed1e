namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Represents a control which can provide the index key for a specialized help topic.
	/// </summary>
	public interface IKeyForHelpControl : IControl
	{
		/// <summary>
		/// Gets or sets the desired index key for the contextual help of the control.
		/// </summary>
		string ControlKeyForHelp { get; set; }
	}
}
