using System;

namespace ZalsaNia.Kernel.TX.Documents
{
	/// <summary>
	/// Arguments of the closing of document windows: how they close, and whether a handler cancels it.
	/// </summary>
	public class DocumentClosingEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inClosureType"> how the documents close</param>
		public DocumentClosingEventArgs(DocumentClosureType inClosureType)
		{
			ClosureType = inClosureType;
		}

		/// <summary>
		/// Gets how the documents close.
		/// </summary>
		public DocumentClosureType ClosureType { get; }
		/// <summary>
		/// Gets or sets whether the closing is cancelled.
		/// </summary>
		public bool Cancel { get; set; }
	}
}
