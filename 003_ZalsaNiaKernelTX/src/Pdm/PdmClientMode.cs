namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Enum that defines which mode the PDM client is opened.</summary>
	public enum PdmClientMode : byte
	{
		/// <summary>Standard mode.</summary>
		Standard,

		/// <summary>Explorer mode.</summary>
		Explorer,

		/// <summary>Explorer mode with only browser widget instead of a full UI.</summary>
		/// <remarks>Mostly used in web mode where we only want an embedded object browser with basic operations commands.</remarks>
		ExplorerControl,

		/// <summary>Explorer mode, without searching user interface.</summary>
		ExplorerWithoutUserInterface,

		/// <summary>Modifying administration mode.</summary>
		ModifyingAdministration,

		/// <summary>
		/// Modes of the PDM client the application runs in.
		/// </summary>
		Direct,
		File,
		Local,
		PdmExplorer,
		PdmExplorerRunningInViewerControl,
		PdmServer,
		PdmStoreServer,
		PdmStoreServerService,
		Server,

		/// <summary>
		/// The standard client of the PDM.
		/// </summary>
		Client = Standard
	}
}
