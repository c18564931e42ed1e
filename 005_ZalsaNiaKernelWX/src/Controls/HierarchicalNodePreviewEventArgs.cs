using System;
using System.Drawing;

using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Provides data for an HierarchicalNodePreview event.
	/// </summary>
	public sealed class HierarchicalNodePreviewEventArgs : EventArgs
	{
		private HierarchicalNode node;
		private Image image;
		/// <summary>
		/// MinorRevisionId and Image exclude each other: a handler supplies either a revision whose
		/// preview is fetched, or a ready image.
		/// </summary>
		private MinorRevisionId minorRevisionId;

		/// <summary>
		/// Instantiates a HierarchicalNodePreviewEventArgs.
		/// </summary>
		/// <param name="inNode"></param>
		public HierarchicalNodePreviewEventArgs(HierarchicalNode inNode)
		{
			this.node = inNode;
		}

		/// <summary>
		/// Gets the node for which you want the preview.
		/// </summary>
		public HierarchicalNode Node
		{
			get
			{
				return this.node;
			}
		}

		/// <summary>
		/// Gets the corresponding PdmMinorRevisionId.
		/// </summary>
		public MinorRevisionId MinorRevisionId
		{
			get
			{
				return this.minorRevisionId;
			}
			set
			{
				// This throws once an image has been set, so a handler must pick one source.
				if (this.image != null)
					throw new Exception("PdmMinorRevisionId cannot be assigned if Image is not null.");
				this.minorRevisionId = value;
			}
		}

		/// <summary>
		/// Gets or sets the image.
		/// </summary>
		public Image Image
		{
			get
			{
				return this.image;
			}
			set
			{
				// This throws when a revision id has already been set.
				if (this.minorRevisionId != (MinorRevisionId)null)
					throw new Exception("Image cannot be assigned if PdmMinorRevisionId is not null.");
				this.image = value;
			}
		}
	}
}
