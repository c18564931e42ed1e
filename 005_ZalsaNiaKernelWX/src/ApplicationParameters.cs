using System;
using System.Drawing;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Gathers all the static variables needed to create a WX Application.
	/// </summary>
	public sealed class ApplicationParameters
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ApplicationParameters()
		{
			// Configuration writing to the pdm group is on by default; both constructors set it,
			// and callers must clear it explicitly.
			WritesConfigurationToPdm = true;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public ApplicationParameters(
			string inCompanyName, string inName, Icon inIcon, string inMainHelpName)
		{
			// VersionString, VersionState, VersionIteration, VersionHost and IsDesign are left at
			// their defaults here and must be set separately.
			CompanyName = inCompanyName;
			Name = inName;
			// The full name takes only the major part of the current kernel version, e.g. "Name"
			// with version 7.4 gives "Name 7".
			FullName = inName + " " + SX.Version.Current.Major.ToString();
			Icon = inIcon;
			MainDocumentationPrefix = inMainHelpName;
			WritesConfigurationToPdm = true;
		}

		#region Public Properties


		/// <summary>
		/// Name of the Software Publisher.
		/// </summary>
		public string CompanyName
		{
			get;
			set;
		}

		/// <summary>
		/// Name of the Application.
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Full Name of the Application (including version information).
		/// </summary>
		public string FullName
		{
			get;
			set;
		}

		/// <summary>
		/// Icon of the Application.
		/// </summary>
		public Icon Icon
		{
			get;
			set;
		}

		/// <summary>
		/// Identifies this version in a readable sens (6.4.Title.a.2.Dev with a iteration 4 and a version 5).
		/// </summary>
		public string VersionString
		{
			get;
			set;
		}

		/// <summary>
		/// Identifies the state of the version (Dev, Beta, RC, RTM).
		/// </summary>
		public SX.VersionState VersionState
		{
			get;
			set;
		}

		/// <summary>
		/// Identifies the iteration of this version, when RC or RTM.
		/// </summary>
		public SX.VersionIteration VersionIteration
		{
			get;
			set;
		}

		/// <summary>
		/// Identifies this version on the host application bases (6.4.Title.a.2.Dev means 7.0.Title.a.2.Dev).
		/// </summary>
		public SX.Version VersionHost
		{
			get;
			set;
		}

		/// <summary>
		/// Name of the help file of this Application.
		/// This name doesn't contain the language prefix neither the extension.
		/// </summary>
		public string MainDocumentationPrefix
		{
			get;
			set;
		}

		/// <summary>
		/// Is this application a design application?
		/// </summary>
		public bool IsDesign
		{
			get;
			set;
		}
		/// <summary>
		/// Is this application able to save into its custom variable pdm group the
		/// configuration of its tools command (workbench commands)
		/// </summary>
		public bool WritesConfigurationToPdm
		{
			get;
			set;
		}

		#endregion
	}
}
