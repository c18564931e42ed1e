/*
 * Menu command that opens another document window on the active document and brings it to the
 * front. It is enabled only while an active window exists and allows new document windows.
 */
using System.Reflection;
using ZalsaNia.Kernel.WX.Documents;

namespace ZalsaNia.Kernel.WX.Commands {
	[Obfuscation(Exclude = true)]
	internal sealed class NewDocumentWindowCommand : MenuCommand {
		protected internal override bool CanInvoke {
			get {
				if (!base.CanInvoke) {
					return false;
				}
				DocumentWindow documentWindow = Application.ActiveDocumentWindow;
				return documentWindow != null && documentWindow.AllowsNewDocumentWindow;
			}
		}

		protected override bool SupportsPdmExplorerMode => true;

		protected override bool ModifiesCurrentDocument => false;

		public NewDocumentWindowCommand() {
		}

		protected override void Invoke() {
			ZalsaNia.Kernel.TX.Documents.IDocument document = Application.ActiveDocument;
			// AddNewDocumentWindow may return null, in which case nothing is activated.
			DocumentWindow documentWindow = Application.Window.AddNewDocumentWindow(document);
			if (documentWindow != null) {
				documentWindow.Activate();
			}
		}
	}
}
