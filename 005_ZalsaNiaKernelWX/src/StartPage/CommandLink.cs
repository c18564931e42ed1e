using System.Drawing;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.StartPage
{
	/// <summary>
	/// A link of the help zone of the start page, running a command.
	/// </summary>
	internal sealed class CommandLink : Link
	{
		private readonly MenuCommand command;

		public CommandLink(StartTabPage inOwner, MenuCommand inCommand)
			: base(inOwner)
		{
			command = inCommand;
			Text = inCommand.GetMenuText();
			Image = inCommand.GetBitmap(new Size(16, 16));
		}

		/// <summary>
		/// Runs a copy of the command.
		/// </summary>
		public override void Invoke()
		{
			MenuCommand lCommand = (MenuCommand)command.Clone();
			lCommand.IsFromUserAction = true;
			lCommand.DoInvoke();
		}
	}
}
