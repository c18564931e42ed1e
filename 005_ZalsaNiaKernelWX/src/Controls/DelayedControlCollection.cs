using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// The controls of a control that are created with it but added to it only when it is first shown
	/// (<see cref="ShowControls"/>), so that a panel never shown costs no window of its controls.
	/// </summary>
	internal sealed class DelayedControlCollection : Control.ControlCollection
	{
		private readonly List<Control> delayedControls = new List<Control>();
		private bool delays;

		/// <summary>
		/// A collection of the controls of inOwner, that keeps them aside until they are shown when inDelays.
		/// </summary>
		public DelayedControlCollection(Control inOwner, bool inDelays)
			: base(inOwner)
		{
			delays = inDelays;
		}

		public override void Add(Control value)
		{
			if (delays)
			{
				delayedControls.Add(value);
			}
			else
			{
				base.Add(value);
			}
		}

		public override void Remove(Control value)
		{
			if (!delayedControls.Remove(value))
			{
				base.Remove(value);
			}
		}

		/// <summary>
		/// Adds the controls kept aside, in their order; later controls are added at once.
		/// </summary>
		public void ShowControls()
		{
			if (!delays)
			{
				return;
			}
			delays = false;
			Owner.SuspendLayout();
			foreach (Control lControl in delayedControls)
			{
				base.Add(lControl);
			}
			delayedControls.Clear();
			Owner.ResumeLayout(true);
		}
	}
}
