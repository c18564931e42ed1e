using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
	/// <summary>
	/// Shows the virtual keyboard of the application while a control of an enhanced container that takes
	/// typed text is edited, and hides it after.
	/// </summary>
	internal class VirtualKeyboardManager
	{
		private readonly List<IVirtualKeyboardControl> controls = new List<IVirtualKeyboardControl>();

		/// <summary>
		/// Follows the keyboard controls of the container, not those of the enhanced containers nested in it.
		/// </summary>
		public void RegisterVirtualKeyboardProviders(IEnhancedContainer inContainer)
		{
			foreach (Control lControl in ((Control)inContainer).Controls)
			{
				Register(lControl);
			}
		}

		public void UnregisterVirtualKeyboardProviders(IEnhancedContainer inContainer)
		{
			foreach (IVirtualKeyboardControl lControl in controls)
			{
				lControl.IsEditedChanged -= OnIsEditedChanged;
			}
			controls.Clear();
		}

		private void Register(Control inControl)
		{
			if (inControl is IEnhancedContainer)
			{
				return;
			}
			IVirtualKeyboardControl lKeyboardControl = inControl as IVirtualKeyboardControl;
			if (lKeyboardControl != null && !controls.Contains(lKeyboardControl))
			{
				controls.Add(lKeyboardControl);
				lKeyboardControl.IsEditedChanged += OnIsEditedChanged;
			}
			foreach (Control lChild in inControl.Controls)
			{
				Register(lChild);
			}
		}

		private void OnIsEditedChanged(object inSender, EventArgs inArgs)
		{
			if (((IVirtualKeyboardControl)inSender).IsEdited)
			{
				Application.ShowVirtualKeyboard();
			}
			else
			{
				Application.HideVirtualKeyboard();
			}
		}
	}
}
