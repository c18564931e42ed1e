namespace ZalsaNia.Deployment.TX.Updates
{
	/// <summary>
	/// List of update files.
	/// </summary>
	public class UpdateFileList : ZalsaNia.Kernel.SX.Collections.Generic.List<UpdateFile>
	{
		/// <summary>
		/// List of update files with no added behavior.
		/// </summary>
		public UpdateFileList() : base() { }
	}
}
