/*
 * Shows Notify3GBModeDialog modally, without needing a current document or an active document
 * window, and declares that it does not modify the current document.
 */
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection.Emit;
using System.Reflection;
using System.IO.Compression;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Security;
using System.Security.Principal;
using ZalsaNia.Kernel.Automating;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Controls;
namespace ZalsaNia.Kernel.WX.Commands
{
	[System.Reflection.Obfuscation(Exclude=true)]
	internal sealed class Notify3GBModeCommand : MenuCommand
	{
		public Notify3GBModeCommand()
		{
		}
		
		#region Properties
		
		protected override bool NeedsCurrentDocument => false;
		
		protected override bool NeedsActiveDocumentWindow => false;
		
		protected override bool ModifiesCurrentDocument => false;
		
		#endregion Properties
		#region Methods
		protected override void Invoke()
		{
			Notify3GBModeDialog dlg = new Notify3GBModeDialog(this);
			// ShowDialog blocks until the dialog closes; its result is not used.
			dlg.ShowDialog();
		}
		#endregion Methods
	}
}
