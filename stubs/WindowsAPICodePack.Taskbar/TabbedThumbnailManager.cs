// Stand-in for Microsoft.WindowsAPICodePack.Taskbar.TabbedThumbnailManager (Windows API Code Pack):
// keeps the previews added, one a control, with nothing shown since there is no taskbar here.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
	/// <summary>The thumbnail previews of the tabs, one a control.</summary>
	public sealed class TabbedThumbnailManager
	{
		private Dictionary<Control, TabbedThumbnail> previews = new Dictionary<Control, TabbedThumbnail>();
		private TabbedThumbnail activeTab;

		internal TabbedThumbnailManager()
		{
		}

		public void AddThumbnailPreview(TabbedThumbnail preview)
		{
			if (previews.ContainsKey(preview.Control))
				throw new ArgumentException("A preview of this control was added already.");
			previews.Add(preview.Control, preview);
		}

		public bool IsThumbnailPreviewAdded(Control control)
		{
			return previews.ContainsKey(control);
		}

		public TabbedThumbnail GetThumbnailPreview(Control control)
		{
			TabbedThumbnail preview;
			return previews.TryGetValue(control, out preview) ? preview : null;
		}

		public void RemoveThumbnailPreview(TabbedThumbnail preview)
		{
			previews.Remove(preview.Control);
			if (activeTab == preview)
				activeTab = null;
		}

		public void SetActiveTab(TabbedThumbnail preview)
		{
			activeTab = preview;
		}
	}
}
