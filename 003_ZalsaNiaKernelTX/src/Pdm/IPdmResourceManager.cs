using System.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Globalization;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Manages resource projects of an application.</summary>
	public interface IPdmResourceManager
	{
		/// <summary>The identifier of the resource.</summary>
		Gun ResourceId { get; }

		/// <summary>The name of this resource.</summary>
		string LocalizedName { get; }

		/// <summary>Name of the user project.</summary>
		LocalizableString UserProjectName { get; }

		/// <summary>Name of the company project.</summary>
		LocalizableString CompanyProjectName { get; }

		/// <summary>Name of the standard project.</summary>
		LocalizableString StandardProjectName { get; }

		/// <summary>Get all resource projects directories.</summary>
		string[] ResourceProjectSetupDirectories { get; }

		/// <summary>Lists all projects.</summary>
		IEnumerable<IProject> Projects { get; }

		/// <summary>Adds a project.</summary>
		/// <param name="inProjectName">The project name.</param>
		IProject AddProject(LocalizableString inProjectName);

		/// <summary>Searches company project.</summary>
		IProject SearchCompanyProject();

		/// <summary>Searches user project.</summary>
		IProject SearchUserProject();

		/// <summary>React to change of current context.</summary>
		void OnCurrentPdmChanged();

		/// <summary>Search document item by id.</summary>
		IDocumentItem SearchDocumentItem(IProject inProject, Gun inUniversalIdentifier);
	}
}
