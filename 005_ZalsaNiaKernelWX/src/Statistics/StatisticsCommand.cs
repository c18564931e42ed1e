/*
 * Menu command that opens the statistics dialog centered on screen. It needs no current document,
 * does not modify one, and is also offered in PDM explorer mode.
 */
using System.Reflection;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Statistics
{
	///	<summary>
	///	Command displaying the statistics.
	///	</summary>
	[Obfuscation(Exclude = true)]
	internal sealed class StatisticsCommand : MenuCommand
	{
		#region Constructors

		public StatisticsCommand() { }

		#endregion Constructors

		#region Properties

		///	<seealso cref="Command.ShortcutKey"/>
		protected override Keys ShortcutKey
		{
			// The flags are combined with bitwise OR, so the shortcut fires only when Ctrl, Shift
			// and Alt are all held with F12.
			get { return Keys.F12 | Keys.Shift | Keys.Control | Keys.Alt; }
		}

		///	<seealso cref="Command.NeedsCurrentDocument"/>
		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}

		///	<seealso cref="Command.ModifiesCurrentDocument"/>
		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}

		///	<seealso cref="Command.SupportsPdmExplorerMode"/>
		protected override bool SupportsPdmExplorerMode
		{
			get { return true; }
		}

		#endregion Properties

		#region Methods

		///	<seealso cref="Command.Invoke"/>
		protected override void Invoke()
		{
			// The dialog receives this command instance and is shown modally.
			StatisticsDialog dialog = new StatisticsDialog(this);
			dialog.ShowDialog(FormStartPosition.CenterScreen);
		}

		#endregion Methods
	}
}
