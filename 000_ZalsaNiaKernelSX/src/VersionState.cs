namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// State of a version of the product.
	/// </summary>
	public enum VersionState
	{
		Development,
		Beta,
		ReleaseCandidate,
		/// <summary>
		/// Released to manufacturing.
		/// </summary>
		Gold
	}
}
