namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Shows a status message to the user.
	/// </summary>
	public interface IStatusDisplayer
	{
		string StatusMessage { get; set; }
	}
}
