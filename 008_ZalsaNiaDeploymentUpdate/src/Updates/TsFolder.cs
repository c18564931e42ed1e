namespace ZalsaNia.Deployment.Update.Updates
{
	/// <summary>
	/// Names of the products and their executables, as the 7.14 store builds its entries from them.
	/// </summary>
	internal static class TsFolder
	{
		public const string TsName = "ZalsaNia";
		public const string TsExeName = "ZalsaNia.exe";
		public const string TsPdmSrvName = "Pdm";
		public const string TsServerExeName = "ZalsaNia.Pdm.ServerService.exe";
		public const string TsServerAdminExeName = "ZalsaNia.Pdm.ServerServiceAdmin.exe";
		public const string TsFileServerExeName = "ZalsaNia.Pdm.FileServerService.exe";
		public const string TsFileServerAdminExeName = "ZalsaNia.Pdm.FileServerServiceAdmin.exe";
		public const string TsIdExeName = "ZalsaNia.ID.exe";
		public const string TsPdmExplorerExeName = "ZalsaNia.Pdm.Explorer.exe";
		public const string TsQuotationExeName = "ZalsaNia.Quote.exe";
		public const string TsViewerExeName = "ZalsaNia.Viewer.exe";
	}
}
