namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Starts the ZalsaNia.Kernel.SX.IO static tables.
	/// </summary>
	public static class Session
	{
		/// <summary>
		/// Fills the table of persistent types with those of the assemblies loaded so far; assemblies loaded later are
		/// searched when a type is not found.
		/// </summary>
		public static void Start()
		{
			Persistence.SearchLoadedAssemblies();
		}
	}
}
