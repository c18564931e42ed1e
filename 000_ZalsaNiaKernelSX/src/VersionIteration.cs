namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Iteration of a version in its state (the "a" of "RC a").
	/// </summary>
	public enum VersionIteration
	{
		None,
		A,
		B,
		C,
		D,
		E,
		F
	}
}
