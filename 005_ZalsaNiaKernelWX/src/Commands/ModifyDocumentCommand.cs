/*
 * Marks the current document as modified through the PDM client without changing its content. The
 * command is offered only when the base conditions hold and the document is not already dirty.
 */
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection.Emit;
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

#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 0219
#pragma warning restore 618

namespace ZalsaNia.Kernel.WX.Commands
{
	internal sealed class ModifyDocumentCommand : MenuCommand
	{
		#region Constructors
		
		public ModifyDocumentCommand()
		{
		}
		
		#endregion Constructors

		#region Properties

		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
					return false;
				
				// Returns false while the document is already dirty, so the command is available
				// only for a clean document.
				return !this.CurrentDocument.IsDirty;
			}
		}
		
		#endregion Properties

		#region Methods

		protected override void Invoke()
		{
			ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.EnsureIsDirty(this.CurrentDocument);
		}
	
		#endregion Methods
	}
}
