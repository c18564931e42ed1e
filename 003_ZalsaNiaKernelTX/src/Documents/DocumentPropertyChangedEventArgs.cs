using System;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Documents
{
	/// <summary>
	/// Arguments of the change of a property of a document.
	/// </summary>
	public class DocumentPropertyChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inProperty"> property changed</param>
		public DocumentPropertyChangedEventArgs(UniversalProperty inProperty)
		{
			Property = inProperty;
		}

		/// <summary>
		/// Gets the property changed.
		/// </summary>
		public UniversalProperty Property { get; }
	}
}
