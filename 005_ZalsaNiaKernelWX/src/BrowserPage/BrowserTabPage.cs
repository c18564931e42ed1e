using System;
using System.Windows.Forms;

using TabPage = ZalsaNia.Kernel.WX.Docking.TabPage;

namespace ZalsaNia.Kernel.WX.BrowserPage
{
	/// <summary>
	/// A page among the documents showing a web page.
	/// </summary>
	public sealed class BrowserTabPage : TabPage
	{
		private readonly WebBrowser webBrowser = new WebBrowser();

		private BrowserTabPage(string inAddress)
			: base(inAddress)
		{
			webBrowser.Dock = DockStyle.Fill;
			webBrowser.DocumentTitleChanged += webBrowser_DocumentTitleChanged;
			Controls.Add(webBrowser);
			webBrowser.Navigate(new Uri(inAddress));
		}

		/// <summary>
		/// Shows inAddress in a new page of the active tab group of the application window.
		/// </summary>
		public static void ShowBrowserPage(string inAddress)
		{
			Application.Window.AddPage(new BrowserTabPage(inAddress));
		}

		private void webBrowser_DocumentTitleChanged(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(webBrowser.DocumentTitle))
				Title = webBrowser.DocumentTitle;
		}
	}
}
