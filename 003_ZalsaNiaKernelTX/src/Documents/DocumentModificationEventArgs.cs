using System;

namespace ZalsaNia.Kernel.TX.Documents
{
	/// <summary>
	/// Arguments of the modification of a document.
	/// </summary>
	public class DocumentModificationEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inIsSignificant"> whether the modification changes what the document describes</param>
		public DocumentModificationEventArgs(bool inIsSignificant)
		{
			IsSignificant = inIsSignificant;
		}

		/// <summary>
		/// Gets whether the modification changes what the document describes.
		/// </summary>
		public bool IsSignificant { get; }
	}
}
