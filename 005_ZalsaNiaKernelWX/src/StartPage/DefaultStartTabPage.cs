using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.StartPage
{
	/// <summary>
	/// The start page of the application framework: the recent projects and documents of the vault, and the help of
	/// the kernel.
	/// </summary>
	internal sealed class DefaultStartTabPage : StartTabPage
	{
		public DefaultStartTabPage()
		{
			Title = Resources.Manager.GetString("Start Page");
			AddHelpLink(new HelpCommand());
			AddHelpLink(new AboutCommand());
		}
	}
}
