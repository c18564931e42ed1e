using System.Drawing;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.WX.StartPage
{
	/// <summary>
	/// What the start page shows of a recent document: its name, project, preview, the factory of its type and where
	/// it is drawn.
	/// </summary>
	internal sealed class DocumentData
	{
		public string Name { get; set; }

		public string ProjectName { get; set; }

		public Bitmap Preview { get; set; }

		public IDocumentFactory Factory { get; set; }

		public Rectangle Bounds { get; set; }
	}
}
