namespace ZalsaNia.Kernel.TX.Documents
{
	/// <summary>
	/// Options an exporter is given; each exporter defines its own.
	/// </summary>
	public interface IDocumentExportOptions
	{
	}
}
