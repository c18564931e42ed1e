/*
 * Shows an about dialog whose type is picked at run time from a static registry of dialog types;
 * it needs no open document and changes none.
 */
using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Dialogs;


namespace ZalsaNia.Kernel.WX.Commands
{
	[System.Reflection.Obfuscation(Exclude=true)]
	internal sealed class AboutCommand : MenuCommand
	{
		#region Startup

		public AboutCommand()
		{
			InvokingMode = CommandInvokingMode.Stackable;
			string localizedName = ResourceDictionary.GetString(GetType(), "$Name", true);
			if (localizedName != null)
				Name = string.Format(localizedName, Application.Name);
		}
		#endregion
		#region Public API

		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}
		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}
		protected override bool SupportsPdmExplorerMode
		{
			get { return true; }
		}
		
		public static Type AboutDialogType
		{
			get { return aboutDialogType; }
		}
		/// <summary>
		/// Types that are not dialogs throw. The first call sets the type, and later calls replace
		/// it only with a subclass. Declaring A, then B deriving from A, then A again leaves B.
		/// </summary>
		public static void DeclareAboutDialog(Type inType)
		{
			if (!inType.IsSubclassOf(typeof(Dialog)))
				throw new Exception("Specified type must be a dialog.");

			if (aboutDialogType == null)
			{
				aboutDialogType = inType;
				return;
			}

			if (inType.IsSubclassOf(aboutDialogType))
				aboutDialogType = inType;
		}

		#endregion

		protected override void Invoke()
		{
			// DeclareAboutDialog must have run before this, since the type field starts null.
			Dialog d = Activator.CreateInstance(aboutDialogType) as Dialog;
			d.Show();
		}

		private static Type aboutDialogType;
	}
}
