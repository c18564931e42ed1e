namespace ZalsaNia.Kernel.WX.Options
{
	/// <summary>
	/// A page of the options dialog offered by the application framework.
	/// </summary>
	public abstract class ApplicationOptionsControl : ApplicationOptionsBaseControl
	{
	}
}
