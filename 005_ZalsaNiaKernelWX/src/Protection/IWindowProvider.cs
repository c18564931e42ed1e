namespace ZalsaNia.Kernel.WX.Protection
{
	/// <summary>
	/// A window the controls of the cloud licence service are shown in.
	/// </summary>
	public interface IWindowProvider
	{
	}
}
