using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// The customization of the menu of the ribbon, while the menus page of the customize dialog is shown: commands are
	/// then enabled whatever their state, so that they can be moved.
	/// </summary>
	internal static class MenuCustomizer
	{
		/// <summary>
		/// The customize dialog showing its menus page (a CustomizeApplicationDialog); typed as a dialog so that the
		/// menus do not depend on the dialog's controls.
		/// </summary>
		private static Dialogs.Dialog dialog;

		/// <summary>
		/// Gets whether the menu is being customized.
		/// </summary>
		public static bool IsActive
		{
			get { return dialog != null; }
		}

		/// <summary>
		/// Gets whether an item is being dragged to a new place.
		/// </summary>
		public static bool IsDragging { get; internal set; }

		/// <summary>
		/// Gets the menu customized: the menu of the ribbon.
		/// </summary>
		public static Menu Menu
		{
			get { return Application.Window.InnerRibbonControl.Menu; }
		}

		/// <summary>
		/// Gets the reference menu <see cref="Menu"/> was made from, or the menu itself when it is the reference.
		/// </summary>
		public static Menu OriginalMenu
		{
			get { return Menu == null ? null : Menu.ReferenceMenu ?? Menu; }
		}

		/// <summary>
		/// Starts customizing the menu of the ribbon from inDialog; nothing changes when it is already customized.
		/// </summary>
		public static void Activate(Dialogs.Dialog inDialog)
		{
			if (dialog == inDialog)
				return;

			dialog = inDialog;
			Application.Window.InnerRibbonControl.UpdateMenu();
		}

		/// <summary>
		/// Stops customizing.
		/// </summary>
		public static void Deactivate()
		{
			if (dialog == null)
				return;

			dialog = null;
			IsDragging = false;
			Application.Window.InnerRibbonControl.UpdateMenu();
		}
	}
}
