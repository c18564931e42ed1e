namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// The kind of a report made to the user.
	/// </summary>
	public enum ReportType
	{
		Unknown,
		Information,
		Warning,
		Failure
	}
}
