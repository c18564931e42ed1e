using System.Drawing;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Pdm.Commands;

namespace ZalsaNia.Kernel.WX.StartPage
{
	/// <summary>
	/// A link of the recent projects of the start page, opening the project; the box left of it pins the project at
	/// the top of the list.
	/// </summary>
	internal sealed class ProjectLink : Link
	{
		private const int PinSize = 16;

		public ProjectLink(StartTabPage inOwner, MinorRevisionId inProjectMinorRevision)
			: base(inOwner)
		{
			ProjectMinorRevision = inProjectMinorRevision;
		}

		/// <summary>
		/// Gets the revision of the project.
		/// </summary>
		public MinorRevisionId ProjectMinorRevision { get; }

		/// <summary>
		/// Gets the area of the pin box, left of the link.
		/// </summary>
		public Rectangle PinBounds
		{
			get { return new Rectangle(Bounds.Left - PinSize - 2, Bounds.Top + (Bounds.Height - PinSize) / 2, PinSize, PinSize); }
		}

		/// <summary>
		/// Gets or sets the state the pin box is drawn in: hot while the mouse is over it.
		/// </summary>
		public ItemState PinBitmapState { get; set; }

		/// <summary>
		/// Opens the project.
		/// </summary>
		public override void Invoke()
		{
			new OpenProjectCommand(ProjectMinorRevision).DoInvoke();
		}
	}
}
