namespace ZalsaNia.Kernel.SX.Net
{
	/// <summary>
	/// Told during a transfer: the percentage done (0 to 100) and the bytes transferred so far.
	/// </summary>
	public delegate void ProgressDelegate(int inProgress, long inTransferedSize);
}
