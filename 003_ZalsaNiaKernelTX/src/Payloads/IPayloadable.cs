namespace ZalsaNia.Kernel.TX.Payloads
{
	/// <summary>
	/// An object carried as a payload, shown by its text.
	/// </summary>
	public interface IPayloadable
	{
		/// <summary>
		/// Gets the text of the payload.
		/// </summary>
		string Text { get; }
	}
}
