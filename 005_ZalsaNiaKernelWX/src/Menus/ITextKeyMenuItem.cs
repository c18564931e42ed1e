namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// A menu item whose text is read from the resources by a key ("$Edit").
	/// </summary>
	public interface ITextKeyMenuItem
	{
		/// <summary>
		/// Gets or sets the key of the text.
		/// </summary>
		string TextKey { get; set; }
	}
}
