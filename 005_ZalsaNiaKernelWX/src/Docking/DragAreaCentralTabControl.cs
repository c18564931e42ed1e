using System;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Drag area class corresponding to a tab control at the center of an MDI form
	/// </summary>
	internal sealed class DragAreaCentralTabControl : DragArea
	{
		// Attributes
		private TabControl tabControl;

		// Methods
		public DragAreaCentralTabControl(Rectangle inHotBounds, Rectangle inTargetBounds, TabControl inTabControl) : base(inHotBounds, inTargetBounds)
		{
			this.tabControl = inTabControl;
		}

		/// <summary>
		/// Moves the dragged content into the central tab control
		/// </summary>
		/// <param name="inScreenPos">Screen position of the drop</param>
		/// <param name="inRedocker">Redocker holding the dragged source</param>
		/// <returns>True if success</returns>
		public override Boolean ApplyChange(Point inScreenPos, Redocker inRedocker)
		{
			// Close all the showing autohide windows
			Application.Window.DockingManager.RemoveShowingAutoHideWindows();

			switch (inRedocker.SourceType)
			{
				case RedockerSourceType.ContentInsideWindow:
					if (inRedocker.Content.ContentWindow.State == DockingState.Floating)
					{
						// Must run while the content is still in its floating window, before the
						// removal below.
						inRedocker.Content.NotifyLeavingFloating();
					}
					inRedocker.Content.ContentWindow.Contents.Remove(inRedocker.Content);

					// The content's control is cast to a TabPage; any other control type throws
					// here.
					TabPage tabPage = (TabPage)inRedocker.Content.Control;
					this.tabControl.TabPages.Add(tabPage);
					this.tabControl.SelectedTab = tabPage;
					this.tabControl.FindForm().Activate();
					break;

				case RedockerSourceType.FloatingForm:
					Int32 selectedContentWindowCount = inRedocker.FloatingForm.Zone.ContentWindows.Count;
					for (int selectedContentWindowIndex = 0; selectedContentWindowIndex < selectedContentWindowCount; selectedContentWindowIndex++)
					{
						// Always index 0: each pass empties this window's contents, so the zone's
						// remaining windows shift down; the count is captured before the loop.
						ContentWindow selectedContentWindow = inRedocker.FloatingForm.Zone.ContentWindows[0];
						 
						Int32 selectedContentCount = selectedContentWindow.Contents.Count;
						// Captured before the pages are moved so the page that was selected in
						// this window can be reselected afterwards.
						TabPage selectedTabPage = selectedContentWindow.TabControl.SelectedTab;
						for (int selectedContentIndex = 0; selectedContentIndex < selectedContentCount; selectedContentIndex++)
						{
							// Always index 0 because RemoveAt(0) below shifts the rest down; e.g.
							// with 3 contents, index 0 is read three times.
							DockedContent content = selectedContentWindow.Contents[0];

							// Remove content from contents of window WITHOUT notifying activation
							TabPage.CanNotifyActivated = false;
							selectedContentWindow.Contents.RemoveAt(0);
							// Re-enabled straight after the removal so that only this removal
							// skips activation notices.
							TabPage.CanNotifyActivated = true;
							this.tabControl.TabPages.Add((TabPage)content.Control);
						}

						if (selectedTabPage != null)
						{
							this.tabControl.SelectedTab = selectedTabPage;
						}
					}

					this.tabControl.FindForm().Activate();
					break;
				default:
					// Every source type other than the two above is rejected.
					throw new NotSupportedException("Can only be used with a document content coming from a FloatingForm.");
			}

			return true;
		}

		protected override void DrawReversible(Rectangle rect)
		{
			DrawTools.DrawDragRectangle(TargetBounds, 4, Edge.Left | Edge.Top | Edge.Right | Edge.Bottom, TargetBounds);
		}
	}
}
