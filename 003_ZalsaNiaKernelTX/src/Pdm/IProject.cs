using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Globalization;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Object to control the state of an object.</summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces")]
	public interface IProject : INodeObject, IPdmObject, IPdmAbstractObject, IDocumentItem, IItem
	{
		/// <summary>Event when an action is done on an object of this project.</summary>
		event PdmObjectActionEventHandler ObjectActionDone;

		/// <summary>Gets if the project is a resource project.</summary>
		bool IsResourceProject { get; }

		/// <summary>True if this project is a archive library, else false.</summary>
		bool IsLibraryProject { get; }

		/// <summary>True if this project is working project, else false.</summary>
		bool IsWorkingProject { get; }

		/// <summary>True if this project is the root project, else false.</summary>
		bool IsRootProject { get; }

		/// <summary>True if this project is readonly, else false.</summary>
		bool IsReadOnly { get; }

		/// <summary>True if this project is required for session running, else false.</summary>
		bool IsRequired { get; }

		/// <summary>True if this project has been archived.</summary>
		bool IsArchived { get; }

		/// <summary>True if this project can be archived.</summary>
		bool IsArchivable { get; }

		/// <summary>True if this project can be template, else false.</summary>
		bool IsTemplateProject { get; }

		/// <summary>Returns true if this project is "My Document templates" resource project.</summary>
		bool IsMyDocumentTemplatesResourceProject { get; }

		/// <summary>Returns true if this project is "Company Document templates" resource project.</summary>
		bool IsCompanyDocumentTemplatesResourceProject { get; }

		/// <summary>Returns true if this project is "Standard project templates" resource project.</summary>
		bool IsStandardProjectTemplatesResourceProject { get; }

		/// <summary>Returns true if this project is "Standard document templates" resource project.</summary>
		bool IsStandardDocumentTemplatesResourceProject { get; }

		/// <summary>Returns if this project contains "My Searches".</summary>
		bool IsMySearchesProject { get; }

		/// <summary>Returns if this project contains "Company Searches".</summary>
		bool IsCompanySearchesProject { get; }

		/// <summary>Returns the associated shortcut in the root project (null if not in a library or not in the root project).</summary>
		IShortcut Shortcut { get; }

		/// <summary>Gets the Favorite viewfolder of this project.</summary>
		IFolder FavoritesFolder { get; }

		/// <summary>Gets the default Favorite viewfolder of this project.</summary>
		IFolder DefaultFavoritesFolder { get; }

		/// <summary>Gets the templates folder.</summary>
		IFolder TemplatesFolder { get; }

		/// <summary>Gets the default templates folder.</summary>
		IFolder DefaultTemplatesFolder { get; }

		/// <summary>Gets the vault of this project. If the project is not contained by a vault returns null.</summary>
		IVault Vault { get; }

		/// <summary>Return or Set the main document reference.</summary>
		IDocumentItem MainDocument { get; set; }

		/// <summary>Return or Set the userId that has visibility on this project.</summary>
		UserId UserVisibility { get; set; }

		/// <summary>Check is security is activated</summary>
		bool IsSecurityActivated { get; set; }

		/// <summary>Whether this project has a workflow instance.</summary>
		bool HasWorkflow { get; }

		/// <summary>Opens this project.</summary>
		void Open();

		/// <summary>Open main document.</summary>
		void OpenMainDocument();

		/// <summary>Consult main document of this project.</summary>
		void ConsultMainDocument();

		/// <summary>Make default LocalizableString referring to the same object than this object.</summary>
		LocalizableString MakeDefaultLocalizableString(string inTemplateString);

		/// <summary>Gets a list of projects reference in this project.</summary>
		ProjectList GetReferencedProjects();

		/// <summary>Adds a project reference.</summary>
		void AddProjectReference(IProject inProject);

		/// <summary>Extracts all its document templates from the Templates folder.</summary>
		void ExtractFromTemplates();

		/// <summary>Closes the project.</summary>
		void Close();
	}
}
