/*
 * A bold, non-selectable label for section headings; when the shortened text differs from the full
 * text, the full text becomes the tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	public sealed class ToolStripSectionItem : ToolStripLabel
	{
		#region Globals
		static Font boldFont;
		#endregion

		#region Members

		string fullText;
		#endregion

		#region Constructors

		public ToolStripSectionItem( string inText )
		: this( inText, inText )
		{
		}

		public ToolStripSectionItem( string inText, string inFullText )
		: base( inText )
		{
			if ( inFullText == null )
			{
				throw new ArgumentNullException( "inFullText" );
			}

			this.fullText = inFullText;
			if ( inText != inFullText )
			{
				ToolTipText = inFullText;
			}
			// The bold font is static and shared by all instances, built once from the Font of the
			// first item created.
			if ( boldFont == null )
			{
				boldFont = new Font( Font, FontStyle.Bold );
			}
			Font = boldFont;
		}
		#endregion

		#region Properties

		public override bool CanSelect
		{
			get
			{
				return false;
			}
		}
		#endregion
	}
}
