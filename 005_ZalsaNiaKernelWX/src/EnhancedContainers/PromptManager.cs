using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
	/// <summary>
	/// Shows as the prompt of the application the prompt of the control being edited in an enhanced container.
	/// </summary>
	internal class PromptManager
	{
		private readonly List<IPromptControl> controls = new List<IPromptControl>();
		private IPromptControl selectedControl;

		/// <summary>
		/// The control of the container being edited, whose prompt is shown (null for none).
		/// </summary>
		public IPromptControl SelectedControl
		{
			get { return selectedControl; }
		}

		/// <summary>
		/// Follows the prompt controls of the container, not those of the enhanced containers nested in it.
		/// </summary>
		public void RegisterPromptProviders(EnhancedContainer inContainer)
		{
			foreach (Control lControl in inContainer.Controls)
			{
				Register(lControl);
			}
		}

		public void UnregisterPromptProviders(EnhancedContainer inContainer)
		{
			foreach (IPromptControl lControl in controls)
			{
				lControl.IsEditedChanged -= OnIsEditedChanged;
				lControl.PromptChanged -= OnPromptChanged;
			}
			controls.Clear();
			Select(null);
		}

		private void Register(Control inControl)
		{
			if (inControl is EnhancedContainer)
			{
				return;
			}
			IPromptControl lPromptControl = inControl as IPromptControl;
			if (lPromptControl != null && !controls.Contains(lPromptControl))
			{
				controls.Add(lPromptControl);
				lPromptControl.IsEditedChanged += OnIsEditedChanged;
				lPromptControl.PromptChanged += OnPromptChanged;
			}
			foreach (Control lChild in inControl.Controls)
			{
				Register(lChild);
			}
		}

		private void OnIsEditedChanged(object inSender, EventArgs inArgs)
		{
			IPromptControl lControl = (IPromptControl)inSender;
			if (lControl.IsEdited)
			{
				Select(lControl);
			}
			else if (lControl == selectedControl)
			{
				Select(null);
			}
		}

		private void OnPromptChanged(object inSender, EventArgs inArgs)
		{
			if (inSender == selectedControl)
			{
				Select(selectedControl);
			}
		}

		private void Select(IPromptControl inControl)
		{
			selectedControl = inControl;
			if (Application.Window != null)
			{
				Application.Prompt = inControl != null ? inControl.Prompt : null;
			}
		}
	}
}
