namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
	/// <summary>
	/// The kind of projects the projects manager lists.
	/// </summary>
	public enum ProjectType
	{
		/// <summary>The projects the documents are made in.</summary>
		WorkingProject,

		/// <summary>The library projects.</summary>
		Library
	}
}
