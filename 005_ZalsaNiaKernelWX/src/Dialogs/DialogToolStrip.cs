/*
 * Shows a centered or laid-out row of buttons (first, previous, accept/next, last, cancel, pin,
 * preview, help and an error marker) that drive a Dialog. Assigning Dialog subscribes to the
 * dialog's pin and preview state events and runs a forced UpdateStates. UpdateStates reads the
 * dialog's visibility, accept-state and error properties to show, hide, enable and re-image the
 * buttons, marking the region stale whenever something changes and recomputing it once at the end.
 * Button clicks are forwarded to the dialog's Notify methods, and the pin and preview buttons sync
 * their checked state with the dialog in both directions. The updatingStates flag is shared with
 * the checked-changed handlers so they skip their own bitmap and region refresh while UpdateStates
 * is running.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.ComponentModel;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Properties;
using ZalsaNia.Kernel.WX.ToolStrips;
using Bitmap = System.Drawing.Bitmap;
using ToolStripButton = ZalsaNia.Kernel.WX.ToolStrips.ToolStripButton;

namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>
	/// DialogToolStrip.
	/// </summary>
	[ToolboxItem(false)]
	internal sealed class DialogToolStrip : RegionedToolStrip
	{
		private class PreviousButton : ToolStripButton
		{
			public override Bitmap GetBitmap(Size inDesiredSize)
			{
				return Tools.GetPreviousBitmap(inDesiredSize);
			}
		}
		
		/// <summary>
		/// Keeps a reference to the strip so its bitmap can follow the current dialog's
		/// AcceptButtonState.
		/// </summary>
		private class AcceptButton : ToolStripButton
		{
			private DialogToolStrip owner;

			public AcceptButton(DialogToolStrip inOwner)
			{
				owner = inOwner;
			}
			
			public override Bitmap GetBitmap(Size inDesiredSize)
			{
				// With no owner or no dialog, the OK bitmap is the fallback. Otherwise OK gives
				// the OK bitmap, Next gives the next-arrow bitmap, and any other state gives null,
				// so no image is produced.
				if (owner == null || owner.Dialog == null)
					return Tools.GetOkBitmap(inDesiredSize);

				switch (owner.Dialog.AcceptButtonState)
				{
					case DialogAcceptButtonState.OK : return Tools.GetOkBitmap(inDesiredSize);
					case DialogAcceptButtonState.Next : return Tools.GetNextBitmap(inDesiredSize);
					default : return null;
				}
			}
		}
		
		private class CancelButton : ToolStripButton
		{
			public override Bitmap GetBitmap(Size inDesiredSize)
			{
				return Tools.GetCancelBitmap(inDesiredSize);
			}
		}
		
		private class PinButton : ToolStripButton
		{
			public override Bitmap GetBitmap(Size inDesiredSize)
			{
				// The bitmap follows Checked: pinned-in when checked, pin-off when not.
				if (Checked)
					return Tools.GetPinInBitmap(inDesiredSize);
				else
					return Tools.GetPinOffBitmap(inDesiredSize);
			}
		}

		private class PreviewButton : ToolStripButton
		{
			public override Bitmap GetBitmap(Size inDesiredSize)
			{
				// The bitmap follows Checked: preview-on when checked, preview-off when not.
				if (Checked)
					return Tools.GetPreviewOnBitmap(inDesiredSize);
				else
					return Tools.GetPreviewOffBitmap(inDesiredSize);
			}
		}
		
		private class HelpButton : ToolStripButton
		{
			public override Bitmap GetBitmap(Size inDesiredSize)
			{
				return Tools.GetHelpBitmap(inDesiredSize);
			}
		}
		
		/// <summary>
		/// Marks an acceptance error and owns a private ToolTip that shows the error text beside
		/// the button.
		/// </summary>
		private class ErrorButton : ToolStripButton
		{
			private ToolTip toolTip = new ToolTip();
			private string toolTipText = string.Empty;
			
			public string ToolTipText
			{
				get
				{
					return toolTipText;
				}
				set
				{
					// Assigning the same text does nothing. A new text removes any tip already
					// shown, so a stale message does not stay on screen.
					if (toolTipText == value)
						return;

					toolTipText = value;
					if (toolTip != null)
						toolTip.RemoveAll();
				}
			}
						
			public override Bitmap GetBitmap(Size inDesiredSize)
			{
				return Tools.GetErrorBitmap(inDesiredSize);
			}
			
			protected override void OnMouseEnter(EventArgs eventargs)
			{
				base.OnMouseEnter(eventargs);
				// Hovering keeps the tip up for 30000 ms, which is longer than the 10000 ms used
				// when UpdateStates reports a new error.
				ShowToolTip(30000);
			}
			
			/// <summary>
			/// Shows the tip only when the button has a parent inside a form and the text is
			/// non-empty. The position is the button's right edge, 3 pixels below its top, in
			/// parent coordinates: bounds (100, 2, 24, 24) place the tip at (124, 5).
			/// </summary>
			public void ShowToolTip(int inDuration)
			{
				// Outside a form Windows shows no tool tip, and Mono's Show fails (it casts the top level to a form).
				if (Parent == null || string.IsNullOrEmpty(ToolTipText) || Parent.FindForm() == null)
					return;

				// Dispose sets the tool tip to null, so a call that arrives after disposal creates
				// a new one.
				if (toolTip == null)
					toolTip = new ToolTip();

				Point toolTipLocation = new Point(Bounds.Right, Bounds.Top + 3);
				toolTip.Show(ToolTipText, Parent, toolTipLocation, inDuration);
			}
			
			public void HideToolTip()
			{
				if (toolTip != null)
					toolTip.RemoveAll();
			}
			
			protected override void OnMouseLeave(EventArgs eventargs)
			{
				base.OnMouseLeave(eventargs);
				if (toolTip != null)
					toolTip.RemoveAll();
			}
			
			/// <summary>
			/// Removes, disposes and nulls the tool tip, so HideToolTip and OnMouseLeave skip it
			/// afterwards.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					if (toolTip != null)
					{
						toolTip.RemoveAll();
						toolTip.Dispose();
						toolTip = null;
					}
				}
				
				base.Dispose(disposing);
			}
		}
		
		private class FirstButton : ToolStripButton
		{
			public override Bitmap GetBitmap(Size inDesiredSize)
			{
				return Tools.GetFirstBitmap(inDesiredSize);
			}
		}
		
		private class LastButton : ToolStripButton
		{
			public override Bitmap GetBitmap(Size inDesiredSize)
			{
				return Tools.GetLastBitmap(inDesiredSize);
			}
		}

		[ToolboxItem(false)]
		internal sealed class CenteredLayoutEngine : LayoutEngine
		{
			private const int spacing = 2;
			
			public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
			{
				DialogToolStrip toolStrip = container as DialogToolStrip;
				
				// Does nothing for a container that is not a DialogToolStrip, has no handle yet,
				// or has no items.
				if (toolStrip == null || !toolStrip.IsHandleCreated || toolStrip.Items.Count == 0)
					return false;

				// Refreshes button visibility first, so the width sum below counts only the
				// buttons that will actually show.
				toolStrip.UpdateStates(true);

				// Example: three visible items 24 pixels wide give 3 × 26 = 78, plus one trailing
				// gap makes 80. On a 200-pixel strip, x = 100 − 40 = 60, so the items land at x =
				// 60, 86 and 112, all at y = 2.
				int totalWidth = 0;
				foreach (ToolStripItem item in toolStrip.Items)
				{
					if (item.Visible)
						totalWidth += item.Width + spacing;
				}
				
				totalWidth += spacing;
				
				int x = toolStrip.Width / 2 - totalWidth / 2;
				
				foreach (ToolStripItem item in toolStrip.Items)
				{
					if (item.Visible)
					{
						toolStrip.SetToolStripItemLocation(item, new Point(x, spacing));
						x += item.Width + spacing;
					}
				}
				
				// Returning false tells the layout system that the parent does not need to lay
				// itself out again.
				return false;
			}
		}

		/// <summary>
		/// Created the first time LayoutEngine is read while Centered is true.
		/// </summary>
		private CenteredLayoutEngine centeredLayoutEngine = null;
		private Dialog dialog = null;
		private PreviousButton previousButton = null;
		private AcceptButton acceptButton = null;
		/// <summary>
		/// The accept state applied the last time UpdateStates ran. The accept bitmap is rebuilt
		/// only when the dialog's state differs from this, or when an update is forced.
		/// </summary>
		private DialogAcceptButtonState acceptButtonState = DialogAcceptButtonState.Unrelevant;
		private CancelButton cancelButton = null;
		private PinButton pinButton = null;
		private PreviewButton previewButton = null;
		private HelpButton helpButton = null;
		private ErrorButton errorButton = null;
		private FirstButton firstButton = null;
		private LastButton lastButton = null;
		private bool centered = false;
		/// <summary>
		/// True while UpdateStates runs, so the checked-changed handlers do not redraw or recompute
		/// the region for each change it makes.
		/// </summary>
		private bool updatingStates = false;

		/// <summary>
		/// Constructor.
		/// </summary>
		public DialogToolStrip(bool inIsRegioned) : base(40, inIsRegioned)
		{
			// Layout is suspended while the items are created and resumed with a full layout at
			// the end.
			SuspendLayout();

			Name = "dialogToolStrip";
			
			// A regioned strip uses a gradient style. A non-regioned strip is filled with the
			// dialog's back and text colors.
			if (inIsRegioned)
			{
				Style = ToolStripStyle.Gradient;
			}
			else
			{
				Style = ToolStripStyle.Filled;
				BackColor = Colors.DialogBackColor;
				ForeColor = Colors.DialogTextColor;
			}
			
			UsesRendererColors = false;
			GripStyle = ToolStripGripStyle.Hidden;
			CanOverflow = false;
			
			// Items are added in the order first, previous, accept, last, cancel, pin, preview,
			// help, error, and that order is the left-to-right order the centered layout uses.
			firstButton = new FirstButton();
			firstButton.Image = Tools.GetFirstBitmap(ImageScalingSize);
			firstButton.ImageAlign = ContentAlignment.MiddleCenter;
			firstButton.ForeColor = DarkGradientBottomColor;
			firstButton.Click += firstButton_Click;
			Items.Add(firstButton);

			previousButton = new PreviousButton();
			previousButton.Image = Tools.GetPreviousBitmap(ImageScalingSize);
			previousButton.ImageAlign = ContentAlignment.MiddleCenter;
			previousButton.ForeColor = DarkGradientBottomColor;
			previousButton.Click += previousButton_Click;
			Items.Add(previousButton);

			acceptButton = new AcceptButton(this);
			acceptButton.Image = Tools.GetOkBitmap(ImageScalingSize);
			acceptButton.ImageAlign = ContentAlignment.MiddleCenter;
			acceptButton.ForeColor = DarkGradientBottomColor;
			acceptButton.Click += acceptButton_Click;
			Items.Add(acceptButton);

			lastButton = new LastButton();
			lastButton.Image = Tools.GetLastBitmap(ImageScalingSize);
			lastButton.ImageAlign = ContentAlignment.MiddleCenter;
			lastButton.ForeColor = DarkGradientBottomColor;
			lastButton.Click += lastButton_Click;
			Items.Add(lastButton);

			cancelButton = new CancelButton();
			cancelButton.Image = Tools.GetCancelBitmap(ImageScalingSize);
			cancelButton.ImageAlign = ContentAlignment.MiddleCenter;
			cancelButton.ForeColor = DarkGradientBottomColor;
			cancelButton.Click += cancelButton_Click;
			Items.Add(cancelButton);

			pinButton = new PinButton();
			pinButton.Image = Tools.GetPinInBitmap(ImageScalingSize);
			pinButton.ImageAlign = ContentAlignment.MiddleCenter;
			pinButton.ForeColor = DarkGradientBottomColor;
			pinButton.Click += pinButton_Click;
			pinButton.CheckedChanged += pinButton_CheckedChanged;
			Items.Add(pinButton);

			previewButton = new PreviewButton();
			previewButton.Image = Tools.GetPreviewOffBitmap(ImageScalingSize);
			// The preview tooltip takes its text from the Name of a new PreviewOnCommand.
			previewButton.ToolTipText = new PreviewOnCommand().Name;
			previewButton.ImageAlign = ContentAlignment.MiddleCenter;
			previewButton.ForeColor = DarkGradientBottomColor;
			previewButton.Click += previewButton_Click;
			previewButton.CheckedChanged += previewButton_CheckedChanged;
			Items.Add(previewButton);

			helpButton = new HelpButton();
			helpButton.Image = Tools.GetHelpBitmap(ImageScalingSize);
			helpButton.ImageAlign = ContentAlignment.MiddleCenter;
			helpButton.ForeColor = DarkGradientBottomColor;
			helpButton.Click += helpButton_Click;
			Items.Add(helpButton);

			// The error button gets no click handler; it only carries the error tooltip.
			errorButton = new ErrorButton();
			errorButton.Image = Tools.GetErrorBitmap(ImageScalingSize);
			errorButton.ImageAlign = ContentAlignment.MiddleCenter;
			errorButton.ForeColor = DarkGradientBottomColor;
			Items.Add(errorButton);
			
			AutoUpdateMode = AutoUpdateMode.Visible;
			ResumeLayout(true);
		}

		public Dialog Dialog
		{
			get
			{
				return dialog;
			}

			set
			{
				// The old dialog's events are unhooked before it is replaced, so they no longer
				// reach this strip.
				if (dialog == value)
					return;
					
				if (dialog != null)
				{
					dialog.PinButtonStateChanged -= dialog_PinButtonStateChanged;
					dialog.PreviewButtonStateChanged -= dialog_PreviewButtonStateChanged;
				}
				dialog = value;
				// Detaching clears the hovered item and hides the error tip. UpdateStates then
				// hides every button.
				if (dialog == null)
				{
					HoveredItem = null;
					errorButton.HideToolTip();
				}
				else
				{
					// A DialogBox gets the renderer's gradient. Any other dialog gets the document
					// background top color at both ends, which gives a flat fill.
					if (dialog is DialogBox)
					{
						GradientTopColor = ZalsaNia.Kernel.WX.Drawing.Renderer.GradientTopColor;
						GradientBottomColor = ZalsaNia.Kernel.WX.Drawing.Renderer.GradientBottomColor;
					}
					else
					{
						GradientTopColor = ApplicationColors.DocumentBackgroundTopColor;
						GradientBottomColor = ApplicationColors.DocumentBackgroundTopColor;
					}
					dialog.PinButtonStateChanged += dialog_PinButtonStateChanged;
					dialog.PreviewButtonStateChanged += dialog_PreviewButtonStateChanged;
				}
				
				// Forced so every button is re-evaluated against the new dialog, even where the
				// cached states look unchanged.
				UpdateStates(true);
				IsRegionUpToDate = false;
				UpdateRegion();
			}
		}

		public bool Centered
		{
			// Only affects which engine the LayoutEngine getter returns; the setter does not
			// trigger a layout by itself.
			set
			{
				centered = value;
			}

			get
			{
				return centered;
			}
		}

		public override LayoutEngine LayoutEngine
		{
			get
			{
				if (centered)
				{
					if (centeredLayoutEngine == null)
						centeredLayoutEngine = new CenteredLayoutEngine();
					
					return centeredLayoutEngine;
				}
				
				return base.LayoutEngine;
			}
		}
		
		protected override Size DefaultMaximumSize
		{
			get
			{
				// Caps the strip's height at the image height plus 8 pixels; the width keeps the
				// base maximum.
				return new Size(base.DefaultMaximumSize.Width, ImageScalingSize.Height + 8);
			}
		}

		/// <summary>
		/// Turning off child scaling and leaving ScaleControl empty keeps form auto-scaling from
		/// resizing the strip or its items.
		/// </summary>
		protected override bool ScaleChildren
		{
			get
			{
				return false;
			}
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disposes each button's current image, including images that UpdateStates swapped
				// in.
				if (previousButton.Image != null)
					previousButton.Image.Dispose();

				if (acceptButton.Image != null)
					acceptButton.Image.Dispose();

				if (cancelButton.Image != null)
					cancelButton.Image.Dispose();

				if (pinButton.Image != null)
					pinButton.Image.Dispose();

				if (previewButton.Image != null)
					previewButton.Image.Dispose();

				if (helpButton.Image != null)
					helpButton.Image.Dispose();

				if (errorButton.Image != null)
					errorButton.Image.Dispose();

				if (firstButton.Image != null)
					firstButton.Image.Dispose();

				if (lastButton.Image != null)
					lastButton.Image.Dispose();

				centeredLayoutEngine = null;
				// Going through the Dialog setter unhooks the dialog's events and hides the
				// buttons.
				Dialog = null;
				UnderlyingControls = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The non-short-circuit | means a forced update applies every block even when the cached
		/// state already matches. With a dialog, changes are applied only when the dialog is
		/// visible or the update is forced.
		/// </summary>
		public void UpdateStates(bool inForceUpdate)
		{
			updatingStates = true;
			if  (dialog == null)
			{
				if (firstButton.Visible)
				{
					firstButton.Visible = false;
					IsRegionUpToDate = false;
				}

				if (previousButton.Visible)
				{
					previousButton.Visible = false;
					IsRegionUpToDate = false;
				}

				if (acceptButton.Visible)
				{
					acceptButton.Visible = false;
					IsRegionUpToDate = false;
				}

				if (lastButton.Visible)
				{
					lastButton.Visible = false;
					IsRegionUpToDate = false;
				}

				if (cancelButton.Visible)
				{
					cancelButton.Visible = false;
					IsRegionUpToDate = false;
				}

				if (pinButton.Visible)
				{
					pinButton.Visible = false;
					IsRegionUpToDate = false;
				}

				if (previewButton.Visible)
				{
					previewButton.Visible = false;
					IsRegionUpToDate = false;
				}

				if (helpButton.Visible)
				{
					helpButton.Visible = false;
					IsRegionUpToDate = false;
				}

				if (errorButton.Visible)
				{
					errorButton.Visible = false;
					IsRegionUpToDate = false;
				}
			}
			else if (dialog.Visible | inForceUpdate)
			{
				DialogBox db = dialog as DialogBox;
				// A DialogBox whose container is hidden leaves all buttons as they are.
				if (db != null && !db.IsDialogContainerVisible)
					return;

				bool previousButtonVisibility = false;

				// IfRequired shows the previous button only when a PreviousDialog exists. Always
				// shows it. Any other value leaves it hidden.
				switch (dialog.IsPreviousButtonVisible)
				{
					case DialogPreviousButtonVisibility.IfRequired:
					previousButtonVisibility = dialog.PreviousDialog != null;
					break;

					case DialogPreviousButtonVisibility.Always:
					previousButtonVisibility = true;
					break;
				}

				if (previousButton.Visible != previousButtonVisibility ||
					previousButton.Visible != dialog.IsFirstButtonVisible)
				{
					previousButton.Visible = previousButtonVisibility;
					// The first button can appear only alongside the previous button.
					firstButton.Visible = previousButtonVisibility && dialog.IsFirstButtonVisible;
					IsRegionUpToDate = false;
				}

				// Filled by CanAccept. It stays empty when the accept button is hidden, and an
				// empty error hides the error button below.
				string error = string.Empty;

				if (!dialog.IsAcceptButtonVisible)
				{
					acceptButton.Visible = false;
					lastButton.Visible = false;
					IsRegionUpToDate = false;
				}
				else
				{
					bool acceptButtonEnable = dialog.CanAccept(out error);

					switch (Dialog.AcceptButtonState)
					{
						case DialogAcceptButtonState.OK:
						if (acceptButtonState != DialogAcceptButtonState.OK | inForceUpdate)
						{
							// The old image is disposed before the replacement is assigned.
							if (acceptButton.Image != null)
								acceptButton.Image.Dispose();

							Command command = Dialog.Command;
							// True only when accept is disabled and the dialog has a command that
							// is not protection-checked before invoke and has no valid license.
							// GetOkBitmap uses it to pick the bitmap variant.
							bool protectedCommand = !acceptButtonEnable && command != null && !command.CheckProtectionBeforeInvoke && !command.IsLicenseValid();

							acceptButton.Image = Tools.GetOkBitmap(ImageScalingSize, protectedCommand);
							acceptButton.Visible = true;
							lastButton.Visible = false;
							IsRegionUpToDate = false;
						}
						break;

						case DialogAcceptButtonState.Next:
						if (acceptButtonState != DialogAcceptButtonState.Next | inForceUpdate)
						{
							if (acceptButton.Image != null)
								acceptButton.Image.Dispose();

							acceptButton.Image = Tools.GetNextBitmap(ImageScalingSize);
							acceptButton.Visible = true;
							// The last button can appear only in the Next state; the OK state
							// always hides it.
							lastButton.Visible = dialog.IsLastButtonVisible;
							IsRegionUpToDate = false;
						}
						break;

						default:
						if (acceptButton.Visible | inForceUpdate)
						{
							acceptButton.Visible = false;
							IsRegionUpToDate = false;
						}
						break;
					}
					
					// Stored so the next call can tell whether the accept state changed.
					acceptButtonState = dialog.AcceptButtonState;
					
					if (acceptButton.Enabled != acceptButtonEnable | inForceUpdate)
					{
						acceptButton.Enabled = acceptButtonEnable;
						// The last button is always enabled or disabled together with the accept
						// button.
						lastButton.Enabled = acceptButtonEnable;
						IsRegionUpToDate = false;
					}
				}
				
				if (cancelButton.Visible != dialog.IsCancelButtonVisible | inForceUpdate)
				{
					cancelButton.Visible = dialog.IsCancelButtonVisible;
					IsRegionUpToDate = false;
				}

				// The pin button shows whenever the dialog's pin state is not Undefined. The
				// bitmap is set here directly because pinButton_CheckedChanged skips its refresh
				// while updatingStates is true.
				if (pinButton.Visible != (dialog.PinButtonState != DialogPinButtonState.Undefined) | inForceUpdate)
				{
					pinButton.Visible = dialog.PinButtonState != DialogPinButtonState.Undefined;
					pinButton.Checked = dialog.PinButtonState == DialogPinButtonState.Pinned;
					pinButton.Image = pinButton.GetBitmap(ImageScalingSize);
					IsRegionUpToDate = false;
				}

				if (previewButton.Visible != (dialog.PreviewButtonState != DialogPreviewButtonState.Undefined) | inForceUpdate)
				{
					previewButton.Visible = dialog.PreviewButtonState != DialogPreviewButtonState.Undefined;
					// Preview is enabled only when the application shows previews.
					previewButton.Enabled = Application.ShowsPreview;
					previewButton.Checked = dialog.PreviewButtonState == DialogPreviewButtonState.Checked;
					previewButton.Image = previewButton.GetBitmap(ImageScalingSize);
					IsRegionUpToDate = false;
				}

				if (helpButton.Visible != dialog.IsHelpButtonVisible | inForceUpdate)
				{
					helpButton.Visible = dialog.IsHelpButtonVisible;
					IsRegionUpToDate = false;
				}
				
				// Runs when the error text changes. The error button is shown only for a non-empty
				// error, and the tip is then displayed for 10000 ms.
				if (errorButton.ToolTipText != error | inForceUpdate)
				{
					errorButton.Visible = !string.IsNullOrEmpty(error);
					errorButton.ToolTipText = error;
					errorButton.PerformClick();
					IsRegionUpToDate = false;

					if (!string.IsNullOrEmpty(error))
						errorButton.ShowToolTip(10000);
				}
			}
			updatingStates = false;
			// One region recomputation covers all the changes made above.
			UpdateRegion();
		}

		protected override Region UpdateRegionRaw()
		{
			//On ne met la DockToolStrip en region que dans le cas d'un dialogue non deporte.
			DialogPaneContainer dialogPaneContainer = Parent as DialogPaneContainer;

			if (dialogPaneContainer != null)
			{
				return base.UpdateRegionRaw();
			}
			else
			{
				// With no region the strip keeps its normal rectangular shape.
				return null;
			}
		}

		private void firstButton_Click(object sender, EventArgs e)
		{
			if (Dialog == null)
				return;
				
			Dialog.NotifyFirst();
		}
		
		private void previousButton_Click(object sender, EventArgs e)
		{
			if (Dialog == null)
				return;
				
			Dialog.NotifyPrevious();
		}
		
		private void acceptButton_Click(object sender, EventArgs e)
		{
			if (Dialog == null)
				return;
				
			string error;
			// CanAccept is checked again at click time, so a click does nothing if the dialog can
			// no longer accept, even when the button's enabled state is out of date.
			if (!Dialog.CanAccept(out error))
				return;

			Dialog.NotifyAccept();
		}
		
		private void lastButton_Click(object sender, EventArgs e)
		{
			if (Dialog == null)
				return;
				
			Dialog.NotifyLast();
		}
		
		private void cancelButton_Click(object sender, EventArgs e)
		{
			if (Dialog == null)
				return;
				
			Dialog.NotifyCancel();
		}
		
		private void pinButton_Click(object sender, EventArgs e)
		{
			// Only toggles Checked; pinButton_CheckedChanged carries the new value to the dialog.
			pinButton.Checked = !pinButton.Checked;
		}
		
		private void dialog_PinButtonStateChanged(object sender, EventArgs e)
		{
			// Mirrors a pin change made on the dialog side into the button.
			pinButton.Checked = (dialog.PinButtonState == DialogPinButtonState.Pinned);
		}
		
		private void pinButton_CheckedChanged(object sender, EventArgs e)
		{
			// The dialog is updated only when its pin state is defined, so an Undefined state is
			// never overwritten with Pinned or NotPinned.
			if (dialog.PinButtonState != DialogPinButtonState.Undefined)
			{
				if (pinButton.Checked)
					dialog.PinButtonState = DialogPinButtonState.Pinned;
				else
					dialog.PinButtonState = DialogPinButtonState.NotPinned;
			}

			if (updatingStates)
				return;

			pinButton.Image = pinButton.GetBitmap(ImageScalingSize);
			IsRegionUpToDate = false;
			UpdateRegion();
		}

		private void previewButton_CheckedChanged(object sender, EventArgs e)
		{
			// The dialog is updated only when its preview state is defined, so an Undefined state
			// is never overwritten with Checked or Unchecked.
			if (dialog.PreviewButtonState != DialogPreviewButtonState.Undefined)
			{
				if (previewButton.Checked)
					dialog.PreviewButtonState = DialogPreviewButtonState.Checked;
				else
					dialog.PreviewButtonState = DialogPreviewButtonState.Unchecked;
			}

			if (updatingStates)
				return;

			previewButton.Image = previewButton.GetBitmap(ImageScalingSize);
			IsRegionUpToDate = false;
			UpdateRegion();
		}

		private void previewButton_Click(object sender, EventArgs e)
		{
			previewButton.Checked = !previewButton.Checked;
		}
		
		private void dialog_PreviewButtonStateChanged(object sender, EventArgs e)
		{
			previewButton.Checked = (dialog.PreviewButtonState == DialogPreviewButtonState.Checked);
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			// Help needs a dialog with a command. The help topic comes from the command's
			// KeyForHelp.
			if (Dialog == null || Dialog.Command == null)
				return;
				
			HelpCommand helpCommand = new HelpCommand(Dialog.Command.KeyForHelp);
			helpCommand.DoInvoke();
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}
		
		/// <summary>
		/// Set by OnMouseClick and read then reset by OnMouseUp. WinForms raises MouseClick before
		/// MouseUp for the same press, so the flag tells whether that press already produced a
		/// click.
		/// </summary>
		private bool mouseClicked;
		
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// When the press produced no click, the dialog is a DialogPane and the active dialog
			// is a pane DialogBox, the item under the pointer is clicked here instead.
			if (!mouseClicked && Dialog is DialogPane)
			{
				DialogBox db = Application.ActiveDialog as DialogBox;
				if (db != null && db.IsPane)
				{
					ToolStripItem item = GetItemAt(e.Location);
					if (item != null)
					{
						item.PerformClick();
					}
				}
			}
			
			// Reset after every release, so each press is judged on its own.
			mouseClicked = false;
		}
		
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			mouseClicked = true;
		}
	}
}
