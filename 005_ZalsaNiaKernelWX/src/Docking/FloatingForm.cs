using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Tool form, owned by the form of the docking container, holding a floating zone of content
	/// windows. It closes when its zone empties; closing it by its close box hides its contents.
	/// </summary>
	[ToolboxItem(false)]
	internal sealed class FloatingForm : Form, IDragAreaSource
	{
		private DockingManager dockingManager;
		private WindowZone zone;
		private bool exiting;
		private bool closing;

		public FloatingForm(DockingManager inDockingManager, Point inLocation, Size inSize)
		{
			dockingManager = inDockingManager;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Location = inLocation;
			Size = inSize;
			BackColor = inDockingManager.BackColor;

			zone = new WindowZone(inDockingManager, DockingState.Floating);
			zone.Emptied += zone_Emptied;
			zone.ContentWindows.Modified += zone_Modified;
			Controls.Add(zone);

			Form owner = inDockingManager.DockingContainer.FindForm();
			if (owner != null)
				Owner = owner;
		}

		/// <summary>The floating zone of the form.</summary>
		public WindowZone Zone
		{
			get { return zone; }
		}

		/// <summary>
		/// Called before the contents leave the form for a dock: their floating place is kept and the
		/// form hides; it closes once its zone is empty.
		/// </summary>
		public void ExitFloating()
		{
			exiting = true;
			foreach (DockedContent content in zone.GetContents())
				content.NotifyLeavingFloating();
			Hide();
		}

		/// <summary>The windows of the zone take contents dropped on them.</summary>
		public void AddDragAreas(Redocker inRedocker, DragAreaList ioDragAreas)
		{
			foreach (ContentWindow window in zone.ContentWindows)
				window.AddDragAreas(inRedocker, ioDragAreas);
		}

		private void zone_Modified(object sender, EventArgs e)
		{
			if (zone == null)
				return;
			// The form takes the title of its only content.
			DockedContentList contents = zone.GetContents();
			Text = contents.Count == 1 ? contents[0].FullTitle : string.Empty;
		}

		private void zone_Emptied(object sender, EventArgs e)
		{
			zone = null;
			if (!closing)
				Close();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel || zone == null || exiting)
				return;

			// Closed by the user: the contents are hidden, each of them allowed to refuse.
			closing = true;
			foreach (DockedContent content in zone.GetContents())
			{
				if (!dockingManager.HideContent(content))
				{
					closing = false;
					e.Cancel = true;
					return;
				}
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			dockingManager.NotifyFloatingFormClosed(this);
			base.OnFormClosed(e);
		}
	}
}
