using System;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Options
{
	/// <summary>
	/// A page of the options dialog. Every non-abstract subclass in the searched assemblies is a page; the pages are
	/// ordered by priority and placed under the page of their parent type.
	/// </summary>
	public abstract class ApplicationOptionsBaseControl : ZalsaNia.Kernel.WX.Controls.UserControl
	{
		/// <summary>
		/// Gets the order of the page among its sisters, the smallest first.
		/// </summary>
		protected internal virtual int Priority
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets the type of the page this one is placed under, or null for a first-level page.
		/// </summary>
		protected internal virtual Type ParentTreeNodeType
		{
			get { return null; }
		}

		/// <summary>
		/// Gets whether the page can take back its default values.
		/// </summary>
		protected internal virtual bool CanReset
		{
			get { return false; }
		}

		/// <summary>
		/// Gets whether the page is shown when the company configuration is edited.
		/// </summary>
		protected internal virtual bool CanBeInCompanyConfig
		{
			get { return false; }
		}

		/// <summary>
		/// Gets whether the dialog edits the company configuration rather than the settings of the user.
		/// </summary>
		protected internal bool CurrentConfigScopeIsCompany { get; internal set; }

		/// <summary>
		/// Called when the options dialog is accepted: the page writes its values.
		/// </summary>
		protected internal virtual void OnDialogAccepted()
		{
		}

		/// <summary>
		/// Called when the options dialog is canceled: the page undoes what it applied at once.
		/// </summary>
		protected internal virtual void OnDialogCanceled()
		{
		}

		/// <summary>
		/// Called by the reset button: the page shows its default values.
		/// </summary>
		protected internal virtual void OnReset()
		{
		}

		/// <summary>
		/// Called when the user values overriding the company ones are dropped: the page shows the values again.
		/// </summary>
		protected internal virtual void OnOverridenStateReset()
		{
		}

		public override string ToString()
		{
			return string.IsNullOrEmpty(Text) ? GetType().Name : Text;
		}
	}
}
