using System;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Documents
{
	/// <summary>
	/// The grid cell edited by a document edit: it holds a value of the edit's document value type and shows it as the
	/// edit formats it.
	/// </summary>
	public class DataGridViewDocumentEditBaseCell<DocumentValueTypeT> : DataGridViewEditingTextBoxCell
	{
		public override Type ValueType
		{
			get { return typeof(DocumentValueTypeT); }
		}
	}
}
