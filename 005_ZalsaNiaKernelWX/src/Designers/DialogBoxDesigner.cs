using System.Windows.Forms.Design;

namespace ZalsaNia.Kernel.WX.Designers
{
	/// <summary>
	/// The root designer of the dialog boxes: a dialog box is designed as a document, its controls dropped onto it.
	/// </summary>
	internal sealed class DialogBoxDesigner : DocumentDesigner
	{
	}
}
