/*
 * A document picker control whose value is an IDocument. It converts between that value and a
 * minor revision id: an id is resolved to a document through DocumentStore by the id's identifying
 * string, and the id is read back from the document. Only a null document counts as empty, and the
 * inherited colour properties are hidden from the designer.
 */
using System.ComponentModel;
using System.Drawing;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using Color = System.Drawing.Color;

namespace ZalsaNia.Kernel.WX.Documents
{
	/// <summary>
	/// A widget enabling to select a document.
	/// </summary>
	[ToolboxItem (true)]
	public sealed class DocumentEdit : DocumentEditBase <IDocument>
	{
		public DocumentEdit ()
			: base ()
		{
		}
		
		/// <summary>
		/// Hidden from the property grid and from designer serialization; reads and writes still go
		/// straight to the base control.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}
		
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}
				
		/// <summary>
		/// Sets widget value to <c>null</c>.
		/// </summary>
		public override void Clear ()
		{
			Value = null;
		}
		
		// Overrides.
		
		protected override bool IsNullOrEmpty (IDocument inValue)
		{
			return inValue == null;
		}
		
		protected override IDocument GetDocumentValue (MinorRevisionId inMinorRevisionId)
		{
			// Whatever SearchDocument returns for the identifying string is passed straight
			// through, with no fallback when nothing is found.
			IDocument value = DocumentStore.SearchDocument (inMinorRevisionId.GetIdentifyingString ());
			return value;
		}
		
		protected override MinorRevisionId GetMinorRevisionId (IDocument inDocumentValue)
		{
			// A null document maps to a null id, matching the rule that only null is empty.
			if (inDocumentValue == null)
				return null;
			
			return inDocumentValue.MinorRevisionId;
		}
	}
}
