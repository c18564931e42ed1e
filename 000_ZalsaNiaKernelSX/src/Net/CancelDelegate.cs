namespace ZalsaNia.Kernel.SX.Net
{
	/// <summary>
	/// Asked during a transfer: returns true to cancel it.
	/// </summary>
	public delegate bool CancelDelegate();
}
