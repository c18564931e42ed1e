using ZalsaNia.Kernel.WX.Documents;
using System.Reflection;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Command for CloseDocument.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal sealed class CloseDocumentCommand : MenuCommand
	{
		#region Champs

		private DocumentWindow documentWindow;
		/// <summary>
		/// Only meaningful after Invoke has run; it stays false if closing was refused.
		/// </summary>
		private bool isDocumentClosed;

		#endregion

		#region Constructors

		public CloseDocumentCommand()
			: base()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inDocumentWindow">DocumentWindow.</param>
		public CloseDocumentCommand(DocumentWindow inDocumentWindow)
		{
			documentWindow = inDocumentWindow;
		}

		#endregion

		#region Proprietes

		/// <summary>
		/// Determines whether the current command can be invoked or not.
		/// </summary>
		protected internal override bool CanInvoke
		{
			get
			{
				// The active window is required even when a specific window is passed in.
				if (!base.CanInvoke)
					return false;
				else
					return Application.ActiveDocumentWindow != null;
			}
		}

		protected override bool SupportsPdmExplorerMode => true;

		protected override bool ModifiesCurrentDocument => false;

		/// <summary>
		/// Gets a boolean value indicating if document has been actually closed during the command invocation.
		/// </summary>
		public bool IsDocumentClosed => isDocumentClosed;
		#endregion

		#region Methodes surchargees

		/// <summary>
		/// Executes the command.
		/// </summary>
		protected override void Invoke()
		{
			// A specific window takes precedence; otherwise the window active at invocation time
			// is closed.
			if (documentWindow != null)
				isDocumentClosed = Application.CloseDocumentWindow(documentWindow);
			else
				isDocumentClosed = Application.CloseDocumentWindow(Application.ActiveDocumentWindow);
		}

		/// <summary>
		/// Create a new copy of the MenuCommand.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			CloseDocumentCommand result = base.Clone() as CloseDocumentCommand;
			// The target is kept in the copy, but isDocumentClosed starts false in every new
			// instance.
			result.documentWindow = documentWindow;
			return result;
		}

		#endregion

	}
}
