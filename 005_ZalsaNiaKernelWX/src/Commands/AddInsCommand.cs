/*
 * Menu command that opens the add-ins dialog modally, centered on the screen. It needs no current
 * document, does not modify one, and stays available in analysis-only mode.
 */
using System.Reflection;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX.GraphicsML;
using ZalsaNia.Kernel.WX;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Documents;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Description of the AddInsCommand command.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal sealed class AddInsCommand : MenuCommand
	{
		/// <summary>
		/// Standard constructor.
		/// </summary>
		public AddInsCommand()
		{
		}

		protected override bool NeedsCurrentDocument
		{
			get
			{
				return false;
			}
		}

		protected override bool ModifiesCurrentDocument
		{
			get
			{
				return false;
			}
		}

		protected internal override bool SupportsAnalysisOnlyMode
		{
			get { return true; }
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		protected override void Invoke()
		{
			AddInsDialog dialog = new AddInsDialog(this);
			// Blocks until the user closes the dialog, and the command does nothing after it.
			dialog.ShowDialog(FormStartPosition.CenterScreen);
		}
	}
}
