// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogFilter (Windows API Code Pack).
namespace Microsoft.WindowsAPICodePack.Dialogs
{
	/// <summary>
	/// A file type of a common file dialog: its name and its extensions ("*.txt;*.log").
	/// </summary>
	public class CommonFileDialogFilter
	{
		public CommonFileDialogFilter(string inDisplayName, string inExtensionList)
		{
			DisplayName = inDisplayName;
			ExtensionList = inExtensionList;
		}

		public string DisplayName { get; set; }

		public string ExtensionList { get; set; }

		/// <summary>
		/// Gets the filter as the WinForms dialogs write it: "Name|*.a;*.b".
		/// </summary>
		internal string ToWinFormsFilter()
		{
			return DisplayName + "|" + ExtensionList;
		}
	}
}
