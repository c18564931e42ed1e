using System.Drawing;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// A drop place offered while a <see cref="Redocker"/> drags: the mouse over <see cref="HotBounds"/>
	/// selects it, and the preview is drawn over <see cref="TargetBounds"/>. Both are in screen
	/// coordinates. The preview is drawn on the drag overlay of <see cref="DrawTools"/>, where drawing
	/// the same outline a second time takes it away again.
	/// </summary>
	internal abstract class DragArea
	{
		private Rectangle hotBounds;
		private Rectangle targetBounds;

		protected DragArea(Rectangle inHotBounds, Rectangle inTargetBounds)
		{
			hotBounds = inHotBounds;
			targetBounds = inTargetBounds;
		}

		/// <summary>Where the mouse selects this area.</summary>
		public Rectangle HotBounds
		{
			get { return hotBounds; }
		}

		/// <summary>Where the dragged element would go.</summary>
		public Rectangle TargetBounds
		{
			get { return targetBounds; }
			protected set { targetBounds = value; }
		}

		/// <summary>
		/// Moves the dragged element here; false when nothing moved (the source then puts back what it
		/// took out for the drag).
		/// </summary>
		public virtual bool ApplyChange(Point inScreenPos, Redocker inRedocker)
		{
			return false;
		}

		/// <summary>Shows the preview when the mouse enters the area.</summary>
		public virtual void DrawIndicator(Point mousePos)
		{
			DrawReversible(TargetBounds);
		}

		/// <summary>Takes the preview away when the mouse leaves the area or the drag ends.</summary>
		public virtual void RemoveIndicator(Point mousePos)
		{
			DrawReversible(TargetBounds);
		}

		/// <summary>Follows the mouse while it stays in the area; the preview of most areas does not move.</summary>
		public virtual void UpdateForMousePosition(Point mousePos, Redocker inRedocker)
		{
		}

		/// <summary>Draws (or, drawn again, removes) the outline of the preview.</summary>
		protected virtual void DrawReversible(Rectangle rect)
		{
			DrawTools.DrawDragRectangle(rect, 4);
		}
	}
}
