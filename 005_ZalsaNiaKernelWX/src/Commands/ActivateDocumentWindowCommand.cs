/*
 * Builds one menu entry per open document window and brings the chosen window forward when
 * invoked. The provider's Commands getter wraps each window in Application.DocumentWindows in its
 * own command. Each command shows its window's title and icon and is checked while that window is
 * active. It also listens for the window's Closed event so it drops its reference once the window
 * is gone.
 */
using System;
using System.Drawing;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Menus;
using System.Reflection;

namespace ZalsaNia.Kernel.WX.Commands
{
	[Obfuscation(Exclude = true)]
	internal sealed class ActivateDocumentWindowCommandsProvider : CommandsProvider
	{
		#region Constructors

		public ActivateDocumentWindowCommandsProvider()
			: base()
		{
		}

		#endregion

		#region Proprietes

		/// <summary>
		/// A new list is built on every read, so it reflects windows opened or closed since the
		/// previous read.
		/// </summary>
		public override List<MenuCommand> Commands
		{
			get
			{
				List<MenuCommand> commands = new List<MenuCommand>();

				foreach (DocumentWindow documentWindow in Application.DocumentWindows)
				{
					MenuCommand command = new ActivateDocumentWindowCommand(documentWindow);
					commands.Add(command);
				}
				return commands;
			}
		}

		#endregion

	}

	[Obfuscation(Exclude = true)]
	internal sealed class ActivateDocumentWindowCommand : MenuCommand
	{
		#region Attributs

		private DocumentWindow documentWindow;

		#endregion

		#region Constructeur

		public ActivateDocumentWindowCommand()
			: base()
		{
		}

		public ActivateDocumentWindowCommand(DocumentWindow inDocumentWindow)
			: base()
		{
			documentWindow = inDocumentWindow;
			// The handler unsubscribes itself and clears the field, so this command stops holding
			// the window after it closes.
			documentWindow.Closed += new EventHandler(documentWindow_Closed);
		}

		#endregion

		#region Proprietes

		protected override bool ModifiesCurrentDocument => false;

		protected override bool NeedsCurrentDocument => false;

		protected override bool SupportsPdmExplorerMode => true;

		public DocumentWindow DocumentWindow
		{
			set
			{
				documentWindow = value;
			}
			get
			{
				return documentWindow;
			}
		}

		public override string Name
		{
			get
			{
				// The window is null once it has closed, which leaves the entry without a name.
				if (DocumentWindow == null)
					return null;

				return DocumentWindow.Title;
			}
		}

		public override Bitmap GetBitmap(Size inDesiredSize)
		{
			if (DocumentWindow == null || DocumentWindow.Icon == null)
				return null;

			// The full-size bitmap is only a temporary and is disposed once it has been scaled;
			// the caller receives only the resized copy.
			Bitmap tempBitmap = DocumentWindow.Icon.ToBitmap();
			Bitmap result = new Bitmap(tempBitmap, inDesiredSize);
			tempBitmap.Dispose();
			return result;
		}

		protected internal override bool IsChecked => DocumentWindow.IsActive;
		#endregion

		#region Methodes surchargees

		protected override void Invoke()
		{
			documentWindow.Activate();
		}

		public override object Clone()
		{
			ActivateDocumentWindowCommand result = base.Clone() as ActivateDocumentWindowCommand;
			result.DocumentWindow = DocumentWindow;
			return result;
		}

		#endregion

		#region Methodes privees

		private void documentWindow_Closed(object sender, EventArgs e)
		{
			documentWindow.Closed -= new EventHandler(documentWindow_Closed);
			documentWindow = null;
		}

		#endregion

	}
}
