/*
 * Closes all open document windows in one call. It needs neither a current document nor an active
 * window, so it stays usable when none are open.
 */
using System.Reflection;

namespace ZalsaNia.Kernel.WX.Commands
{
	[Obfuscation(Exclude = true)]
	internal sealed class CloseAllDocumentWindowsCommand : MenuCommand
	{
		#region Constructors

		public CloseAllDocumentWindowsCommand()
			: base()
		{
		}

		#endregion

		#region Proprietes

		/// <summary>
		/// This only forwards to the base check and adds no further condition.
		/// </summary>
		protected internal override bool CanInvoke
		{
			get
			{
				return base.CanInvoke;
			}
		}

		protected override bool SupportsPdmExplorerMode => true;

		protected override bool ModifiesCurrentDocument => false;

		protected override bool NeedsCurrentDocument => false;

		protected override bool NeedsActiveDocumentWindow => false;
		#endregion

		#region Methodes surchargees

		protected override void Invoke()
		{
			Application.CloseAllDocumentWindows();
		}

		#endregion

	}
}
