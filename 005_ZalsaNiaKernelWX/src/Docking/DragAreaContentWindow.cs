using System;
using System.Drawing;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Drops the dragged contents into a content window, as more tabs of it. Dropping a window's
	/// own content back on it changes nothing.
	/// </summary>
	internal sealed class DragAreaContentWindow : DragArea
	{
		private ContentWindow contentWindow;
		private bool isSender;

		public DragAreaContentWindow(Rectangle inHotBounds, Rectangle inTargetBounds, ContentWindow inContentWindow, bool inIsSender)
			: base(inHotBounds, inTargetBounds)
		{
			contentWindow = inContentWindow;
			isSender = inIsSender;
		}

		public override bool ApplyChange(Point inScreenPos, Redocker inRedocker)
		{
			if (isSender || contentWindow.IsDisposed)
				return false;

			DockingManager dockingManager = contentWindow.DockingManager;
			DockedContentList moved = new DockedContentList();
			switch (inRedocker.SourceType)
			{
				case RedockerSourceType.ContentInsideWindow:
					moved.Add(inRedocker.Content);
					break;
				case RedockerSourceType.ContentWindow:
					moved.AddRange(inRedocker.ContentWindow.Contents);
					break;
				case RedockerSourceType.FloatingForm:
					inRedocker.FloatingForm.ExitFloating();
					moved.AddRange(inRedocker.FloatingForm.Zone.GetContents());
					break;
				default:
					// Document pages only go to the central tab controls.
					return false;
			}

			foreach (DockedContent content in moved)
			{
				if (content.ContentWindow != null && content.ContentWindow.State == DockingState.Floating)
					content.NotifyLeavingFloating();
				dockingManager.HideContentRaw(content, false);
				dockingManager.AddContentToContentWindow(content, contentWindow);
			}
			return true;
		}
	}
}
