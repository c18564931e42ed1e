/*
 * Closes every open document window except one kept window. The kept window is the one given at
 * construction or, if none was given, the window active when the command runs. Invoke first
 * collects the other windows, then closes them in one batch call, and it skips that call when
 * nothing is left to close.
 */
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Documents;
using System.Reflection;

namespace ZalsaNia.Kernel.WX.Commands
{
	[Obfuscation(Exclude = true)]
	internal sealed class CloseAllButActiveDocumentWindowsCommand : MenuCommand
	{
		#region Champs

		private DocumentWindow documentWindow;

		#endregion

		#region Constructors

		public CloseAllButActiveDocumentWindowsCommand()
			: base()
		{

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="inDocumentWindow"></param>
		public CloseAllButActiveDocumentWindowsCommand(DocumentWindow inDocumentWindow)
		{
			documentWindow = inDocumentWindow;
		}

		#endregion

		#region Proprietes

		/// <summary>
		/// The command is disabled when no window is active, even if a specific window was passed
		/// to the constructor.
		/// </summary>
		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
					return false;
				else
					return Application.ActiveDocumentWindow != null;
			}
		}

		protected override bool SupportsPdmExplorerMode => true;

		protected override bool ModifiesCurrentDocument => false;
		#endregion

		#region Methodes surchargees

		protected override void Invoke()
		{
			List<DocumentWindow> documentWindowsList = new List<DocumentWindow>();

			// Candidates go into a separate list, so closing starts only after the enumeration of
			// Application.DocumentWindows has finished.
			foreach (DocumentWindow documentWindow in Application.DocumentWindows)
			{
				if (this.documentWindow != null)
				{
					if (documentWindow == this.documentWindow)
						continue;
				}
				else
				{
					if (documentWindow == Application.ActiveDocumentWindow)
						continue;
				}

				// Make list
				documentWindowsList.Add(documentWindow);
			}
			// When the kept window is the only one open, the list is empty and nothing is closed.
			if (documentWindowsList.Count == 0)
				return;

			Application.CloseDocumentWindows(documentWindowsList);
		}

		public override object Clone()
		{
			CloseAllButActiveDocumentWindowsCommand result = base.Clone() as CloseAllButActiveDocumentWindowsCommand;
			result.documentWindow = documentWindow;
			return result;
		}

		#endregion

	}
}
