namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Whether <see cref="UncatchableException"/>s and terminating exceptions may be caught for now, e.g. while exceptions are handed on.
	/// </summary>
	public static class UncatchableExceptionAllower
	{
		public static bool Allows { get; set; }
	}
}
