using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Define the options displayed in the project manager.</summary>
	[Serializable]
	[Flags]
	public enum ProjectManagerOption : byte
	{
		/// <summary>No option in the dialog box.</summary>
		None = 0,

		/// <summary>Shows the libraries in the dialog box.</summary>
		ShowLibraries = 0x1,

		/// <summary>Shows the resource projects in the dialog box.</summary>
		ShowResourceProjects = 0x2,

		/// <summary>Checks in the document at creation.</summary>
		CheckInAtCreation = 0x4,

		/// <summary>Allows multiple selections in the project manager.</summary>
		AllowOnlyProjectsSelection = 0x8,

		/// <summary>Shows the preview mode in the project manager.</summary>
		ShowPreviewIcon = 0x10,

		/// <summary>Shows the template projects in the project manager.</summary>
		ShowTemplateProjectsIcon = 0x20,

		/// <summary>Shows the projects in the project manager.</summary>
		ShowProjectsIcon = 0x40,

		/// <summary>Shows the archived projects in the project manager.</summary>
		ShowArchivedProjectsIcon = 0x80,

		/// <summary>
		/// Names other code uses: to choose a project, to choose a library.
		/// </summary>
		Project = AllowOnlyProjectsSelection,
		Library = ShowLibraries
	}
}
