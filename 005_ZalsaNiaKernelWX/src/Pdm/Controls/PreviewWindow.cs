using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
	/// <summary>
	/// Shows the preview of a revision of a document of the vault, or a text when it has none; a double click opens the
	/// document.
	/// </summary>
	public class PreviewWindow : UserControl
	{
		#region Fields

		private readonly PictureBox pictureBox = new PictureBox();
		private readonly ProgressBar progressBar = new ProgressBar();
		private MinorRevisionId minorRevisionId;
		private string noPreviewText = string.Empty;

		#endregion Fields

		#region Events

		/// <summary>
		/// Raised once the document shown was opened by a double click.
		/// </summary>
		public event EventHandler DocumentOpened;

		#endregion Events

		#region Constructors

		public PreviewWindow()
		{
			pictureBox.Dock = DockStyle.Fill;
			pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
			pictureBox.DoubleClick += pictureBox_DoubleClick;
			pictureBox.Paint += pictureBox_Paint;

			progressBar.Dock = DockStyle.Bottom;
			progressBar.Style = ProgressBarStyle.Marquee;
			progressBar.Visible = false;

			Controls.Add(pictureBox);
			Controls.Add(progressBar);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the revision shown; null or empty shows nothing.
		/// </summary>
		public MinorRevisionId MinorRevisionId
		{
			get { return minorRevisionId; }
			set
			{
				minorRevisionId = value;
				Image = null;

				if (value == null || value.Equals(MinorRevisionId.Empty))
					return;

				IPdmClient lClient = PdmClientStore.CurrentPdmClient;
				if (!Application.CanUsePdmServer(lClient))
					return;

				IDocumentMinorRevision lRevision = lClient.SearchDocumentMinorRevision(value);
				if (lRevision != null)
					Image = lRevision.PreviewBitmap;
			}
		}

		/// <summary>
		/// Gets or sets the image shown.
		/// </summary>
		public Image Image
		{
			get { return pictureBox.Image; }
			set
			{
				pictureBox.Image = value;
				pictureBox.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the text shown when there is no preview.
		/// </summary>
		public string NoPreviewText
		{
			get { return noPreviewText; }
			set
			{
				noPreviewText = value ?? string.Empty;
				pictureBox.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether the window is shown.
		/// </summary>
		public bool IsShown
		{
			get { return Visible; }
			set { Visible = value; }
		}

		/// <summary>
		/// Gets the bar shown while a preview loads.
		/// </summary>
		public ProgressBar ProgressBar
		{
			get { return progressBar; }
		}

		/// <summary>
		/// Gets the view showing the document itself, or null: the preview is its image.
		/// </summary>
		public Views.View View
		{
			get { return null; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Gets whether the vault has the revision inMinorRevisionId, so that its preview can be shown.
		/// </summary>
		public static bool CanShowMinorDocumentWindow(MinorRevisionId inMinorRevisionId)
		{
			IPdmClient lClient = PdmClientStore.CurrentPdmClient;
			return inMinorRevisionId != null && Application.CanUsePdmServer(lClient) && lClient.SearchDocumentMinorRevision(inMinorRevisionId) != null;
		}

		private void pictureBox_Paint(object sender, PaintEventArgs e)
		{
			if (pictureBox.Image != null || noPreviewText.Length == 0)
				return;

			TextRenderer.DrawText(e.Graphics, noPreviewText, Font, pictureBox.ClientRectangle, ForeColor,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
		}

		private void pictureBox_DoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(e);

			if (minorRevisionId == null || !Application.CanUsePdmServer(PdmClientStore.CurrentPdmClient))
				return;

			PdmClientStore.CurrentPdmClient.ActivateDocument(minorRevisionId, true);
			DocumentOpened?.Invoke(this, EventArgs.Empty);
		}

		#endregion Methods
	}
}
