using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// The drop place everywhere else on the screen: the dragged contents float in a form of the
	/// source's size, placed where the outline following the mouse shows.
	/// </summary>
	internal sealed class DragAreaFloating : DragArea
	{
		private Rectangle sourceRectangle;
		private Point offset;
		private Redocker redocker;

		/// <summary>
		/// inSource gives the size of the outline; inOffset is where the mouse holds the source,
		/// from its top left corner.
		/// </summary>
		public DragAreaFloating(Rectangle inScreen, Rectangle inSource, Point inOffset, Redocker inRedocker)
			: base(inScreen, inSource)
		{
			sourceRectangle = inSource;
			offset = inOffset;
			redocker = inRedocker;
		}

		private Rectangle OutlineAt(Point inMousePos)
		{
			return new Rectangle(inMousePos.X - offset.X, inMousePos.Y - offset.Y, sourceRectangle.Width, sourceRectangle.Height);
		}

		public override void DrawIndicator(Point mousePos)
		{
			TargetBounds = OutlineAt(mousePos);
			DrawReversible(TargetBounds);
		}

		public override void UpdateForMousePosition(Point mousePos, Redocker inRedocker)
		{
			Rectangle outline = OutlineAt(mousePos);
			if (outline == TargetBounds)
				return;
			DrawReversible(TargetBounds);
			TargetBounds = outline;
			DrawReversible(TargetBounds);
		}

		public override bool ApplyChange(Point inScreenPos, Redocker inRedocker)
		{
			Rectangle outline = OutlineAt(inScreenPos);
			DockingManager dockingManager = Application.Window.DockingManager;
			DockedContentList moved = new DockedContentList();

			switch (inRedocker.SourceType)
			{
				case RedockerSourceType.FloatingForm:
					inRedocker.FloatingForm.Location = outline.Location;
					return true;

				case RedockerSourceType.ContentWindow:
					{
						// A window alone in its floating form just moves the form.
						Form form = inRedocker.ContentWindow.FindForm();
						if (inRedocker.ContentWindow.State == DockingState.Floating && form is FloatingForm && ((FloatingForm)form).Zone.ContentWindows.Count == 1)
						{
							form.Location = outline.Location;
							return true;
						}
						moved.AddRange(inRedocker.ContentWindow.Contents);
					}
					break;

				case RedockerSourceType.CentralContent:
					{
						// A document page leaves its tab control for a floating window.
						TabPage page = (TabPage)inRedocker.Content.Control;
						if (page.TabControl != null)
						{
							TabPage.CanNotifyActivated = false;
							page.TabControl.TabPages.Remove(page);
							TabPage.CanNotifyActivated = true;
						}
						moved.Add(inRedocker.Content);
					}
					break;

				default:
					moved.Add(inRedocker.Content);
					break;
			}

			foreach (DockedContent content in moved)
			{
				content.RecordRestore();
				content.NotifyLeavingFloating();
				content.FloatingLocation = outline.Location;
				content.DisplaySize = outline.Size;
				content.Docked = false;
			}

			// The first content makes the form, the others join its window.
			ContentWindow window = null;
			foreach (DockedContent content in moved)
			{
				dockingManager.HideContentRaw(content, false);
				if (window == null)
				{
					WindowZone zone = dockingManager.GetZoneForRestore(DockingState.Floating, new SX.Collections.StringList(), new SX.Collections.StringList(), content);
					window = dockingManager.AddContentToZone(content, zone, 0);
				}
				else
				{
					dockingManager.AddContentToContentWindow(content, window);
				}
			}
			return true;
		}
	}
}
