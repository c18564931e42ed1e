using System;

namespace ZalsaNia.Kernel.TX.Documents
{
	/// <summary>
	/// Arguments of the adding of a reference from a document to another.
	/// </summary>
	public class DocumentReferenceEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inDocument"> referencing document</param>
		/// <param name="inTarget"> referenced document</param>
		public DocumentReferenceEventArgs(IDocument inDocument, IDocument inTarget)
		{
			Document = inDocument;
			Target = inTarget;
		}

		/// <summary>
		/// Gets the referencing document.
		/// </summary>
		public IDocument Document { get; }
		/// <summary>
		/// Gets the referenced document.
		/// </summary>
		public IDocument Target { get; }
	}
}
