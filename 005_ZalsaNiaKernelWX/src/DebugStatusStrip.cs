using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Views;
using ZalsaNia.Kernel.WX.Win32;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// A status strip for the debug window.
	/// </summary>
	[ToolboxItem(false)]
	internal sealed class DebugStatusStrip : ToolStrips.StatusStrip
	{
		private StatusLabel statusLabel;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="inApplicationWindow">The application window associated to the status strip.</param>
		public DebugStatusStrip(ApplicationWindow inApplicationWindow)
		{
			// Create and set label
			statusLabel = new StatusLabel();
			statusLabel.TextAlign = ContentAlignment.MiddleLeft;
			statusLabel.Visible = true;
			Items.Add(statusLabel);
		}

		/// <summary>
		/// Gets/sets the current status bar text.
		/// </summary>
		public override string Text
		{
			get
			{
				return statusLabel.Text;
			}

			set
			{
				// An unchanged text returns early, which avoids a repaint and the prompt checks in
				// the label's Update.
				if (statusLabel.Text == value)
					return;

				statusLabel.Text = value;

				// Force repainting by updating the status bar. Use update instead of refresh to keep
				// control focus because sometimes the focus of the window is lost while using the
				// refresh method.
				statusLabel.Update();
			}
		}

		/// <summary>
		/// Gets/sets the default text for starting a command.
		/// </summary>
		internal string DefaultText
		{
			get
			{
				return statusLabel.DefaultText;
			}

			set
			{
				statusLabel.DefaultText = value;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// When the bottom taskbar auto-hides and the window is maximized, the strip covers the
			// edge that reveals it; the mouse on the last two pixel rows brings the taskbar back.
			if (Application.HasAutoHideBarOnEdge(Shell32.DesktopEdge.Bottom) &&
					Application.Window.WindowState == FormWindowState.Maximized &&
					e.Y >= Height - 2)
			{
				// The taskbar window is found by its shell class name, and SetWindowPos is called
				// with only the show flag, so it is shown without being moved.
				IntPtr trayhWnd = User32.FindWindow("Shell_traywnd", "");
				User32.SetWindowPos(trayhWnd, IntPtr.Zero, 0, 0, 0, 0, (uint)User32.SwpFlags.ShowWindow);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Under the same conditions as the mouse handler, a line two pixels above the bottom
			// marks the zone that reveals the taskbar.
			if (Application.HasAutoHideBarOnEdge(Shell32.DesktopEdge.Bottom) &&
					Application.Window.WindowState == FormWindowState.Maximized)
			{
				e.Graphics.DrawLine(Drawing.Pens.Black, 0, Height - 2, Width, Height - 2);
			}
		}

		/// <summary>
		/// Defines a status strip label.
		/// </summary>
		private class StatusLabel : ToolStrips.ToolStripLabel
		{
			private string defaultText;
			private string readyText;

			public StatusLabel()
			{
				readyText = Resources.Manager.GetString("Ready.");
				defaultText = readyText;
			}

			/// <summary>
			/// Gets/sets the default text for starting a command.
			/// </summary>
			internal string DefaultText
			{
				get
				{
					return defaultText;
				}

				set
				{
					// A null or empty value restores the localized "Ready." text, so the default
					// is never empty.
					if (string.IsNullOrEmpty(value))
					{
						defaultText = readyText;
					}
					else
					{
						defaultText = value;
					}
				}
			}

			/// <summary>
			/// This Update also restores the default text, and only when no view's prompt manager
			/// has a selected control, no command is active and the progress display is inactive.
			/// </summary>
			public override void Update()
			{
				DocumentWindow documentWindow = Application.ActiveDocumentWindow;

				if (documentWindow != null)
				{
					foreach (Views.View view in documentWindow.Views)
					{
						if (view.ManagesPrompts && view.PromptManager.SelectedControl != null)
						{
							// One prompt control in focus in any view is enough to leave the
							// current text untouched.
							return;
						}
					}
				}

				if (Application.ActiveCommand == null)
				{
					// Do not reset the status if the command progress bar is active
					ApplicationWindow applicationWindow = Application.Window;

					if (applicationWindow == null)
					{
						return;
					}

					IProgressDisplayer progressDisplayer = applicationWindow.StatusStrip;

					if (progressDisplayer == null)
					{
						return;
					}

					if (!progressDisplayer.IsActive)
					{
						if (Text != defaultText)
						{
							Text = defaultText;
							// The tooltip is kept equal to the text so a truncated default can
							// still be read.
							ToolTipText = defaultText;
						}
					}
				}
			}
		}

		/// <summary>
		/// Defines status strip's properties ids.
		/// </summary>
		private enum Property
		{
			Visible,
			Text,
			IsActive,
			Value,
		}

		/// <summary>
		/// Defines the delegate to invoke when required.
		/// </summary>
		private delegate void SetPropertyDelegate(object inObject, Property inProperty, object inValue);

		/// <summary>
		/// Handles only Visible and Text on a Control or a ToolStripItem; any other property or
		/// object type throws NotImplementedException.
		/// </summary>
		private static void SetPropertyHandler(object inObject, Property inProperty, object inValue)
		{
			Control control = inObject as Control;
			ToolStripItem item = inObject as ToolStripItem;

			if (control == null && item == null)
				throw new NotImplementedException();

			switch (inProperty)
			{
				case Property.Visible:
					bool visible = (bool)inValue;
					if (control != null)
					{
						if (control.Visible != visible)
						{
							control.Visible = visible;
						}
					}
					else
					{
						if (item.Visible != visible)
						{
							item.Visible = visible;
							// A ToolStripItem has no repaint of its own, so its owning strip is
							// refreshed instead.
							item.Owner.Refresh();
						}
					}
					break;

				case Property.Text:
					string text = inValue as string;
					if (control != null)
					{
						if (control.Text != text)
						{
							control.Text = text;
							control.Refresh();
						}
					}
					else
					{
						if (item.Text != text)
						{
							item.Text = text;
							item.Owner.Refresh();
						}
					}
					break;

				default:
					throw new NotImplementedException();
			}
		}

		//=================================================================
		// Use this method to send a message to the UI thread from a background thread
		// and the background thread is blocked until the UI thread
		// finishes executing your task (synchronous call).
		//=================================================================
		private void InvokeSetProperty(object inObject, Property inProperty, object inValue)
		{
			// Without an application window there is no UI thread to marshal to, so the handler
			// runs directly on the caller's thread.
			if (Application.Window != null)
				Invoke(new SetPropertyDelegate(SetPropertyHandler), inObject, inProperty, inValue);
			else
				SetPropertyHandler(inObject, inProperty, inValue);
		}

	}
}
