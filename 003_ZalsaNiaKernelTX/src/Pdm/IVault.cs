namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Vault object.</summary>
	public interface IVault : IPdmObject, IPdmAbstractObject
	{
		/// <summary>Gets the name of the vault, changing the name will move the physical hierarchy on the disk.</summary>
		string Name { get; }
	}
}
