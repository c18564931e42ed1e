using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Pdm
{
	/// <summary>
	/// Base of the commands working on the vault: they are disabled while vault management is hidden (/invisiblePdm).
	/// </summary>
	public abstract class PdmCommandBase : MenuCommand
	{
		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
					return false;

				IPdmClient lClient = PdmClientStore.CurrentPdmClient;
				return lClient == null || lClient.IsPdmVisible;
			}
		}
	}
}
