/*
 * Holds the state of one drag: selection, source and target controls with their positions, mouse
 * buttons, modifier keys and a free Tag.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaNia.Kernel.WX.DragDrop
{
	public class DragDropArgs
	{
		/// <summary>
		/// Takes the live mouse buttons and modifier keys at the moment of construction.
		/// </summary>
		public DragDropArgs()
		{
			this.MouseButtons = Control.MouseButtons;
			this.ModifierKeys = Control.ModifierKeys;
		}

		/// <summary>
		/// Copies every field except Tag; Selections and both controls are shared references, not
		/// copies.
		/// </summary>
		public DragDropArgs(DragDropArgs inEventArgs)
		{
			this.Selections = inEventArgs.Selections;
			this.Source = inEventArgs.Source;
			this.SourcePosition = inEventArgs.SourcePosition;
			this.Target = inEventArgs.Target;
			this.TargetPosition = inEventArgs.TargetPosition;
			this.MouseButtons = inEventArgs.MouseButtons;
			this.ModifierKeys = inEventArgs.ModifierKeys;
		}

		public object Selections;

		public Control Source;

		public Point SourcePosition = Point.Empty;

		public Control Target;

		public Point TargetPosition = Point.Empty;

		public MouseButtons MouseButtons;

		public Keys ModifierKeys;

		public object Tag;
	}
}
