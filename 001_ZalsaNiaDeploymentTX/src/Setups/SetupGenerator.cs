/*
 * Turns a setup description and a list of files into a WiX source file (Setup.wxs), then runs the
 * WiX candle and light tools to build Setup.msi in a per-version, per-platform package folder. The
 * public BuildSetup wraps loose file paths into a one-feature Setup and forwards through an
 * internal overload that adds a default executable path, ending in the main generator. The
 * generator writes, in order, the product header, registry searches, the directory tree with one
 * MSI component per folder run of files, fonts, shortcuts, features, custom actions and their
 * sequence. File and directory ids and GUIDs come from caller-owned dictionaries, so a relative
 * path keeps the same identity across builds that share them. Progress text goes through a static
 * delegate that each build sets at its start, and the copy helpers also report through it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Deployment;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.Tools.AssemblyObfuscator;
using ZalsaNia.Kernel.WX;
using Environment = System.Environment;
using Guid = System.Guid;

namespace ZalsaNia.Deployment.TX.Setups
{
	/// <summary>
	/// Class that generate the Msi ZalsaNia Setups and updates
	/// </summary>
	public static class SetupGenerator
	{
		/// <summary>
		/// Root of the WiX toolset, resolved once from the install directory; candle.exe, light.exe
		/// and heat.exe are all launched from its bin subfolder.
		/// </summary>
		private static string wixDirectory = System.IO.Path.Combine(Kernel.SX.IO.Path.InstallDirectory, @"Deployment\TX\WiX3");

		internal static string WixDirectory
		{
			get { return wixDirectory; }
		}

		/// <summary>
		/// Static state shared by every build: the main generator stores the caller's delegate here
		/// at its start, and ReportProgress and CopyFile read it for the rest of that build. A null
		/// value means progress messages are dropped.
		/// </summary>
		private static ReportDelegate progressDelegate = null;

		/// <summary>
		/// This function build a very simple Setup good to install a little module
		/// </summary>
		/// <param name="inSetupName">Name of the Setup</param>
		/// <param name="inSetupVersion">Version of the Setup</param>
		/// <param name="inPlatform">The platform</param>
		/// <param name="inInstallDirType">Installation folder type</param>
		/// <param name="inProductCode">GUID that allow to update the Setup</param>
		/// <param name="inUpgradeCode">GUID that represent the current version</param>
		/// <param name="inRootFolder">Select the Setup Root Folder that will be installed.</param>
		/// <param name="inFilePaths">File paths that will be included in the Setup Package.</param>
		/// <param name="inShortcutPaths">Paths of applications to install as a Shortcut</param>
		/// <param name="inWorkingFolder">Folder where the Setup will be copied and where the Setup file will be built.</param>
		public static bool BuildSetup(string inSetupName, Kernel.SX.Version inSetupVersion, Platform inPlatform, InstallDirType inInstallDirType, string inProductCode, string inUpgradeCode, string inRootFolder, IEnumerable<string> inFilePaths, Dictionary<string, string> inShortcutPaths, string inWorkingFolder, ReportDelegate inReportDelegate, bool inUserSetup, bool inBuildCabinets, out string outSetupFilePath)
		{
			// The out parameter must be assigned on every path; the forwarded call assigns it
			// again, to the msi path once candle succeeds.
			outSetupFilePath = null;
			// The setup name fills both name arguments, and the product and upgrade codes are each
			// passed twice, so the generator finds the same GUID pair whichever platform it
			// chooses.
			Setup setup = new Setup(inSetupName, inSetupName, inProductCode, inUpgradeCode, inProductCode, inUpgradeCode, inShortcutPaths, inInstallDirType);
			setup.BuildCabinets = inBuildCabinets ;
			SetupFileList setupFiles = new SetupFileList();

			// A trailing separator is forced so that the Replace below strips both the root and
			// its separator. For example, root C:\Pkg becomes C:\Pkg\, and the file
			// C:\Pkg\bin\a.dll then gets the relative path bin\a.dll instead of \bin\a.dll.
			if (!inRootFolder.EndsWith("\\") && !inRootFolder.EndsWith("/"))
				inRootFolder += "\\";

			// Cleaning runs after the separator is added, so a root given with forward slashes,
			// like C:/Pkg/, also ends up as C:\Pkg\ before the comparison.
			inRootFolder = CleanPath(inRootFolder);

			foreach (string filePath in inFilePaths)
			{
				string cleanFilePath = CleanPath(filePath);
				// Replace removes every occurrence of the root, is case-sensitive, and leaves the
				// path unchanged when the root is absent, so a file outside the root keeps its
				// full path as its relative path.
				string relativePath = cleanFilePath.Replace(inRootFolder, string.Empty);
				// Every file gets component 0, which is the only component the single feature
				// below lists, so all files land in that feature.
				setupFiles.Add(new SetupFile(cleanFilePath, relativePath, 0));
			}

			setup.Features = new List<SetupFeature>();
			// The one feature is titled and described by the setup name and lists component 0,
			// matching the component given to every file above.
			SetupFeature newFeature = new SetupFeature(inSetupName, inSetupName, false, 1, new int[1] { 0 });
			setup.Features.Add(newFeature);


			// These tables start empty on this path, so every file and folder gets a new GUID and
			// file ids start at 0; nothing links this package to an earlier build.
			Dictionary<string, SetupFileInfo> setupFileInfos = new Dictionary<string, SetupFileInfo>();
			Dictionary<string, SetupDirInfo> setupDirs = new Dictionary<string, SetupDirInfo>();
			int lastFileId = 0;

			// Passes no source version and no iteration, shows only major.minor as the displayed
			// version, and asks for the files to be copied into the working folder.
			return BuildSetup(setup, inSetupVersion, Kernel.SX.Version.Empty, inPlatform, VersionIteration.None, inSetupVersion.GetMajorMinorString(), setupFiles, inWorkingFolder, true, setupFileInfos, ref lastFileId, setupDirs, inReportDelegate, inUserSetup, out outSetupFilePath);
		}

		private static string CleanPath(string inPath)
		{
			inPath = inPath.Replace("//", "\\");
			inPath = inPath.Replace(@"\\", "\\");
			inPath = inPath.Replace(@"/", "\\");

			return inPath;
		}

		/// <summary>
		/// Forwards to the main generator with a default executable path under bin. That path is
		/// only used for the DisplayIcon value of the uninstall entry, which is written when the
		/// setup has no shortcut paths.
		/// </summary>
		internal static bool BuildSetup(
			Setup inSetup,
			Kernel.SX.Version inSetupVersion,
			Kernel.SX.Version inSrcSetupVersion,
			Platform inPlatform,
			VersionIteration inSetupIteration,
			string inDisplayedVersion,
			SetupFileList inSetupFiles,
			string inWorkingFolder,
			bool inCopyFilesToWorkingFolder,
			Dictionary<string, SetupFileInfo> ioSetupFileInfos,
			ref int ioLastFileId,
			Dictionary<string, SetupDirInfo> ioSetupDirInfos,
			ReportDelegate inReportDelegate,
			bool inUserSetup,
			out string outSetupFilePath)
		{
			string exeName = System.IO.Path.Combine("bin", "ZalsaNia.exe");
			return BuildSetup(inSetup, inSetupVersion, inSrcSetupVersion, inPlatform, inSetupIteration, inDisplayedVersion, inSetupFiles, inWorkingFolder, inCopyFilesToWorkingFolder, ioSetupFileInfos, ref ioLastFileId, ioSetupDirInfos, inReportDelegate, inUserSetup, exeName, out outSetupFilePath);
		}

		/// <summary>
		/// Writes one MSI component that holds a service executable with its ServiceInstall and
		/// ServiceControl entries, and records the component in the two parallel lists, so the
		/// feature section can later emit its ComponentRef. The caller calls it while a Directory
		/// element is open and after closing any open component, so the service lands in that
		/// folder as a separate component.
		/// </summary>
		internal static void WriteService(System.IO.StreamWriter inWriter, SetupFile inServiceFile, int inFeatureId, Platform inPlatform, ref List<string> ioMsiComponents, ref List<bool> ioMsiComponentsRefWrited)
		{
			string typeOfPlatForm;
			if (inPlatform == Platform.x64)
				typeOfPlatForm = " Win64=\"yes\"";
			else
				typeOfPlatForm = string.Empty;

			string setupFile = "\"" + inServiceFile.SetupId + "\"";
			// The component id is F, the feature index, then the file's setup id. For example,
			// feature 0 and setup id C12 give F0C12, which cannot clash with the folder components
			// named F<feature>D<dir>.
			string componentId = "\"F" + inFeatureId.ToString() + inServiceFile.SetupId + "\"";
			inWriter.WriteLine("<Component Id=" + componentId + " Guid=\"" + inServiceFile.SetupGuid + "\" DiskId=\"1\"" + typeOfPlatForm + " > ");
			// The two lists stay index-aligned: each component id is paired with a flag that is
			// false until a feature writes its ComponentRef.
			ioMsiComponents.Add(componentId);
			ioMsiComponentsRefWrited.Add(false);

			AddComDllToSetupAttribute addComDllToSetupAttribute = inServiceFile.Attribute as AddComDllToSetupAttribute;

			string sourcesRelativePath = inServiceFile.GetSourcesRelativePath(inPlatform);
			// COM DLLs carry SelfRegCost so they are registered when installed; the source path is
			// relative to the Sources base folder that light receives.
			inWriter.WriteLine("<File Id=" + setupFile + " Source=\"" + sourcesRelativePath + "\"" + (addComDllToSetupAttribute != null ? " SelfRegCost=\"1\"" : string.Empty) + " />");
			// Stores the index of the component just added; the feature section uses it to look up
			// both the id and its referenced flag.
			inServiceFile.MsiComponentId = ioMsiComponents.Count - 1;

			AddServiceAssemblyToSetupAttribute addServiceAssemblyToSetupAttribute = inServiceFile.Attribute as AddServiceAssemblyToSetupAttribute;
			// The service attribute supplies the name, which is used as both Name and DisplayName,
			// and the description. The service runs in its own process and starts automatically
			// when AutoStart is set, otherwise on demand.
			inWriter.WriteLine("<ServiceInstall Id=" + setupFile + 
				" Name=\"" + addServiceAssemblyToSetupAttribute.GetServiceName((SetupComponent)inServiceFile.Component) + 
				"\" Description=\"" + addServiceAssemblyToSetupAttribute.GetServiceDescription((SetupComponent)inServiceFile.Component) + 
				"\" DisplayName=\"" + addServiceAssemblyToSetupAttribute.GetServiceName((SetupComponent)inServiceFile.Component) + 
				"\" Type=\"ownProcess\" Interactive=\"no\" Start=\"" + (addServiceAssemblyToSetupAttribute.AutoStart ? "auto" : "demand") + "\" ErrorControl=\"normal\" Vital=\"yes\">");
			// Each listed dependency becomes a ServiceDependency, so the service waits for those
			// services to be started.
			foreach (string service in addServiceAssemblyToSetupAttribute.ServiceDependencies)
				inWriter.WriteLine("<ServiceDependency Id=\"" + service + "\" />");
			inWriter.WriteLine(@"</ServiceInstall>");
			// ServiceControl removes the service on uninstall without waiting. Its id adds the SVC
			// prefix to keep it apart from the File and ServiceInstall ids, which both use the
			// plain setup id.
			inWriter.WriteLine("<ServiceControl Id=\"SVC" + inServiceFile.SetupId + "\" Name=\"" + addServiceAssemblyToSetupAttribute.GetServiceName((SetupComponent)inServiceFile.Component) + "\" Remove=\"uninstall\" Wait=\"no\" />");


			inWriter.WriteLine(@"</Component>");

		}
		/// <summary>
		/// Main generator. It writes Setup.wxs into a fresh package folder, runs candle and then
		/// light, and returns true only if light succeeds. outSetupFilePath is set once candle
		/// succeeds. ioSetupFileInfos, ioLastFileId and ioSetupDirInfos are read and extended, so
		/// known relative paths keep their ids and GUIDs. For patches it also adds back, as removed
		/// files, known files that are older than inSetupVersion and absent from inSetupFiles.
		/// </summary>
		internal static bool BuildSetup(
			Setup inSetup,
			Kernel.SX.Version inSetupVersion,
			Kernel.SX.Version inSrcSetupVersion,
			Platform inPlatform,
			VersionIteration inSetupIteration,
			string inDisplayedVersion,
			SetupFileList inSetupFiles,
			string inWorkingFolder,
			bool inCopyFilesToWorkingFolder,
			Dictionary<string, SetupFileInfo> ioSetupFileInfos,
			ref int ioLastFileId,
			Dictionary<string, SetupDirInfo> ioSetupDirInfos,
			ReportDelegate inReportDelegate,
			bool inUserSetup,
			string inExeName,
			out string outSetupFilePath)
		{
			outSetupFilePath = null;
			// From here on, ReportProgress and CopyFile send their text to this build's delegate.
			progressDelegate = inReportDelegate;

			bool isX64 = (inPlatform == Platform.x64);
			string typeOfPlatForm;
			if (isX64)
				typeOfPlatForm = " Win64=\"yes\"";
			else
				typeOfPlatForm = string.Empty;

			// Construct productCode and upgradeCode based on inPlatform.
			string productCode = isX64 ? inSetup.ProductCodeX64 : inSetup.ProductCodeX86;
			string upgradeCode = isX64 ? inSetup.UpgradeCodeX64 : inSetup.UpgradeCodeX86;

			// Tables filled while files are written and consumed after the directory tree, to emit
			// custom actions and the InstallExecuteSequence. They are keyed by a file's setup id,
			// or by a file name for an ExecOnInstall or ExecOnUninstall path that was not found
			// among the files.
			Dictionary<string, string> startOnInstall = new Dictionary<string, string>();
			Dictionary<string, string> shortCutComponentDirs = new Dictionary<string, string>();
			Dictionary<string, string> execsOnInstall = new Dictionary<string, string>();
			Dictionary<string, string> execsOnInstallScriptArgs = new Dictionary<string, string>();
			Dictionary<string, bool> execOnUpdate = new Dictionary<string, bool>();
			Dictionary<string, string> execsOnUninstall = new Dictionary<string, string>();
			Dictionary<string, string> execsOnUninstallArgs = new Dictionary<string, string>();
			string envFileBat = null;
			string viewerId = null;
			Dictionary<string, string> shortcutPaths = new Dictionary<string, string>();
			// Copied with case-insensitive keys so that file relative paths match shortcut keys
			// whatever their case; with no shortcut paths the dictionary stays empty rather than
			// null.
			if (inSetup.ShortcutPaths != null) shortcutPaths = new Dictionary<string, string>(inSetup.ShortcutPaths, System.StringComparer.OrdinalIgnoreCase);
			SetupFileList fileShortcuts = new SetupFileList();


			// ******************* BEGIN SETUP *******************

			string setupPackageFolder = System.IO.Path.Combine(inWorkingFolder, inSetupVersion.GetMajorMinorString());

			// User setups get a tmp folder named with a fresh GUID, so repeated user builds do not
			// reuse a folder. Other builds use the setup name and platform, for example
			// <working>\<major.minor>\<name> x64.
			if (inUserSetup)
				setupPackageFolder = System.IO.Path.Combine(setupPackageFolder, "tmp" + System.Guid.NewGuid().ToString("N") + " " + inPlatform.ToString());
			else
				setupPackageFolder = System.IO.Path.Combine(setupPackageFolder, inSetup.SetupName + " " + inPlatform.ToString());

			// The setup type is the last folder level, for example ...\<name> x64\Setup\Patch, so
			// each type of package is built in its own folder.
			setupPackageFolder = System.IO.Path.Combine(setupPackageFolder, "Setup", inSetup.SetupType.ToString());

			// Creates the folder or empties it, prompting to retry while deletion fails; its false
			// result after Cancel is not checked, and generation continues.
			ClearDirectory(setupPackageFolder);

			string mainSetupFileName = System.IO.Path.Combine(setupPackageFolder, "Setup.wxs");
			if (System.IO.File.Exists(mainSetupFileName))
				System.IO.File.Delete(mainSetupFileName);

			// The UTF-8 writer matches the XML declaration written next; it is closed just before
			// candle runs.
			System.IO.StreamWriter writer = new System.IO.StreamWriter(mainSetupFileName, false, Encoding.UTF8);
			string productDescription = "";
			// A product description is only set when the product name differs from the setup name;
			// later it replaces the title of the Start menu folder.
			if (inSetup.ProductName!=inSetup.SetupName)
				productDescription = inSetup.ProductName;
			string productTitle = inSetup.SetupName;
			// Setups that can coexist across minor versions carry the displayed version in their
			// title, for example Name 6.1. This title also feeds the package description, the
			// folder names, the shortcut registry key and the shortcut names.
			if (inSetup.CanInstallSeveralMinors)
				productTitle += " " + inDisplayedVersion;

			writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			writer.WriteLine("<Wix xmlns=\"http://schemas.microsoft.com/wix/2006/wi\">");
			writer.WriteLine();

			// The product code and upgrade code chosen above by platform identify the product, so
			// x86 and x64 builds of the same setup are separate products. x86 builds add an x86
			// suffix to the name, description and comments.
			writer.Write("<Product Id=\"" + productCode + "\"");
			writer.Write(" UpgradeCode=\"" + upgradeCode + "\"");
			writer.Write(" Codepage=\"1252\"");
			writer.Write(" Language=\"1033\"");
			writer.Write(" Name=\"" + productTitle + (isX64 ? string.Empty : " x86") + "\"");
			// The MSI version holds only major.minor; the finer readable version goes into the
			// Version registry value written in CRegInstallDir.
			writer.Write(" Version=\"" + inSetupVersion.GetMajorMinorString() + "\"");
			writer.WriteLine(" Manufacturer=\"ZALSANIA\">");
			writer.WriteLine();

			string packageId;
			// Non-patch packages reuse the product code as package id; a patch gets a fresh
			// uppercase GUID on every build.
			if (inSetup.SetupType != SetupType.Patch)
				packageId = productCode;
			else
				packageId = Guid.NewGuid().ToString().ToUpper();

			writer.Write("<Package Id=\"" + packageId + "\"");
			writer.Write(" Description=\"" + productTitle + " Setup" + (isX64 ? string.Empty : " x86") + "\"");
			writer.Write(" Comments=\"Installs " + productTitle + (isX64 ? string.Empty : " x86") + "\"");
			writer.Write(" Manufacturer=\"ZALSANIA\"");
			writer.Write(" InstallerVersion=\"405\"");
			// Only the Setup and Master types produce compressed packages; other types write
			// Compressed="no".
			writer.Write(" Compressed=" + ((inSetup.SetupType==SetupType.Setup)|| (inSetup.SetupType == SetupType.Master) ? "\"yes\"" : "\"no\""));
			writer.Write(" Languages=\"1033\"");
			if (isX64)
				writer.Write(" Platform=\"x64\"");
			writer.WriteLine(" SummaryCodepage=\"1252\" />");
			writer.WriteLine();

			// These Sources paths are relative and resolve against the -b base folder given to
			// light, which is <working>\<major.minor>. The copies below put the default banner and
			// license there when they are missing.
			writer.WriteLine("<WixVariable Id=\"WixUIBannerBmp\" Value=\"Sources\\Banner.bmp\" />");
			writer.WriteLine("<WixVariable Id=\"WixUILicenseRtf\" Value=\"Sources\\License.rtf\" />");
			writer.WriteLine();

			// Copy files BMP & RTF.
			string banner = System.IO.Path.Combine(inWorkingFolder, inSetupVersion.GetMajorMinorString(), "Sources", "Banner.bmp");
			// An existing Banner.bmp or License.rtf is left as it is, so a file already placed in
			// Sources wins over the default copy.
			if (!System.IO.File.Exists(banner))
				CopyFile(System.IO.Path.Combine(Kernel.SX.IO.Path.InstallDirectory, "Deployment", "TX", "Setups", "Banner.bmp"), banner);

			string license = System.IO.Path.Combine(inWorkingFolder, inSetupVersion.GetMajorMinorString(), "Sources", "License.rtf");
			if (!System.IO.File.Exists(license))
				CopyFile(System.IO.Path.Combine(Kernel.SX.IO.Path.InstallDirectory, "Deployment", "TX", "Setups", "License.rtf"), license);

			// Launch conditions: the install needs elevated privileges and passes an OS version
			// check on VersionNT. Each condition is skipped when the product is already installed.
			writer.WriteLine("<Property Id=\"ALLUSERS\" Value=\"2\" />");
			writer.WriteLine("<Condition Message=\"You need to be an administrator to install this product.\">Privileged</Condition>");
			writer.Write("<Condition Message=\"[ProductName] requires that your computer is running Windows 10, Windows Server 2016 or higher\">");
			writer.Write("<![CDATA[Installed OR (VersionNT >= 603)]]>");
			writer.WriteLine("</Condition>");

			// Adds a registry search on the framework's Install value and a launch condition on
			// it. Only the four listed DotNet values write a version segment and a version text;
			// any other non-None value leaves the key ending at NDP\ and the message with no
			// version.
			if (inSetup.RequiredFrameWork != DotNet.None)
			{
				writer.WriteLine();
				writer.WriteLine("<Property Id=\"NETFRAMEWORK\" Secure=\"yes\">");
				writer.Write("<RegistrySearch Id=\"NetFramework\" Root=\"HKLM\" Key=\"SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\");
				switch (inSetup.RequiredFrameWork)
				{
					case DotNet.Net20:
						writer.Write("v2.0.50727");
						break;
					case DotNet.Net30:
						writer.Write("v3.0");
						break;
					case DotNet.Net35:
						writer.Write("v3.5");
						break;
					case DotNet.Net4:
						writer.Write("v4\\Full");
						break;
				}
				writer.WriteLine("\" Name=\"Install\" Type=\"raw\" />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
				writer.Write("<Condition Message=\"[ProductName] requires .NET Framework ");
				switch (inSetup.RequiredFrameWork)
				{
					case DotNet.Net20:
						writer.Write("2.0");
						break;
					case DotNet.Net30:
						writer.Write("3.0");
						break;
					case DotNet.Net35:
						writer.Write("3.5");
						break;
					case DotNet.Net4:
						writer.Write("4");
						break;
				}
				writer.Write(" or higher, please install it before continuing. You can visit www.microsoft.com for downloading .NET FrameWork.\">");
				writer.Write("<![CDATA[(NETFRAMEWORK) OR Installed]]>");
				writer.WriteLine("</Condition>");
			}

			// DELETEUSERDATA defaults to No; for one named setup, the uninstall executables run
			// only when it is Yes.
			writer.WriteLine("<Property Id=\"DELETEUSERDATA\" Value=\"No\" />");
			writer.WriteLine();

			// These properties must be declared to configure custom actions.
			string registryKey1 = @"SOFTWARE\Aldaria Software\ZalsaNia by Aldaria Software\V" + string.Format(CultureInfo.InvariantCulture, "{0}{1}", inSetupVersion.Major, inSetupVersion.Minor) + "\\Environment";
			// Two named setups read their earlier DEFAULTDATADIR from the registry, and
			// CRegInstallDir later writes the property back.
			if (inSetup.SetupName == "ZalsaNia'Design" || inSetup.SetupName == "ZalsaNia'Pdm Server")
			{
				writer.WriteLine("<Property Id=\"DEFAULTDATADIR\">");
				writer.WriteLine("<RegistrySearch Id=\"DataRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"SOFTWARE\\ZALSANIA\\ZalsaNia'Design\\" + inSetupVersion.GetMajorMinorString() + "\" Name=\"DEFAULTDATADIR\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
			}
			// Chooses how INSTALLDIR, or its base folder, is seeded from an earlier install. The
			// chain is ordered: the first InstallDirType flag that matches wins, so a value
			// combining several flags only gets the searches of the first matching branch.
			if ((inSetup.InstallDirType & InstallDirType.ZalsaNia) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaAndConfigurable) != 0)
			{
				writer.WriteLine("<Property Id=\"INSTALLDIR\">");
				writer.WriteLine("<RegistrySearch Id=\"TopRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"SOFTWARE\\ZALSANIA\\ZalsaNia'Design\\" + inSetupVersion.GetMajorMinorString() + "\" Name=\"INSTALLDIR\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
			}
			else if ((inSetup.InstallDirType & InstallDirType.TSCommonFiles) != 0)
			{
				writer.WriteLine("<Property Id=\"INSTALLDIR\">");
				writer.WriteLine("<RegistrySearch Id=\"TopRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"System\\CurrentControlSet\\Control\\Session Manager\\Environment\" Name=\"ZalsaNiaCommonFiles\" />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
			}
			else if (((inSetup.InstallDirType & InstallDirType.ZalsaNiaV6) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) != 0))
			{
				// For the configurable V6 type the INSTALLDIR search is left out, while the five
				// TOP* properties are still read from the version's Environment key for both V6
				// types.
				if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) == 0)
				{
					// ne pas écraser le INSTALLDIR configurable
					writer.WriteLine("<Property Id=\"INSTALLDIR\">");
					writer.WriteLine("<RegistrySearch Id=\"TopRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"SOFTWARE\\ZALSANIA\\ZalsaNia'Design\\" + inSetupVersion.GetMajorMinorString() + "\" Name=\"INSTALLDIR\"" + typeOfPlatForm + " />");
					writer.WriteLine("</Property>");
					writer.WriteLine();
				}
				writer.WriteLine("<Property Id=\"TOPCONFIG\">");
				writer.WriteLine("<RegistrySearch Id=\"TopConfigRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"" + registryKey1 + "\" Name=\"TOPCONFIG\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
				writer.WriteLine("<Property Id=\"TOPGROUP\">");
				writer.WriteLine("<RegistrySearch Id=\"TopGroupRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"" + registryKey1 + "\" Name=\"TOPGROUP\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
				writer.WriteLine("<Property Id=\"TOPHOME\">");
				writer.WriteLine("<RegistrySearch Id=\"TopHomeRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"" + registryKey1 + "\" Name=\"TOPHOME\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
				writer.WriteLine("<Property Id=\"TOPLANG\">");
				writer.WriteLine("<RegistrySearch Id=\"TopLangRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"" + registryKey1 + "\" Name=\"TOPLANG\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
				writer.WriteLine("<Property Id=\"TOPWORK\">");
				writer.WriteLine("<RegistrySearch Id=\"TopWorkRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"" + registryKey1 + "\" Name=\"TOPWORK\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
			}
			else if ((inSetup.InstallDirType & InstallDirType.V6ConfigFiles) != 0)
			{
				// Config, group and work file packages install into the folder recorded under
				// TOPCONFIG, TOPGROUP or TOPWORK of the version's Environment key.
				writer.WriteLine("<Property Id=\"INSTALLDIR\">");
				writer.WriteLine("<RegistrySearch Id=\"TopRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"" + registryKey1 + "\" Name=\"TOPCONFIG\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
			}
			else if ((inSetup.InstallDirType & InstallDirType.V6GroupFiles) != 0)
			{
				writer.WriteLine("<Property Id=\"INSTALLDIR\">");
				writer.WriteLine("<RegistrySearch Id=\"TopRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"" + registryKey1 + "\" Name =\"TOPGROUP\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
			}
			else if ((inSetup.InstallDirType & InstallDirType.V6WorkFiles) != 0)
			{
				writer.WriteLine("<Property Id=\"INSTALLDIR\">");
				writer.WriteLine("<RegistrySearch Id=\"TopRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"" + registryKey1 + "\" Name =\"TOPWORK\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
			}
			else if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaPPAndConfigurable) != 0)
			{
				// Post-processor packages search INSTALLDIR in two places: the shared design key
				// and their own PostProcessors key for the same major.minor.
				writer.WriteLine("<Property Id=\"INSTALLDIR\">");
				writer.WriteLine("<RegistrySearch Id=\"Topregistrydefault\" Type=\"raw\" Root=\"HKLM\" Key=\"SOFTWARE\\ZALSANIA\\ZalsaNia'Design\\" + inSetupVersion.GetMajorMinorString() + "\" Name=\"INSTALLDIR\"" + typeOfPlatForm + " />");
				writer.WriteLine("<RegistrySearch Id=\"TopRegistry\" Type=\"raw\" Root=\"HKLM\" Key=\"SOFTWARE\\ZALSANIA\\PostProcessors\\" + inSetupVersion.GetMajorMinorString() + "\" Name=\"INSTALLDIR\"" + typeOfPlatForm + " />");
				writer.WriteLine("</Property>");
				writer.WriteLine();
			}
			else if ((inSetup.InstallDirType & InstallDirType.TSVirtualLibraries) != 0)
			{
				// Virtual libraries take USER_FOLDER from the user profile rather than the
				// registry; the tree below places INSTALLDIR under it in Documents.
				writer.WriteLine("<Property Id=\"USER_FOLDER\">");
				writer.WriteLine("<DirectorySearch Id=\"userProfileSearch\" Depth=\"0\" Path=\"[%USERPROFILE]\"/>");
				writer.WriteLine("</Property>");
				writer.WriteLine();
			}

			// With BuildCabinets set, a MediaTemplate lets WiX create the cabinets; otherwise a
			// single cabinet, product.cab, is embedded in the msi.
			if (inSetup.BuildCabinets)
			{
				writer.WriteLine("<MediaTemplate CompressionLevel=\"high\" MaximumUncompressedMediaSize=\"1800\" />");
			}
			else
			{
				writer.WriteLine("<Media Id=\"1\" Cabinet=\"product.cab\" EmbedCab=\"yes\" />");
			}

			writer.WriteLine();

			// IIS setups enable Windows features with dism through WixQuietExec. An immediate
			// action stores the dism command line in the InstallIIS property, and the deferred
			// InstallIIS action runs it without impersonation and ignores its result. Both run
			// only on a first install when IISMAJORVERSION is not set.
			if (inSetup.HasIISService)
			{
				writer.WriteLine(@"<CustomAction Id=""InstallIISSetProperty"" Property=""InstallIIS"" Execute=""immediate"" Value = ""&quot;[System64Folder]dism.exe&quot; /Online /Enable-Feature /All /FeatureName:IIS-WebServerRole /FeatureName:IIS-ASPNET45 /FeatureName:IIS-ManagementConsole /FeatureName:IIS-ISAPIFilter /FeatureName:IIS-ISAPIExtensions /FeatureName:IIS-NetFxExtensibility45 /FeatureName:NetFx4Extended-ASPNET45 /FeatureName:IIS-WebServer /FeatureName:IIS-CommonHttpFeatures /FeatureName:IIS-StaticContent /FeatureName:IIS-DefaultDocument /FeatureName:IIS-DirectoryBrowsing /FeatureName:IIS-HttpErrors /FeatureName:IIS-HttpRedirect /FeatureName:IIS-ApplicationDevelopment /FeatureName:IIS-ASPNET /FeatureName:IIS-NetFxExtensibility /FeatureName:IIS-ASP /FeatureName:IIS-HealthAndDiagnostics /FeatureName:IIS-HttpLogging /FeatureName:IIS-LoggingLibraries /FeatureName:IIS-RequestMonitor /FeatureName:IIS-HttpTracing /FeatureName:IIS-CustomLogging /FeatureName:IIS-Security /FeatureName:IIS-BasicAuthentication /FeatureName:IIS-RequestFiltering /FeatureName:IIS-IPSecurity /FeatureName:IIS-Performance /FeatureName:IIS-HttpCompressionStatic /FeatureName:IIS-WebServerManagementTools /FeatureName:IIS-ManagementScriptingTools /FeatureName:IIS-ManagementService /FeatureName:WAS-WindowsActivationService /FeatureName:WAS-ProcessModel /FeatureName:WAS-NetFxEnvironment /FeatureName:WAS-ConfigurationAPI /FeatureName:NetFx3 /FeatureName:IIS-CGI /FeatureName:IIS-WindowsAuthentication"" />");

				writer.WriteLine(@"<CustomAction Id=""InstallIIS"" BinaryKey=""WixCA"" DllEntry=""WixQuietExec"" Execute = ""deferred"" HideTarget = ""no"" Return = ""ignore"" Impersonate = ""no"" /> ");
				writer.WriteLine("<InstallExecuteSequence>");
				writer.WriteLine(@"<Custom Action=""InstallIISSetProperty"" After=""CostFinalize""> <![CDATA[NOT Installed AND NOT IISMAJORVERSION]]></Custom> ");
				writer.WriteLine(@"<Custom Action=""InstallIIS"" Before=""WriteRegistryValues""><![CDATA[NOT Installed AND NOT IISMAJORVERSION]]></Custom>");


				writer.WriteLine("</InstallExecuteSequence>");
			}

			// V6 layouts fix TARGETDIR to C:\, so the top folder opened later under TARGETDIR sits
			// at the root of that drive.
			if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaV6) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) != 0 ||
                (inSetup.InstallDirType & InstallDirType.V6ConfigFiles) != 0 || (inSetup.InstallDirType & InstallDirType.V6GroupFiles) != 0 ||
				(inSetup.InstallDirType & InstallDirType.V6WorkFiles) != 0)
			{
				writer.WriteLine("<Property Id=\"TARGETDIR\" Value=\"C:\\\"/>");
				writer.WriteLine();
			}

			writer.WriteLine("<Directory Id=\"TARGETDIR\" Name=\"SourceDir\">");
			writer.WriteLine();

			// Each flag set in MergeModules writes Merge elements here, and the first feature
			// later writes the matching MergeRef ids. Modules are read from a Merge Modules
			// <major.minor> folder under the x86 Common Files folder, or under the plain one if
			// that variable is missing. A missing folder only shows a message box, and generation
			// continues.
			if (inSetup.MergeModules != MergeModule.No)
			{
				string commonRootPath = Environment.GetEnvironmentVariable("CommonProgramFiles(x86)");
				if (commonRootPath == null)
				{
					commonRootPath = Environment.GetEnvironmentVariable("CommonProgramFiles");
					if (commonRootPath == null)
						throw new Exception("Unable to get the CommonProgramFiles environment variable.");
				}

				string mergeModulePath = System.IO.Path.Combine(commonRootPath, "Merge Modules " + inSetupVersion.GetMajorMinorString());
				if (!System.IO.Directory.Exists(mergeModulePath))
					MessageBox.Show("Merge Module folder not found: " + mergeModulePath, @"Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

				// One named setup also merges the x86 modules into x64 packages; the same rule is
				// repeated when the MergeRef entries are written.
				bool deployMergeModuleX86 = false;

				if (inSetup.SetupName == "ZalsaNia'Design")
				{
					deployMergeModuleX86 = true;
				}

				foreach (MergeModule mergeModule in Enum.GetValues(typeof(MergeModule)))
				{
					if ((inSetup.MergeModules & mergeModule) != MergeModule.No)
					{
						string mergeModuleFileName = mergeModule.ToString();
						// The policy suffix comes from the third and fourth characters of the enum
						// name. For example, a name VC90_CRT gives 9_0, and the policy file
						// becomes policy_9_0_Microsoft_VC90_CRT_x86.msm.
						string policy = mergeModuleFileName.Substring(2, 1) + "_" + mergeModuleFileName.Substring(3, 1);


						if (inPlatform == Platform.x86 | deployMergeModuleX86)
						{
							// VC80 and VC90 modules come with a separate policy module, so two
							// Merge entries are written; other modules need only one.
							if (mergeModuleFileName.StartsWith("VC80_") ||
								mergeModuleFileName.StartsWith("VC90_"))
							{
								writer.WriteLine("<Merge Id=\"" + mergeModuleFileName + "_x86\" Language=\"0\" SourceFile=\"" + mergeModulePath + "\\Microsoft_" + mergeModuleFileName + "_x86.msm\" DiskId=\"1\" />");
								writer.WriteLine("<Merge Id=\"" + mergeModuleFileName + "_POLICY_x86\" Language=\"0\" SourceFile=\"" + mergeModulePath + "\\policy_" + policy + "_Microsoft_" + mergeModuleFileName + "_x86.msm\" DiskId=\"1\" />");
							}
							else
							{
								writer.WriteLine("<Merge Id=\"" + mergeModuleFileName + "_x86\" Language=\"0\" SourceFile=\"" + mergeModulePath + "\\Microsoft_" + mergeModuleFileName + "_x86.msm\" DiskId=\"1\" />");
							}
						}
						if (inPlatform == Platform.x64)
						{
							if (mergeModuleFileName.StartsWith("VC80_") ||
								mergeModuleFileName.StartsWith("VC90_"))
							{
								// For x64, the VC80 and VC90 modules and their policy modules use
								// an _x86_x64 file suffix, while other modules use _x64.
								writer.WriteLine("<Merge Id=\"" + mergeModuleFileName + "_x64\" Language=\"0\" SourceFile=\"" + mergeModulePath + "\\Microsoft_" + mergeModuleFileName + "_x86_x64.msm\" DiskId=\"1\" />");
								writer.WriteLine("<Merge Id=\"" + mergeModuleFileName + "_POLICY_x64\" Language=\"0\" SourceFile=\"" + mergeModulePath + "\\policy_" + policy + "_Microsoft_" + mergeModuleFileName + "_x86_x64.msm\" DiskId=\"1\" />");
							}
							else
							{
								writer.WriteLine("<Merge Id=\"" + mergeModuleFileName + "_x64\" Language=\"0\" SourceFile=\"" + mergeModulePath + "\\Microsoft_" + mergeModuleFileName + "_x64.msm\" DiskId=\"1\" />");
							}
						}
						else if (inPlatform != Platform.x86)
						{
							// Any platform other than x86 or x64 aborts the build as soon as a
							// merge module is requested.
							throw new NotImplementedException();
						}
					}
				}
				writer.WriteLine();
			}


			string rootRegistry = @"SOFTWARE\ZALSANIA\";
			// CRegInstallDir gets the product code with its last two characters replaced by 00.
			// The other fixed components replace them in the same way with 01, 02, 03, 10 and 11,
			// so each keeps a stable GUID per product code. productCode must be at least two
			// characters long.
			writer.WriteLine("<Component Id=\"CRegInstallDir\" Guid=\"" + productCode.Substring(0, productCode.Length - 2) + "00\"" + typeOfPlatForm + ">");
			// The key is the vendor root plus the setup name, plus \<major.minor> when several
			// minors can coexist; INSTALLDIR and the readable version are written under it.
			string registryKey = rootRegistry + inSetup.SetupName + (inSetup.CanInstallSeveralMinors ? "\\" + inSetupVersion.GetMajorMinorString() : string.Empty);
			writer.WriteLine("<RegistryValue Root=\"HKLM\" Key=\"" + registryKey + "\" Name=\"INSTALLDIR\" Action=\"write\" Type=\"string\" Value=\"[INSTALLDIR]\" />");
			writer.WriteLine("<RegistryValue Root=\"HKLM\" Key=\"" + registryKey + "\" Name=\"Version\" Action=\"write\" Type=\"string\" Value=\"" + inSetupVersion.GetReadableString() + "\" />");


			// For one named setup, registryKey is reassigned to a second vendor key and INSTALLDIR
			// is written there as well.
			if (inSetup.SetupName == "ZalsaNia'Update")
			{
				registryKey =  @"SOFTWARE\Aldaria Software\" + inSetup.SetupName + (inSetup.CanInstallSeveralMinors ? "\\" + inSetupVersion.GetMajorMinorString() : string.Empty);
				writer.WriteLine("<RegistryValue Root=\"HKLM\" Key=\"" + registryKey + "\" Name=\"INSTALLDIR\" Action=\"write\" Type=\"string\" Value=\"[INSTALLDIR]\" />");
			}
			if (inSetup.SetupName == "ZalsaNia'Design" || inSetup.SetupName == "ZalsaNia'Pdm Server")
				writer.WriteLine("<RegistryValue Root=\"HKLM\" Key=\"" + registryKey + "\" Name=\"DEFAULTDATADIR\" Action=\"write\" Type=\"string\" Value=\"[DEFAULTDATADIR]\" />");

			if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaV6) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) != 0)
			{
				if (inSetup.SetupName == "ZalsaNia'Design")
				{
					registryKey = rootRegistry + @"ZalsaNia\" + inSetupVersion.GetMajorMinorString();
					writer.WriteLine("<RegistryValue Root=\"HKLM\" Key=\"" + registryKey + "\" Name=\"INSTALLDIR\" Action=\"write\" Type=\"string\" Value=\"[INSTALLDIR]\" />");
					writer.WriteLine("<RegistryValue Root=\"HKLM\" Key=\"" + registryKey + "\" Name=\"Version\" Action=\"write\" Type=\"string\" Value=\"" + inSetupVersion.GetReadableString() + "\" />");
				}
			}


			if ((inSetup.InstallDirType & InstallDirType.TSVirtualLibraries) != 0)
			{
				// Each user have to store an INSTALLDIR of his own. We use classes root to avoid a admin/user problem.
				writer.WriteLine("<RegistryValue Root=\"HKCR\" Key=\"ZalsaNia.Virtual\\" + inSetupVersion.GetMajorMinorString() + "\\Settings\" Name=\"UserDirPath\" Action=\"write\" Type=\"string\" Value=\"[INSTALLDIR]\" />");
			}

			// Without shortcut paths, the uninstall entry for this product code gets DisplayIcon
			// from inExeName under INSTALLDIR, but only for the listed install types. With
			// shortcuts, the ARPPRODUCTICON property written later supplies the icon.
			if ((shortcutPaths == null) || (shortcutPaths.Count == 0))
			{
				if ((inSetup.InstallDirType & InstallDirType.ZalsaNia) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaAndConfigurable) != 0 ||
					(inSetup.InstallDirType & InstallDirType.ZalsaNiaV6) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) != 0 ||
					(inSetup.InstallDirType & InstallDirType.ZalsaNiaPPAndConfigurable) != 0)
					writer.WriteLine("<RegistryValue Root=\"HKLM\" Key=\"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + (inPlatform == Platform.x64 ? inSetup.ProductCodeX64 : inSetup.ProductCodeX86) + "}\" Name=\"DisplayIcon\" Action=\"write\" Type=\"string\" Value=\"[INSTALLDIR]" + inExeName + "\" />");
			}

			// Marks the first key that enumeration yields as high-DPI aware, through a value named
			// after its installed path under AppCompatFlags Layers.
			if ((inSetup.SetHighDPIAware) && (shortcutPaths != null))
			{
				// take first shortcutPath key value in shortcutPaths
				string firstShortcutPath = string.Empty;
				foreach (string shortcutPath in shortcutPaths.Keys)
				{
					firstShortcutPath = shortcutPath;
					break;
				}
				// shortcutPaths is never null here, so with an empty dictionary the key stays
				// empty and nothing is written.
				if (firstShortcutPath.Length > 0)
					writer.WriteLine("<RegistryValue Root=\"HKLM\" Key=\"SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers\" Name=\"[INSTALLDIR]" + firstShortcutPath +
						"\" Action=\"write\" Type=\"string\" Value=\"~ HIGHDPIAWARE\" />");
			}

			writer.WriteLine(@"</Component>");
			writer.WriteLine();

			if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaV6) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) != 0)
			{
				// Outside patches, one named setup gets three environment components. There is a
				// permanent HKLM machine copy, an HKCU user copy and a 32-bit HKLM copy
				// (Win64=no). Each holds the TOP* values found by the registry searches, with
				// TOPHOME set to INSTALLDIR and TOPTEMP set to TOPWORK.
				if (inSetup.SetupName == "ZalsaNia'Design" && inSetup.SetupType != SetupType.Patch)
				{
					registryKey = @"SOFTWARE\Aldaria Software\ZalsaNia by Aldaria Software\V" + string.Format(CultureInfo.InvariantCulture, "{0}{1}", inSetupVersion.Major, inSetupVersion.Minor);
					// Permanent="yes" keeps the machine values after the product is uninstalled.
					writer.WriteLine("<Component Id=\"CRegEnvironmentMachine\" Guid=\"" + productCode.Substring(0, productCode.Length - 2) + "01\" Permanent=\"yes\"" + typeOfPlatForm + ">");
					writer.WriteLine("<RegistryKey Root=\"HKLM\" Key=\"" + registryKey + "\">");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"X64\" Value=\"YES\" />");
					writer.WriteLine("</RegistryKey>");

					registryKey = registryKey + @"\Environment";
					writer.WriteLine("<RegistryKey Root=\"HKLM\" Key=\"" + registryKey + "\">");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPCONFIG\" Value=\"[TOPCONFIG]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPGROUP\" Value=\"[TOPGROUP]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPHOME\" Value=\"[INSTALLDIR]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPLANG\" Value=\"[TOPLANG]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPTEMP\" Value=\"[TOPWORK]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPWORK\" Value=\"[TOPWORK]\" />");
					writer.WriteLine("</RegistryKey>");
					writer.WriteLine(@"</Component>");
					writer.WriteLine("<Component Id=\"CRegEnvironmentUser\" Guid=\"" + productCode.Substring(0, productCode.Length - 2) + "02\"" + typeOfPlatForm + ">");
					writer.WriteLine("<RegistryKey Root=\"HKCU\" Key=\"" + registryKey + "\">");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPCONFIG\" Value=\"[TOPCONFIG]\" KeyPath=\"yes\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPGROUP\" Value=\"[TOPGROUP]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPHOME\" Value=\"[INSTALLDIR]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPLANG\" Value=\"[TOPLANG]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPTEMP\" Value=\"[TOPWORK]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPWORK\" Value=\"[TOPWORK]\" />");
					writer.WriteLine("</RegistryKey>");
					writer.WriteLine(@"</Component>");
					writer.WriteLine("<Component Id=\"CRegEnvironmentMachine32\" Guid=\"" + productCode.Substring(0, productCode.Length - 2) + "03\" Win64=\"no\">");
					writer.WriteLine("<RegistryKey Root=\"HKLM\" Key=\"" + registryKey + "\">");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPCONFIG\" Value=\"[TOPCONFIG]\" KeyPath=\"yes\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPGROUP\" Value=\"[TOPGROUP]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPHOME\" Value=\"[INSTALLDIR]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPLANG\" Value=\"[TOPLANG]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPTEMP\" Value=\"[TOPWORK]\" />");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPWORK\" Value=\"[TOPWORK]\" />");
					writer.WriteLine("</RegistryKey>");
					writer.WriteLine(@"</Component>");
					writer.WriteLine();
				}
			}

			if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaV6) != 0)
			{
				// Two named setups, outside patches, write their own Environment key under a
				// vendor key that includes the setup name. Their TOP* paths sit under INSTALLDIR
				// plus a viewer or finder subfolder; for example TOPCONFIG becomes
				// [INSTALLDIR]viewer\Config, and only TOPLANG comes from a search.
				if (inSetup.SetupName == "ZalsaNia'Viewer" || inSetup.SetupName == "ZalsaNia'Finder")
				{
					if (inSetup.SetupType != SetupType.Patch)
					{
						registryKey = @"SOFTWARE\Aldaria Software\" + inSetup.SetupName + @" by Aldaria Software\V" + string.Format(CultureInfo.InvariantCulture, "{0}{1}", inSetupVersion.Major, inSetupVersion.Minor + @"\Environment");
						writer.WriteLine("<Component Id=\"CRegEnvironmentMachine\" Guid=\"" + productCode.Substring(0, productCode.Length - 2) + "01\" Permanent=\"yes\"" + typeOfPlatForm + ">");
						string subFolder = "viewer";
						if (inSetup.SetupName == "ZalsaNia'Finder")
							subFolder = "finder";
						writer.WriteLine("<RegistryKey Root=\"HKLM\" Key=\"" + registryKey + "\">");
						writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPCONFIG\" Value=\"[INSTALLDIR]" + subFolder + "\\Config\"  KeyPath=\"yes\" />");
						writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPGROUP\" Value=\"[INSTALLDIR]" + subFolder + "\\Group\" />");
						writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPHOME\" Value=\"[INSTALLDIR]" + subFolder + "\" />");
						writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPLANG\" Value=\"[TOPLANG]\" />");
						writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPTARGET\" Value=\"[INSTALLDIR]" + subFolder + "\" />");
						writer.WriteLine("<RegistryValue Type=\"string\" Name=\"TOPWORK\" Value=\"[INSTALLDIR]" + subFolder + "\\WORK\" />");
						writer.WriteLine("</RegistryKey>");
						writer.WriteLine(@"</Component>");
						writer.WriteLine();
					}
				}
			}

			if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaPPAndConfigurable) != 0)
			{
				if (inSetup.SetupType != SetupType.Patch)
				{
					registryKey = rootRegistry + @"\PostProcessors\" + inSetupVersion.GetMajorMinorString();
					// This component has a fixed GUID that does not come from the product code,
					// and it is permanent, so the post-processor INSTALLDIR value stays after
					// uninstall.
					writer.WriteLine("<Component Id=\"CRegInstallDirPP\" Guid=\"" + "6479EB6D-5E75-48AA-8BD7-DF27B61524DD" + "\"" + " Permanent=\"yes\"" + typeOfPlatForm + ">");
					writer.WriteLine("<RegistryKey Root=\"HKLM\" Key=\"" + registryKey + "\">");
					writer.WriteLine("<RegistryValue Type=\"string\" Name=\"INSTALLDIR\" Value=\"[INSTALLDIR]\" />");
					writer.WriteLine("</RegistryKey>");
					writer.WriteLine(@"</Component>");
					writer.WriteLine();
				}
			}

			// Start the main setup directory.
			string prefix;
			// Opens the install tree, and the closing code after the file walk must write as many
			// </Directory> as are opened here. V6 layouts open two. Virtual libraries open three.
			// Program Files layouts open three, or four with TSCommonFiles; the WEBSITE directory
			// closes itself.
			if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaV6) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) != 0 ||
                (inSetup.InstallDirType & InstallDirType.V6ConfigFiles) != 0 || (inSetup.InstallDirType & InstallDirType.V6GroupFiles) != 0 ||
				(inSetup.InstallDirType & InstallDirType.V6WorkFiles) != 0)
			{
				writer.WriteLine("<Directory Id=\"ZalsaNiaFolder\" Name=\"ZALSANIA\">");
				// prefix names the folder under the top directory, for example V61, and is also
				// used to find patch reference files, so it must match the installed layout.
				prefix = "V" + string.Format(CultureInfo.InvariantCulture, "{0}{1}", inSetupVersion.Major, inSetupVersion.Minor);
				string v6DirFileSource = @"PFiles\ZALSANIA\" + productTitle ;
				if ((inSetup.InstallDirType & InstallDirType.V6ConfigFiles) != 0)
				{
					prefix = "Config";
					v6DirFileSource = "";
				}
				if ((inSetup.InstallDirType & InstallDirType.V6GroupFiles) != 0)
				{
					prefix = "Group";
					v6DirFileSource = "";
				}
				if ((inSetup.InstallDirType & InstallDirType.V6WorkFiles) != 0)
				{
					prefix = "Work";
					v6DirFileSource = "";
				}
				// Config, group and work packages write INSTALLDIR without a FileSource. If
				// several of those flags are set, the last one checked (work) names the folder.
				if (v6DirFileSource == "")
				{
					writer.WriteLine("<Directory Id=\"INSTALLDIR\" Name=\"" + prefix + "\">");
				}
				else
				{
					writer.WriteLine("<Directory Id=\"INSTALLDIR\" Name=\"" + prefix + "\" FileSource=\"" + v6DirFileSource + "\">");
				}

			}
			else if ((inSetup.InstallDirType & InstallDirType.TSVirtualLibraries) != 0)
			{
				if ((inSetup.InstallDirType & InstallDirType.Configurable) != 0)
				{
					prefix = productTitle;
				}
				else
				{
					prefix = "ZalsaNia'Virtual Libraries " + inDisplayedVersion;
				}

				// Apostrophes become spaces in this folder name; the plain Program Files branch
				// does the same unless the ZalsaNia flag replaces the name.
				prefix = prefix.Replace('\'', ' ');

				writer.WriteLine("<Directory Id=\"USER_FOLDER\">");
				writer.WriteLine("<Directory Id=\"INSTALLDIR\" Name=\"Documents\">");

				writer.WriteLine("<Directory Id=\"RealInstallDir\" Name=\"" + prefix + "\">");
			}
			else
			{
				if (isX64)
				{
					writer.WriteLine("<Directory Id=\"ProgramFiles64Folder\" Name=\"PFiles\">");
				}
				else
				{
					writer.WriteLine("<Directory Id=\"ProgramFilesFolder\" Name=\"PFiles\">");
				}

				prefix = productTitle;
				if ((inSetup.InstallDirType & InstallDirType.TSCommonFiles) != 0)
				{
					prefix = "ZalsaNia " + inDisplayedVersion;
					writer.WriteLine("<Directory Id=\"CF\" Name=\"Common Files\">");
					writer.WriteLine("<Directory Id=\"INSTALLDIR\" Name=\"ZALSANIA\">");
					writer.WriteLine("<Directory Id=\"ZalsaNiaAndVersion\" Name=\"" + prefix + "\">");
				}
				else
				{
					if ((inSetup.InstallDirType & InstallDirType.ZalsaNia) != 0)
					{
						prefix = "ZalsaNia " + inDisplayedVersion;
					}
					else
					{
						prefix = prefix.Replace('\'', ' ');
					}
					writer.WriteLine("<Directory Id=\"MS\" Name=\"ZALSANIA\">");
					writer.WriteLine("<Directory Id=\"INSTALLDIR\" Name=\"" + prefix + "\">");
					if (inSetup.HasIISService)
					{
						writer.WriteLine(@"<Directory Id=""WEBSITE"" Name=""Site"" />");
					}
				}
			}

			// Collects the components of all features. Files outside this set get no ids and are
			// not written, and for patches each component is checked for removed files.
			ZalsaNia.Kernel.SX.Collections.Generic.Set<int> activeComponents = new ZalsaNia.Kernel.SX.Collections.Generic.Set<int>();
			foreach (SetupFeature feature in inSetup.Features)
			{
				foreach (int component in feature.GetComponents())
				{
					activeComponents.Add(component);

					// For patches, each known file of this component that is older than
					// inSetupVersion and missing from the new file list is added back with
					// RemovedFile set. Its source path points into PatchReference, and a font
					// among them aborts the build. Such entries are written later only when their
					// recorded version equals inSrcSetupVersion.
					if (inSetup.SetupType == SetupType.Patch)
					{
						foreach (KeyValuePair<string, SetupFileInfo> pair in ioSetupFileInfos)
						{
							SetupFileInfo setupFileInfo = pair.Value;
							if (setupFileInfo.Component == component && setupFileInfo.Version < inSetupVersion)
							{
								bool fileIsOverWrittenByNewSetup = false;
								foreach (SetupFile file in inSetupFiles)
								{
									if (file.RelativePath.Equals(pair.Key, StringComparison.InvariantCultureIgnoreCase))
									{
										fileIsOverWrittenByNewSetup = true;
										break;
									}
								}

								if (!fileIsOverWrittenByNewSetup)
								{
									if (pair.Key.EndsWith(".ttf", StringComparison.InvariantCultureIgnoreCase) || pair.Key.EndsWith(".otf", StringComparison.InvariantCultureIgnoreCase) ||
										pair.Key.EndsWith(".ttc", StringComparison.InvariantCultureIgnoreCase) || pair.Key.EndsWith(".fon", StringComparison.InvariantCultureIgnoreCase))
									{
										throw new Exception("A patch cannot remove a Font file: " + pair.Key);
									}

									string relativePath = pair.Key;
									// PatchReference sits beside the setup-type folders, at
									// <working>\<major.minor>\<name>
									// <platform>\Setup\PatchReference, and below it follows the
									// installed layout, so prefix must already be set.
									string existingFilePath = System.IO.Path.Combine(inWorkingFolder, inSetupVersion.GetMajorMinorString(), inSetup.SetupName + " " + inPlatform.ToString(), "Setup", "PatchReference");
									if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaV6) != 0  || (inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) != 0 ||
										(inSetup.InstallDirType & InstallDirType.V6ConfigFiles) != 0 || (inSetup.InstallDirType & InstallDirType.V6GroupFiles) != 0 ||
										(inSetup.InstallDirType & InstallDirType.V6WorkFiles) != 0)
									{
										existingFilePath = System.IO.Path.Combine(existingFilePath, "ZALSANIA", prefix, relativePath);
									}
									else
									{
										existingFilePath = System.IO.Path.Combine(existingFilePath, @"PFiles", ((inSetup.InstallDirType & InstallDirType.TSCommonFiles) != 0 ? "Common Files" : string.Empty), "ZALSANIA", prefix, relativePath);
									}

									// Clones the first file only to get a SetupFile instance, then
									// overwrites its path, relative path, component, signing and
									// flags; a patch that removes files therefore needs at least
									// one file in inSetupFiles.
									SetupFile newSetupFile = (SetupFile)inSetupFiles[0].Clone();
									newSetupFile.FilePath = existingFilePath;
									newSetupFile.RelativePath = relativePath;
									newSetupFile.Component = component;
									newSetupFile.Signing = Sign.None;
									newSetupFile.ObfuscationGroup = ZalsaNia.Kernel.SX.Reflection.ObfuscationGroup.None;
									newSetupFile.RemovedFile = true;
									inSetupFiles.Add(newSetupFile);
								}
							}
						}
					}
				}
			}

			// Sorting by path keeps the files of one folder next to each other. The directory walk
			// relies on this to open each folder once per run and to put a run of files into one
			// component.
			inSetupFiles.SortByPath();

			// CDAT is a fixed component holding the Sources\dat file and is referenced by every
			// feature. If the file is missing it is created empty below, and any error while
			// creating it or its folder is ignored.
			writer.WriteLine("<Component Id=\"CDAT\" Guid=\"91F7CFBE-739F-4922-A64A-AF0F9C63A796\"" + typeOfPlatForm + ">");
			writer.WriteLine(@"<File Id=""CDAT"" Source=""Sources\dat"" />");
			writer.WriteLine(@"</Component>");

			string datFullPath = System.IO.Path.Combine(inWorkingFolder, inSetupVersion.GetMajorMinorString(), "Sources", "dat");
			if (!System.IO.File.Exists(datFullPath))
			{
				string datFullPath0 = System.IO.Path.GetDirectoryName(datFullPath);
				if (!System.IO.Directory.Exists(datFullPath0))
				{
					try
					{
						System.IO.Directory.CreateDirectory(datFullPath0);
					}
					catch { }
				}

				try
				{
					System.IO.File.CreateText(datFullPath).Close();
				}
				catch { }
			}




			// Walk state: currentPath is the relative folder currently open in the XML,
			// currentDirId is its directory id, and componentOpened tells whether a Component
			// element is still open in it.
			string currentPath = string.Empty;
			int currentDirId = 0;
			string currentComponentId = string.Empty;
			bool componentOpened = false;



			// Loop on each feature.
			SetupFileList fontFiles = new SetupFileList();
			// Index-aligned lists: msiComponents[i] is a quoted component id, and
			// msiComponentsRefWrited[i] tells whether a feature has referenced it.
			// SetupFile.MsiComponentId holds the index i.
			List<string> msiComponents = new List<string>();
			List<bool> msiComponentsRefWrited = new List<bool>();
			// Service executables are held back until the walk leaves their folder, or the walk
			// ends, and each is then written as its own component by WriteService.
			SetupFileList serviceFiles = new SetupFileList();

			// One file list per feature, in feature order, after slicing; partitionExecModules
			// collects the paths that Slice reports, which are later run as install actions.
			List<SetupFileList> slicedFiles = new List<SetupFileList>();
			List<string> partitionExecModules = new List<string>();

			foreach (SetupFeature feature in inSetup.Features)
			{
				var featureComponents = new List<int>();
				foreach (int component in feature.GetComponents())
					featureComponents.Add(component);
				
				SetupFileList filesToBeSliced = new SetupFileList();
				// A file whose component is listed by several features goes into each of those
				// features' lists and is written once per feature.
				foreach (SetupFile file in inSetupFiles)
				{
					if (featureComponents.Contains(file.Component))
						filesToBeSliced.Add(file);
				}

				//Cabinets cannot exceed 2GB limit, slicing files to many cabinets.
				if (!Slice.SliceFiles(ref filesToBeSliced, ref partitionExecModules))
					return false;

				// A false result from Slice returns before anything is compiled; otherwise the
				// list it may have rewritten is the one that gets written.
				slicedFiles.Add(filesToBeSliced);
			}

			int featureId = -1;
			// Each feature's files are written as a separate walk. The previous feature's open
			// component and folders are closed first, and the feature index goes into every
			// directory and component id, so the same folder in two features gets distinct ids.
			foreach (SetupFileList featureSetupFiles in slicedFiles)
			{
				if (componentOpened)
				{
					writer.WriteLine(@"</Component>");
					componentOpened = false;
				}

				while (currentPath != string.Empty)
				{
					writer.WriteLine(@"</Directory>");
					int index = currentPath.LastIndexOf("\\");

					if (index == -1)
						currentPath = string.Empty;
					else
						currentPath = currentPath.Substring(0, index);
				}

				featureId++;

				// First pass, assigning ids. A path known from an earlier build keeps its id and
				// GUID, and its component is updated. A new path takes the next ioLastFileId and a
				// fresh GUID, stored with inSetupVersion. Setup ids are C plus the number, for
				// example 7 gives C7, and a file that already has a GUID keeps it.
				foreach (SetupFile currentSetupFile in featureSetupFiles)
				{
					if (activeComponents.Contains(currentSetupFile.Component))
					{
						if (currentSetupFile.SetupGuid == null)
						{
							int id;
							Guid setupGuid;
							if (ioSetupFileInfos.TryGetValue(currentSetupFile.RelativePath, out SetupFileInfo setupFileInfo))
							{
								// Already exist
								id = setupFileInfo.Id;
								setupGuid = setupFileInfo.Guid;
								setupFileInfo.Component = currentSetupFile.Component;
							}
							else
							{
								// New file
								id = ioLastFileId++;
								setupGuid = Guid.NewGuid();
								Kernel.SX.Version vers = inSetupVersion;
								setupFileInfo = new SetupFileInfo(id, setupGuid, currentSetupFile.Component, vers);
								ioSetupFileInfos.Add(currentSetupFile.RelativePath, setupFileInfo);
							}

							currentSetupFile.SetupId = "C" + id.ToString();
							currentSetupFile.SetupGuid = setupGuid.ToString();
						}
					}
				}

				// Second pass, writing entries in sorted order. It opens and closes folders as
				// needed and adds each file to the component of its folder run.
				for (int fileIndex = 0; fileIndex < featureSetupFiles.Count; fileIndex++)
				{
					SetupFile currentSetupFile = featureSetupFiles[fileIndex];
					if (activeComponents.Contains(currentSetupFile.Component))
					{
						string sourcesRelativePath = currentSetupFile.GetSourcesRelativePath(inPlatform);
						string fullPath = System.IO.Path.Combine(inWorkingFolder, inSetupVersion.GetMajorMinorString(), sourcesRelativePath);

						// Fonts are not placed in the install tree; each is written later as a
						// permanent component in FontsFolder.
						if (currentSetupFile.RelativePath.EndsWith(".ttf", StringComparison.InvariantCultureIgnoreCase) || currentSetupFile.RelativePath.EndsWith(".otf", StringComparison.InvariantCultureIgnoreCase) ||
							currentSetupFile.RelativePath.EndsWith(".ttc", StringComparison.InvariantCultureIgnoreCase) || currentSetupFile.RelativePath.EndsWith(".fon", StringComparison.InvariantCultureIgnoreCase))
						{
							fontFiles.Add(currentSetupFile);
						}
						else
						{
							string path = System.IO.Path.GetDirectoryName(currentSetupFile.RelativePath);
							// Moves from currentPath to the file's folder one level at a time. It
							// goes down one segment when currentPath is empty or is a prefix of
							// path, and otherwise closes the current folder and goes up. Example:
							// from bin\x to bin\y, it closes x, which leaves bin, then opens y.
							// Comparisons ignore case.
							for (; string.Compare(currentPath, path, true) != 0; )
							{
								string name = string.Empty;
								// "currentPath" is the beginning of "path", and we want to remove this portion.
								bool pathContainsExistingFolders = path.IndexOf(currentPath + "\\", 0, StringComparison.InvariantCultureIgnoreCase) == 0;
								if (currentPath == string.Empty | pathContainsExistingFolders)
								{
									if (currentPath == string.Empty)
									{
										name = path;
									}
									else if (pathContainsExistingFolders) // On fait une recherche de ce qui reste en enlevant "currentPath" (en acceptant les correspondances dans la casse différente).
									{
										name = path.Remove(0, currentPath.Length + 1);
									}

									int index = name.IndexOf(@"\");
									if (index != -1)
									{
										name = name.Substring(0, index);
									}

									string pathWithBackslashIfNecessary = currentPath;
									if (currentPath != string.Empty)
										pathWithBackslashIfNecessary += @"\";

									string pathWithName = pathWithBackslashIfNecessary + name;
									// Directory ids are stable per relative folder across builds
									// that share the dictionary; a new folder takes the current
									// count as its id, so ids run 0, 1, 2 and so on.
									if (!ioSetupDirInfos.TryGetValue(pathWithName, out SetupDirInfo setupDirInfo))
									{
										setupDirInfo = new SetupDirInfo(ioSetupDirInfos.Count, Guid.NewGuid());
										ioSetupDirInfos.Add(pathWithName, setupDirInfo);
									}

									int dirID = setupDirInfo.Id;
									Guid guid = setupDirInfo.Guid;

									// Any open component belongs to the folder being left or
									// entered, so it is closed before a Directory element opens or
									// closes.
									if (componentOpened)
									{
										writer.WriteLine(@"</Component>");
										componentOpened = false;
									}


									// Pending services are written while their own folder is still
									// current, so each ends up beside the files of the folder that
									// queued it.
									foreach (SetupFile file in serviceFiles)
										WriteService(writer, file, featureId, inPlatform, ref msiComponents, ref msiComponentsRefWrited);
									serviceFiles.Clear();

									// The directory id is F, the feature index, D and the folder
									// id; for example, feature 1 with folder 4 gives F1D4.
									string setupDir = "\"F" + featureId.ToString() + "D" + dirID.ToString() + "\"";
									// & is not supported in directory path.
									string directoryName = name.Replace(@"&", @"&amp;");
									writer.WriteLine("<Directory Id=" + setupDir + " Name=\"" + directoryName + "\">");
									currentPath = pathWithName;
									currentDirId = dirID;
								}
								else
								{
									if (componentOpened)
									{
										writer.WriteLine(@"</Component>");
										componentOpened = false;
									}

									foreach (SetupFile file in serviceFiles)
										WriteService(writer, file, featureId, inPlatform, ref msiComponents, ref msiComponentsRefWrited);
									serviceFiles.Clear();

									writer.WriteLine(@"</Directory>");
									int index = currentPath.LastIndexOf('\\');
									if (index == -1)
										currentPath = string.Empty;
									else
										currentPath = currentPath.Substring(0, index);
								}
							}

							string setupFile = "\"" + currentSetupFile.SetupId + "\"";

							// A full path longer than 240 characters only shows a message box, and
							// the build goes on.
							if (fullPath.Length > 240)
							{
								MessageBox.Show("Path is longer than 240 chars: " + fullPath);
							}
							if (inCopyFilesToWorkingFolder)
							{
								// On success CopyFile repoints the file's FilePath at the copy in
								// the working folder; a failed copy is reported through progress
								// and does not stop the build.
								CopyFile(currentSetupFile, fullPath);
							}

							// A new component takes the GUID of its first file. If that file's
							// recorded version differs from inSrcSetupVersion, the next files of
							// the same folder are scanned, and the first one recorded with
							// inSrcSetupVersion lends its GUID. The folder's component therefore
							// keeps the GUID it had in the source version.
							string guidString = currentSetupFile.SetupGuid;
							if (!componentOpened)
							{
								if (ioSetupFileInfos.TryGetValue(currentSetupFile.RelativePath, out SetupFileInfo setupFileInfo))
								{
									if (setupFileInfo.Version != inSrcSetupVersion)
									{
										path = System.IO.Path.GetDirectoryName(currentSetupFile.RelativePath);
										for (int i = fileIndex + 1; i < featureSetupFiles.Count; i++)
										{
											if (System.IO.Path.GetDirectoryName(featureSetupFiles[i].RelativePath) != path)
											{
												break;
											}
											if (ioSetupFileInfos.TryGetValue(featureSetupFiles[i].RelativePath, out SetupFileInfo setupFileInfo2) &&
												setupFileInfo2.Version == inSrcSetupVersion)
											{
												guidString = featureSetupFiles[i].SetupGuid;
												break;
											}
										}
									}
								}
							}

							// A removed file is written only if its recorded version equals
							// inSrcSetupVersion and its reference copy exists. It is then copied
							// into Sources without overwriting; a missing copy only shows a
							// message.
							if (currentSetupFile.RemovedFile)
							{
								if (ioSetupFileInfos[currentSetupFile.RelativePath].Version == inSrcSetupVersion)
								{
									if (System.IO.File.Exists(currentSetupFile.FilePath))
									{
										if (!componentOpened)
										{
											currentComponentId = "\"F" + featureId.ToString() + "D" + currentDirId.ToString() + "\"";
											writer.WriteLine("<Component Id=" + currentComponentId + " Guid=\"" + guidString + "\" DiskId=\"1\"" + typeOfPlatForm + ">");
											msiComponents.Add(currentComponentId);
											msiComponentsRefWrited.Add(false);
											componentOpened = true;
										}

										// & is not supported in path
										string outputSourcesRelativePath = sourcesRelativePath.Replace(@"&", @"&amp;");
										writer.WriteLine("<File Id=" + setupFile + " Source=\"" + outputSourcesRelativePath + "\" />");
										currentSetupFile.MsiComponentId = msiComponents.Count - 1;
										CopyRemovedFile(currentSetupFile, fullPath);
									}
									else
									{
										MessageBox.Show(@"Original file doesn't exist in patch reference:" + Environment.NewLine + Environment.NewLine + currentSetupFile.FilePath, @"Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
									}
								}
							}
							else
							{
								// Service executables skip the normal File entry; continue also
								// skips the install-action handling below, so a service file is
								// never started on install.
								if (currentSetupFile.Attribute is AddServiceAssemblyToSetupAttribute)
								{
									serviceFiles.Add(currentSetupFile);
									continue;
								}

								// The component id uses the folder, F<feature>D<dir>. A folder run
								// therefore forms one component, and every file in it stores the
								// same component index.
								if (!componentOpened)
								{
									currentComponentId = "\"F" + featureId.ToString() + "D" + currentDirId.ToString() + "\"";
									writer.WriteLine("<Component Id=" + currentComponentId + " Guid=\"" + guidString + "\" DiskId=\"1\"" + typeOfPlatForm + ">");
									msiComponents.Add(currentComponentId);
									msiComponentsRefWrited.Add(false);
									componentOpened = true;
								}

								string outputRelativePath = sourcesRelativePath.Replace(@"&", @"&amp;");
								string fileShortcut;
								// Files listed in shortcutPaths are remembered; later they get
								// Start menu and desktop shortcuts, an icon, and a
								// working-directory property.
								if (shortcutPaths != null && shortcutPaths.TryGetValue(currentSetupFile.RelativePath, out fileShortcut))
								{
									// This file will be a shortcut
									fileShortcuts.Add(currentSetupFile);
									writer.WriteLine("<File Id=" + setupFile + " Source=\"" + outputRelativePath + "\" />");
									currentSetupFile.MsiComponentId = msiComponents.Count - 1;
								}
								else
								{
									AddComDllToSetupAttribute addComDllToSetupAttribute = currentSetupFile.Attribute as AddComDllToSetupAttribute;
									writer.WriteLine("<File Id=" + setupFile + " Source=\"" + outputRelativePath + "\"" + (addComDllToSetupAttribute != null ? " SelfRegCost=\"1\"" : string.Empty) + " />");
									currentSetupFile.MsiComponentId = msiComponents.Count - 1;
								}

								// A file matching a file association's defaultIcon gets, inside
								// the current component, a ProgId with its extension and open
								// verb, plus a ddeexec registry value for that association.
								foreach (Setup.FileAssociation fileAssociation in inSetup.fileAssociations)
								{
									if (currentSetupFile.RelativePath.Equals(fileAssociation.defaultIcon, StringComparison.InvariantCultureIgnoreCase))
									{
										writer.WriteLine("<ProgId Id=\"" + fileAssociation.associationName + "\" Description=\"" + fileAssociation.associationDescription + "\" Icon=" + setupFile + " IconIndex=\"" + fileAssociation.iconIndex.ToString() + "\">");
										writer.WriteLine("<Extension Id=\"" + fileAssociation.extension + "\">");
										writer.WriteLine("<Verb Id=\"open\" Command=\"Open\" Target=\"[INSTALLDIR]" + fileAssociation.fileToExecute + "\" Argument='\"%1\"' />");
										writer.WriteLine("</Extension>");
										writer.WriteLine("</ProgId>");
										writer.WriteLine("<RegistryValue Root=\"HKLM\" Key=\"SOFTWARE\\Classes\\" + fileAssociation.associationName + "\\shell\\open\\ddeexec\" Type=\"string\" Value='[\\[]open(\"%1\")[\\]]' />");
									}
								}
							}

							// Files with the assembly attribute that are marked StartsOnInstall
							// must end in .exe, or the build throws; they run after StartServices
							// on a first install. One fixed viewer path is also started, with
							// /register, before InstallFinalize.
							AddAssemblyToSetupAttribute addAssemblyToSetupAttribute = currentSetupFile.Attribute as AddAssemblyToSetupAttribute;
							if (addAssemblyToSetupAttribute != null)
							{
								// The following files will be executed during installation.
								if (addAssemblyToSetupAttribute.StartsOnInstall)
								{
									if (!currentSetupFile.RelativePath.EndsWith(".exe", StringComparison.InvariantCultureIgnoreCase))
									{
										throw new Exception("The following assembly is not an executable that can be started on install: " + currentSetupFile.RelativePath);
									}
									startOnInstall.Add(currentSetupFile.SetupId, sourcesRelativePath);
								}
								if (currentSetupFile.RelativePath == @"bin\ZalsaNia.Cad.Interop.AutoCad.Viewer.exe")
								{
									viewerId = currentSetupFile.SetupId;
									startOnInstall.Add(currentSetupFile.SetupId, currentSetupFile.RelativePath);

								}
							}
							else
							{
								// Files without that attribute are matched against fixed relative
								// paths and the setup's ExecOnInstall and ExecOnUninstall paths.
								// The environment executable's id is kept so that it later gets
								// the INSTALLDIR argument and runs before InstallFinalize.
								if (currentSetupFile.RelativePath == @"bin\SetTSCommonFilesEnv.exe")
								{
									envFileBat = currentSetupFile.SetupId;
									startOnInstall.Add(currentSetupFile.SetupId, currentSetupFile.RelativePath);

								}
								else if (currentSetupFile.RelativePath == @"bin\toptool\update-x64dvd-to220\zalsaniacamx64update220.bat")
								{
									// this file is the patch update script that will be started during the update from TS220 to TS220.0
									startOnInstall.Add(currentSetupFile.SetupId, currentSetupFile.RelativePath);
								}
								else if (currentSetupFile.RelativePath == inSetup.ExecOnInstall)
								{
									// Recording an ExecOnInstall match here means the standalone
									// action below, which runs the path from INSTALLDIR, is not
									// written, because execsOnInstall then contains that path.
									execsOnInstall.Add(currentSetupFile.SetupId, currentSetupFile.RelativePath);
									execOnUpdate.Add(currentSetupFile.SetupId, inSetup.ExecOnUpdate);
									execsOnInstallScriptArgs.Add(currentSetupFile.SetupId, inSetup.ExecArgsOnInstall);
								}
								else if (currentSetupFile.RelativePath == inSetup.ExecOnUninstall)
								{
									execsOnUninstall.Add(currentSetupFile.SetupId, currentSetupFile.RelativePath);
									execsOnUninstallArgs.Add(currentSetupFile.SetupId, inSetup.ExecArgsOnUninstall);
								}

								// Modules reported by Slice run after InstallFiles on a first
								// install only, with /DIR set to INSTALLDIR as their sole
								// argument.
								foreach (string ex in partitionExecModules)
								{
									if (currentSetupFile.RelativePath == ex)
									{
										execsOnInstall.Add(currentSetupFile.SetupId, currentSetupFile.RelativePath);
										execOnUpdate.Add(currentSetupFile.SetupId, false);
										execsOnInstallScriptArgs.Add(currentSetupFile.SetupId, string.Empty);
									}
								}
							}
						}
					}
				}



			}

			// Close the write component.
			if (componentOpened == true)
			{
				writer.WriteLine(@"</Component>");
				componentOpened = false;
			}

			// Treat the last services in the feature
			foreach (SetupFile file in serviceFiles)
				WriteService(writer, file, featureId, inPlatform, ref msiComponents, ref msiComponentsRefWrited);
			serviceFiles.Clear();


			// Unwinds the last feature's folders back to the install directory, closing one level
			// per pass.
			while (currentPath != string.Empty)
			{
				writer.WriteLine(@"</Directory>");
				int index = currentPath.LastIndexOf(@"\");

				if (index == -1)
					currentPath = string.Empty;
				else
					currentPath = currentPath.Substring(0, index);
			}

			writer.WriteLine();

			// Closes the directories opened above INSTALLDIR's contents, in the same counts as the
			// opening branch: two, three, or three or four.
			if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaV6) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) != 0 ||
                (inSetup.InstallDirType & InstallDirType.V6ConfigFiles) != 0 || (inSetup.InstallDirType & InstallDirType.V6GroupFiles) != 0  || 
				(inSetup.InstallDirType & InstallDirType.V6WorkFiles) != 0)
			{
				writer.WriteLine("</Directory>");
				writer.WriteLine("</Directory>");
			}
			else if ((inSetup.InstallDirType & InstallDirType.TSVirtualLibraries) != 0)
			{
				writer.WriteLine("</Directory>");
				writer.WriteLine("</Directory>");
				writer.WriteLine("</Directory>");
			}
			else
			{
				writer.WriteLine("</Directory>");
				writer.WriteLine("</Directory>");

				if ((inSetup.InstallDirType & InstallDirType.TSCommonFiles) != 0)
				{
					writer.WriteLine("</Directory>");
				}

				writer.WriteLine("</Directory>");
			}


			writer.WriteLine();

			// A Start menu folder is declared when file shortcuts exist, or when an IIS setup has
			// shortcut paths. Its name is the product description if set, otherwise the title, and
			// for the ZalsaNia flag a fixed name with the displayed version.
			if (fileShortcuts.Count > 0 || (inSetup.HasIISService && (shortcutPaths != null) && (shortcutPaths.Count != 0)))
			{
				string shortCutTitle = productTitle;
				if (productDescription.Length != 0)
				{
					shortCutTitle = productDescription;
				}

				if ((inSetup.InstallDirType & InstallDirType.ZalsaNia) != 0)
				{
					shortCutTitle = "ZalsaNia " + inDisplayedVersion;
				}

				writer.WriteLine("<Directory Id=\"ProgramMenuFolder\">");
				writer.WriteLine("<Directory Id=\"MSDIR\" Name=\"ZALSANIA\">");
				writer.WriteLine("<Directory Id=\"ProgramMenuDir\" Name=\"" + shortCutTitle + "\" />");
				writer.WriteLine("</Directory>");
				writer.WriteLine("</Directory>");

				writer.WriteLine();

				if (inSetup.HasDesktopShortcut)
				{
					writer.WriteLine("<Directory Id=\"DesktopFolder\" Name=\"Desktop\" />");

					writer.WriteLine();
				}
			}

			if (fontFiles.Count > 0)
			{
				writer.WriteLine("<Directory Id=\"FontsFolder\" />");
				writer.WriteLine();
			}

			// Closes TARGETDIR, which was opened before the merge modules, so the merge entries,
			// the install tree, the menu folders and FontsFolder all sit inside it.
			writer.WriteLine("</Directory>");
			writer.WriteLine();

			// Declare Font files.
			if (fontFiles.Count > 0)
			{
				// Font files.
				writer.WriteLine("<DirectoryRef Id=\"FontsFolder\">");
				foreach (SetupFile file in fontFiles)
				{
					// Each font is its own permanent component with TrueType="yes", and its setup
					// id serves as both the component id and the file id.
					writer.WriteLine("<Component Id=\"" + file.SetupId + "\" Guid=\"" + file.SetupGuid + "\" DiskId=\"1\"" + typeOfPlatForm + " Permanent=\"yes\">");
					writer.WriteLine("<File Id=\"" + file.SetupId + "\" Source=\"" + file.GetSourcesRelativePath(inPlatform) + "\" TrueType=\"yes\" />");
					writer.WriteLine("</Component>");
					msiComponents.Add("\"" + file.SetupId + "\"");
					msiComponentsRefWrited.Add(false);
					file.MsiComponentId = msiComponents.Count - 1;
				}
				writer.WriteLine("</DirectoryRef>");
				writer.WriteLine();
			}




			/***************************************
			 *          set names and paths of shortcuts 
			*/

			bool desktopShortCutToCreate = false;
			if (fileShortcuts.Count > 0)
			{
				foreach (SetupFile file in fileShortcuts)
				{
					// Each shortcut's working directory is a property that a Set custom action
					// fills after InstallInitialize. For example, bin\app.exe with id C7 gives
					// property WDC7 with the value [INSTALLDIR]bin.
					string workingDir = Path.GetDirectoryName(file.RelativePath);
					string setupProperty = "[INSTALLDIR]";
					if (workingDir.Length != 0)
					{
						setupProperty += workingDir;
					}
					writer.WriteLine("<Property Id=\"WD" + file.SetupId + "\" Value=\"Default Working Dir\" />");
					shortCutComponentDirs.Add("WD" + file.SetupId, setupProperty);
				}

				writer.WriteLine("<DirectoryRef Id=\"ProgramMenuDir\">");
				// The shortcut component's GUID is the first shortcut file's GUID with its last
				// two characters replaced by 01; the desktop component uses 02.
				writer.WriteLine("<Component Id=\"ApplicationShortcut\" Guid=\"" + fileShortcuts[0].SetupGuid.Substring(0, fileShortcuts[0].SetupGuid.Length - 2) + "01\">");
				foreach (SetupFile file in fileShortcuts)
				{
					string targetPath;
					shortcutPaths.TryGetValue(file.RelativePath, out targetPath);
					// Prepare shortcut Name
					string shortCutName = targetPath + (inSetup.CanInstallSeveralMinors ? " " + inDisplayedVersion : string.Empty) + (isX64 ? string.Empty : " x86");

					// The shortcut name is the shortcutPaths value, plus the displayed version for
					// coexisting minors and x86 on that platform; each shortcut uses the SCIcon
					// icon declared after the features.
					writer.WriteLine("<Shortcut Id=\"S" + file.SetupId + "\" Name=\"" + shortCutName + "\" Target=\"[!" + file.SetupId + "]\" WorkingDirectory=\"WD" + file.SetupId + "\" Icon=\"SCIcon" + file.SetupId + "\" IconIndex=\"0\" />");
				}
				writer.WriteLine("<RemoveFolder Id=\"CleanUpProgramMenuDir\" Directory=\"ProgramMenuDir\" On=\"uninstall\" />");
				writer.WriteLine("<RemoveFolder Id=\"CleanUpMSDIR\" Directory=\"MSDIR\" On=\"uninstall\" />");
				// The HKCU value under the product title serves as the shortcut component's key
				// path.
				writer.WriteLine("<RegistryValue Root=\"HKCU\" Key=\"SOFTWARE\\Microsoft\\" + productTitle + "\" Name=\"installed\" Type=\"integer\" Value=\"1\" KeyPath=\"yes\" />");
				writer.WriteLine("</Component>");
				writer.WriteLine("</DirectoryRef>");
				writer.WriteLine();

				if (inSetup.HasDesktopShortcut)
				{
					writer.WriteLine("<DirectoryRef Id=\"DesktopFolder\">");
					writer.WriteLine("<Component Id=\"ApplicationShortcutDesktop\" Guid=\"" + fileShortcuts[0].SetupGuid.Substring(0, fileShortcuts[0].SetupGuid.Length - 2) + "02\">");
					desktopShortCutToCreate = true;
					foreach (SetupFile file in fileShortcuts)
					{
						string targetPath;
						shortcutPaths.TryGetValue(file.RelativePath, out targetPath);
						// Prepare shortcut Name
						string shortCutName = targetPath + (inSetup.CanInstallSeveralMinors ? " " + inDisplayedVersion  : string.Empty) + (isX64 ? string.Empty : " x86");

						writer.WriteLine("<Shortcut Id=\"DS" + file.SetupId + "\" Name=\"" + shortCutName + "\" Target=\"[#" + file.SetupId + "]\" WorkingDirectory=\"WD" + file.SetupId + "\" Icon=\"SCIcon" + file.SetupId + "\" IconIndex=\"0\" />");
					}
					writer.WriteLine("<RegistryValue Root=\"HKCU\" Key=\"SOFTWARE\\Microsoft\\" + productTitle + "\" Name=\"installed\" Type=\"integer\" Value=\"1\" KeyPath=\"yes\" />");
					writer.WriteLine("</Component>");
					writer.WriteLine("</DirectoryRef>");
					writer.WriteLine();
				}
			}

			if (inSetup.HasIISService && shortcutPaths != null && shortcutPaths.Count != 0)
			{
				foreach (KeyValuePair<string, string> shortcutPath in shortcutPaths)
				{
					string workingDir = Path.GetDirectoryName(shortcutPath.Key);
					string targetFile = Path.GetFileName(shortcutPath.Key);
					string setupProperty = "[INSTALLDIR]";
					if (workingDir.Length != 0)
					{
						setupProperty += workingDir;
					}
					writer.WriteLine("<Property Id=\"WD" + targetFile + "\" Value=\"Default Working Dir\" />");
					shortCutComponentDirs.Add("WD" + targetFile, setupProperty);
				}
				writer.WriteLine();

				writer.WriteLine("<DirectoryRef Id=\"INSTALLDIR\">");
				foreach (KeyValuePair<string, string> shortcutPath in shortcutPaths)
				{
					string workingDir = Path.GetDirectoryName(shortcutPath.Key);
					string targetFile = Path.GetFileName(shortcutPath.Key);
					writer.WriteLine("<Directory Id=\"FD" + targetFile + "\" Name=\"" + workingDir + "\"/>");
				}
				writer.WriteLine("</DirectoryRef>");
				writer.WriteLine();

				writer.WriteLine("<DirectoryRef Id=\"ProgramMenuDir\">");
				writer.WriteLine("<Component Id=\"ApplicationShortcut\" Guid=\"" + productCode.Substring(0, productCode.Length - 2) + "10\" >");
				foreach (KeyValuePair<string, string> shortcutPath in shortcutPaths)
				{
					string targetFile = Path.GetFileName(shortcutPath.Key);
					string shortCutName = shortcutPath.Value + (inSetup.CanInstallSeveralMinors ? " " + inDisplayedVersion : string.Empty) + (isX64 ? string.Empty : " x86");
					writer.WriteLine(@"<Shortcut Id=""S" + targetFile + @""" Target=""[FD" + targetFile + @"]" + targetFile + @""" Name=""" + shortCutName + @""" WorkingDirectory=""WD" + targetFile + @""" />");

				}
				writer.WriteLine("<RemoveFolder Id=\"CleanUpProgramMenuDir\" Directory=\"ProgramMenuDir\" On=\"uninstall\" />");
				writer.WriteLine("<RemoveFolder Id=\"CleanUpMSDIR\" Directory=\"MSDIR\" On=\"uninstall\" />");
				writer.WriteLine("<RegistryValue Root=\"HKCU\" Key=\"SOFTWARE\\Microsoft\\" + productTitle + "\" Name=\"installed\" Type=\"integer\" Value=\"1\" KeyPath=\"yes\" />");
				writer.WriteLine("</Component>");
				writer.WriteLine("</DirectoryRef>");
				writer.WriteLine();

				if (inSetup.HasDesktopShortcut)
				{
					writer.WriteLine("<DirectoryRef Id=\"DesktopFolder\">");
					writer.WriteLine("<Component Id=\"ApplicationShortcutDesktop\" Guid =\"" + productCode.Substring(0, productCode.Length - 2) + "11\" >");
					desktopShortCutToCreate = true;
					foreach (KeyValuePair<string, string> shortcutPath in shortcutPaths)
					{
						string targetFile = Path.GetFileName(shortcutPath.Key);
						string shortCutName = shortcutPath.Value + (inSetup.CanInstallSeveralMinors ? " " + inDisplayedVersion : string.Empty) + (isX64 ? string.Empty : " x86");
						writer.WriteLine(@"<Shortcut Id=""DS" + targetFile + @""" Target=""[FD" + targetFile + @"]" + targetFile + @""" Name=""" + shortCutName + @""" WorkingDirectory=""WD" + targetFile + @""" />");
					}
					writer.WriteLine("<RegistryValue Root=\"HKCU\" Key=\"SOFTWARE\\Microsoft\\" + productTitle + "\" Name=\"installed\" Type=\"integer\" Value=\"1\" KeyPath=\"yes\" />");
					writer.WriteLine("</Component>");
					writer.WriteLine("</DirectoryRef>");
					writer.WriteLine();
				}
			}

			// Declare features.
			featureId = -1;
			// Features are numbered again from 0 in the same order as the walk, so F<n> matches
			// the feature index built into the component ids.
			foreach(SetupFeature feature in inSetup.Features)
			{
				featureId++;
				writer.Write(
					"<Feature" +
					" Id=\"F" + featureId.ToString() + "\"" +
					" AllowAdvertise=\"no\"" +
					(feature.IsOptional ? string.Empty : " Absent=\"disallow\" ") +
					" Title=\"" + feature.Title + "\"" +
					" Description=\"" + feature.Description + "\"" +
					" Level=\"" + feature.Level + "\"");


				// For configurable install types, the user can change INSTALLDIR from the feature
				// tree.
				if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaAndConfigurable) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaPPAndConfigurable) != 0 ||
					(inSetup.InstallDirType & InstallDirType.Configurable) != 0)
					writer.WriteLine(" ConfigurableDirectory=\"INSTALLDIR\">");
				else
					writer.WriteLine(">");

				List<int> featureComponents;
				// Merge modules are referenced only from the first feature, using the same
				// platform rules and ids as the Merge elements written earlier.
				if (featureId == 0)
				{
					bool deployMergeModuleX86 = false;

					if (inSetup.SetupName == "ZalsaNia'Design")
					{
						deployMergeModuleX86 = true;
					}

					foreach (MergeModule mergeModule in Enum.GetValues(typeof(MergeModule)))
					{
						if (inSetup.MergeModules != MergeModule.No && (inSetup.MergeModules & mergeModule) != MergeModule.No)
						{
							string mergeModuleFileName = mergeModule.ToString();
							if (inPlatform == Platform.x86 | deployMergeModuleX86)
							{
								writer.WriteLine("<MergeRef Id=\"" + mergeModuleFileName + "_x86\" />");
								if (mergeModuleFileName.StartsWith("VC80_") ||
										mergeModuleFileName.StartsWith("VC90_"))
								{
									writer.WriteLine("<MergeRef Id=\"" + mergeModuleFileName + "_POLICY_x86\" />");
								}
							}
							if (inPlatform == Platform.x64)
							{
								writer.WriteLine("<MergeRef Id=\"" + mergeModuleFileName + "_x64\" />");
								if (mergeModuleFileName.StartsWith("VC80_") ||
										mergeModuleFileName.StartsWith("VC90_"))
								{
									writer.WriteLine("<MergeRef Id=\"" + mergeModuleFileName + "_POLICY_x64\" />");
								}
							}
						}
					}
				}



				if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaV6) != 0 || (inSetup.InstallDirType & InstallDirType.ZalsaNiaV6AndConfigurable) != 0)
				{
					if (inSetup.SetupName == "ZalsaNia'Design" || inSetup.SetupName == "ZalsaNia'Viewer" || inSetup.SetupName == "ZalsaNia'Finder")
					{
						if (inSetup.SetupType != SetupType.Patch)
						{
							writer.WriteLine("<ComponentRef Id=\"CRegEnvironmentMachine\" />");
							if (inSetup.SetupName == "ZalsaNia'Design")
							{
								writer.WriteLine("<ComponentRef Id=\"CRegEnvironmentUser\" />");
								writer.WriteLine("<ComponentRef Id=\"CRegEnvironmentMachine32\" />");
							}
						}
					}
				}

				if ((inSetup.InstallDirType & InstallDirType.ZalsaNiaPPAndConfigurable) != 0 && inSetup.SetupType != SetupType.Patch)
					writer.WriteLine("<ComponentRef Id=\"CRegInstallDirPP\" />");
				// Every feature references CRegInstallDir and CDAT; the shortcut components are
				// referenced from every feature whenever they were written.
				writer.WriteLine("<ComponentRef Id=\"CRegInstallDir\" />");
				writer.WriteLine("<ComponentRef Id=\"CDAT\" />");
				if (fileShortcuts.Count > 0 || (inSetup.HasIISService && shortcutPaths != null && shortcutPaths.Count != 0))
				{
					writer.WriteLine("<ComponentRef Id=\"ApplicationShortcut\" />");
				}

				if (desktopShortCutToCreate)
				{
					writer.WriteLine("<ComponentRef Id=\"ApplicationShortcutDesktop\" />");
				}

				// Declare files to copy.
				featureComponents = new List<int>();
				foreach (int component in feature.GetComponents())
					featureComponents.Add(component);

				if (inSetup.HasIISService)
				{
					writer.WriteLine("<ComponentGroupRef Id='WebSiteIISConfiguration' />");
					writer.WriteLine("<ComponentGroupRef Id='WebSiteWebComponents' />");
				}

				// Each MSI component is referenced once, by the first feature that has a file in
				// it, and later features skip it through the flag list. Every file checked here
				// must have been given a component index during the walk.
				foreach (SetupFile file in inSetupFiles)
				{
					if (featureComponents.Contains(file.Component) && !msiComponentsRefWrited[file.MsiComponentId])
					{
						writer.WriteLine("<ComponentRef Id=" + msiComponents[file.MsiComponentId] + " />");
						msiComponentsRefWrited[file.MsiComponentId] = true;
					}
				}

				writer.WriteLine("</Feature>");
			}

			writer.WriteLine();

			// Declare shortcut icons.
			bool addARPPRODUCTICONProperty = false;
			// Each shortcut file also supplies its own icon, and the first one becomes
			// ARPPRODUCTICON.
			foreach (SetupFile file in fileShortcuts)
			{
				writer.WriteLine("<Icon Id=\"SCIcon" + file.SetupId + "\" SourceFile=\"" + file.GetSourcesRelativePath(inPlatform) + "\" />");
				if (!addARPPRODUCTICONProperty)
				{
					writer.WriteLine("<Property Id=\"ARPPRODUCTICON\" Value=\"SCIcon" + file.SetupId + "\" />");
					addARPPRODUCTICONProperty = true;
				}
			}
			if (fileShortcuts.Count > 0)
			{
				writer.WriteLine();
			}

			// The Mondo dialog set shows the license from the WixUILicenseRtf variable and the
			// banner set above; the cultures passed to light choose the language of these dialogs.
			writer.WriteLine("<UIRef Id=\"WixUI_Mondo\" />");
			writer.WriteLine("<UIRef Id=\"WixUI_ErrorProgressText\" />");
			writer.WriteLine();



			// Modules reported by Slice may be PowerShell scripts, so PowerShell's path is read
			// from the registry and is required at launch unless the product is already installed.
			if (partitionExecModules.Count != 0)
			{
				writer.WriteLine("<Property Id=\"POWERSHELLEXE\">");
				writer.WriteLine("<RegistrySearch Id=\"POWERSHELLEXE\" Type=\"raw\" Root=\"HKLM\" Key=\"SOFTWARE\\Microsoft\\PowerShell\\1\\ShellIds\\Microsoft.PowerShell\" Name=\"Path\" />");
				writer.WriteLine("</Property>");
				writer.WriteLine("<Condition Message=\"This application requires Windows PowerShell.\">");
				writer.WriteLine("<![CDATA[Installed OR POWERSHELLEXE]]>");
				writer.WriteLine("</Condition>");
				writer.WriteLine();
			}
			// Shortcuts what will be executed during installation
			if (startOnInstall.Count > 0)
			{
				foreach (KeyValuePair<string, string> startOn in startOnInstall)
				{
					// Each start entry runs its installed file deferred. The environment
					// executable gets a quoted INSTALLDIR argument and is waited for. The viewer
					// gets /register, and the others start with no arguments and are not waited
					// for.
					string customAction = "<CustomAction Id=\"Start" + startOn.Key + "\" FileKey=\"" + startOn.Key + "\" ExeCommand=";
					if (startOn.Key == envFileBat)
					{

						customAction += "\"&quot;[INSTALLDIR]\" Return=\"asyncWait\" Execute=\"deferred\"></CustomAction>";
					}
					else if (startOn.Key == viewerId)
					{
						customAction += "\"/register\" Return=\"asyncNoWait\" Execute=\"deferred\"></CustomAction>";
					}
					else
					{
						customAction += "\"\" Return=\"asyncNoWait\" Execute=\"deferred\"></CustomAction>";
					}
					writer.WriteLine(customAction);
				}
				writer.WriteLine();
			}
			// Write Custom actions for the directories that need specific property in setup
			if (shortCutComponentDirs.Count > 0)
			{
				foreach (KeyValuePair<string, string> shortCutComponentDir in shortCutComponentDirs)
					writer.WriteLine("<CustomAction Id=\"Set" + shortCutComponentDir.Key + "\" Property=\"" + shortCutComponentDir.Key + "\" Value=\"" + shortCutComponentDir.Value + "\" />");
				writer.WriteLine();
			}

			// An ExecOnInstall path not found among the files is run by path from INSTALLDIR,
			// keyed by its file name, and runs without impersonation. /DIR="[INSTALLDIR]" is added
			// only when arguments are set, so with none the command ends with a space.
			if (inSetup.ExecOnInstall != null && inSetup.ExecOnInstall.Length != 0 && !execsOnInstall.ContainsValue(inSetup.ExecOnInstall))
			{
				string execId = Path.GetFileName(inSetup.ExecOnInstall);
				string execPath = inSetup.ExecOnInstall;
				execsOnInstall.Add(execId, execPath);
				execsOnInstallScriptArgs.Add(execId, inSetup.ExecArgsOnInstall);
				execOnUpdate.Add(execId, inSetup.ExecOnUpdate);

				string finalArgs = "";
				if (inSetup.ExecArgsOnInstall != null && inSetup.ExecArgsOnInstall.Length != 0)
				{
					// Add path to the list of arguments
					finalArgs = inSetup.ExecArgsOnInstall + " /DIR=\"[INSTALLDIR]\"";
				}

				writer.WriteLine("<CustomAction Id=\"Start" + execId + "\" Directory=\"INSTALLDIR\" ExeCommand='[INSTALLDIR]" + execPath + " " + finalArgs + "' Return=\"asyncWait\" Execute=\"deferred\" Impersonate=\"no\"></CustomAction>");
				writer.WriteLine();
			}
			else if (execsOnInstall.Count > 0)
			{
				foreach (KeyValuePair<string, string> execOnInstall in execsOnInstall)
				{
					// A .ps1 entry is run by WixQuietExec. SetProperty puts the PowerShell command
					// line into a property named like the action, just before the action. The
					// script exits with its error count, and Return="check" fails the install when
					// that count is not zero.
					if (Path.GetExtension(execOnInstall.Value) == ".ps1")
					{
						string execId = "Start" + execOnInstall.Key;
						writer.WriteLine("<SetProperty Id=\"" + execId + "\" Before=\"" + execId + "\" Sequence=\"execute\" Value=\"&quot;[POWERSHELLEXE]&quot; -Version 3.0 -NoProfile -NonInteractive -InputFormat None -ExecutionPolicy Bypass -Command &quot;&amp; '[#" + execOnInstall.Key + "]' ; exit $$($Error.Count)&quot;\" />");
						writer.WriteLine("<CustomAction Id=\"" + execId + "\" BinaryKey=\"WixCA\" DllEntry=\"WixQuietExec\" Execute=\"deferred\" Return=\"check\" Impersonate=\"no\" />");
					}
					else
					{
						string finalArgs;
						// Other entries always get /DIR="[INSTALLDIR]" after their recorded
						// arguments, even when those are empty; an entry with no recorded
						// arguments gets an empty command.
						if (execsOnInstallScriptArgs.TryGetValue(execOnInstall.Key, out finalArgs))
						{
							finalArgs = finalArgs + " /DIR=\"[INSTALLDIR]\"";
						}
						writer.WriteLine("<CustomAction Id=\"Start" + execOnInstall.Key + "\" FileKey='" + execOnInstall.Key + "' ExeCommand='" + finalArgs + "' Return=\"asyncWait\" Execute=\"deferred\" Impersonate=\"no\"></CustomAction>");
					}
				}
				writer.WriteLine();
			}

			// Uninstall mirrors install. An ExecOnUninstall path not found among the files runs by
			// path from INSTALLDIR with its arguments; otherwise each matched file runs by its
			// file key with its recorded arguments.
			if (inSetup.ExecOnUninstall != null && inSetup.ExecOnUninstall.Length != 0 && !execsOnUninstall.ContainsValue(inSetup.ExecOnUninstall))
			{
				string execId = Path.GetFileName(inSetup.ExecOnUninstall);
				string execPath = inSetup.ExecOnUninstall;
				execsOnUninstall.Add(execId, execPath);
				writer.WriteLine("<CustomAction Id=\"Start" + execId + "\" Directory=\"INSTALLDIR\" ExeCommand='[INSTALLDIR]" + execPath + " " + inSetup.ExecArgsOnUninstall + "' Return=\"asyncWait\" Execute=\"deferred\"></CustomAction>");
				writer.WriteLine();
			}
			else if (execsOnUninstall.Count > 0)
			{
				foreach (KeyValuePair<string, string> execUninstall in execsOnUninstall)
				{
					string args;
					execsOnUninstallArgs.TryGetValue(execUninstall.Key, out args);
					writer.WriteLine("<CustomAction Id=\"Start" + execUninstall.Key + "\" FileKey=\"" + execUninstall.Key + "\" ExeCommand='" + args + "' Return=\"asyncWait\" Execute=\"deferred\"></CustomAction>");
				}
				writer.WriteLine();
			}


			// Shortcuts what will be executed
			if (startOnInstall.Count > 0 || shortCutComponentDirs.Count > 0 || execsOnInstall.Count > 0 || execsOnUninstall.Count > 0)
			{
				// Sequencing rules. Start actions run after StartServices, or before
				// InstallFinalize for the two special ids. Working-directory setters run after
				// InstallInitialize. Install executables run after InstallFiles on a first
				// install, and also on REINSTALL when flagged. Uninstall executables run after
				// InstallInitialize on full removal.
				writer.WriteLine("<InstallExecuteSequence>");


				// Execute in specific order
				foreach (KeyValuePair<string, string> startOn in startOnInstall)
				{
					if ((startOn.Key == envFileBat || startOn.Key == viewerId))
					{
						writer.WriteLine("<Custom Action=\"Start" + startOn.Key + "\" Before=\"InstallFinalize\">Not Installed</Custom>");
					}
					else
					{
						writer.WriteLine("<Custom Action=\"Start" + startOn.Key + "\" After=\"StartServices\">Not Installed</Custom>");
					}
				}

				foreach (KeyValuePair<string, string> shortCutComponentDir in shortCutComponentDirs)
					writer.WriteLine("<Custom Action=\"Set" + shortCutComponentDir.Key + "\" After=\"InstallInitialize\"></Custom>");

				foreach (KeyValuePair<string, string> execOnInstall in execsOnInstall)
				{
					bool isUpdatingExec;
					if (execOnUpdate.TryGetValue(execOnInstall.Key, out isUpdatingExec) && isUpdatingExec == true)
						writer.WriteLine("<Custom Action=\"Start" + execOnInstall.Key + "\" After=\"InstallFiles\"><![CDATA[NOT Installed OR REINSTALL]]></Custom>");
					else
						writer.WriteLine("<Custom Action=\"Start" + execOnInstall.Key + "\" After=\"InstallFiles\"><![CDATA[NOT Installed]]></Custom>");
				}

				foreach (KeyValuePair<string, string> execUninstall in execsOnUninstall)
				{
					if (inSetup.SetupName == "ZalsaNia'Design")
					{
						writer.WriteLine("<Custom Action=\"Start" + execUninstall.Key + "\" After=\"InstallInitialize\"><![CDATA[Installed<>\"\" AND REMOVE=\"ALL\" AND DELETEUSERDATA=\"Yes\"]]></Custom>");
					}
					else
					{
						writer.WriteLine("<Custom Action=\"Start" + execUninstall.Key + "\" After=\"InstallInitialize\"><![CDATA[Installed<>\"\" AND REMOVE=\"ALL\"]]></Custom>");
					}
				}



				writer.WriteLine("</InstallExecuteSequence>");
				writer.WriteLine();
			}

			writer.WriteLine("</Product>");
			writer.WriteLine("</Wix>");

			writer.Close();

			// Compiling starts here. Every tool's command line and output go to Setup.log in the
			// package folder and to ReportProgress; candle's first write replaces any earlier log.
			string log = Path.Combine(setupPackageFolder, "Setup.log");
			string arguments = string.Empty;
			string urlInfo = string.Empty;
			string setupIISFileName = string.Empty;

			if (!inSetup.HasIISService)
			{
				// Plain setups compile only Setup.wxs into Setup.wixobj; -sw1091 suppresses that
				// warning number.
				arguments = "\"" + mainSetupFileName + "\" -sw1091 -out \"" + Path.Combine(setupPackageFolder, "Setup.wixobj") + "\"";
			}
			else
			{
				// IIS setups first run a batch file generated in the temp folder. It deletes the
				// .pdb files from the publish folder, copies that folder into PublishSite, and
				// copies IISConfiguration.wxs into the package folder. It then harvests
				// PublishSite with heat into WebSiteContent.wxs, under the WEBSITE directory and
				// as the WebSiteWebComponents group.
				string tempPath = Path.GetTempPath();
				string bat = tempPath + inSetup.SetupName + "component.bat";
				StreamWriter batWriter = File.CreateText(bat);
				string deleteCmd = "del \"" + Path.Combine(inSetup.PublishPath, "publish") + "\\*.pdb\" /f /q";
				batWriter.WriteLine(deleteCmd);
				string xcopyCmd = "xcopy \"" + Path.Combine(inSetup.PublishPath, "publish") + "\" \"" + setupPackageFolder + @"\PublishSite" + "\" /e /i /y";
				batWriter.WriteLine(xcopyCmd);
				string site = Path.Combine(inSetup.PublishPath, @"IISConfiguration.wxs");
				string xcopyCmdSite = "xcopy \"" + site + "\" \"" + setupPackageFolder + "\" /S /Y";
				batWriter.WriteLine(xcopyCmdSite);
				string heatCmd = "\"" + Path.Combine(WixDirectory, "bin", "heat.exe") + "\" dir \"" + setupPackageFolder + @"\PublishSite"
					+ "\" -sreg -scom -dr WEBSITE -ke -srd -cg WebSiteWebComponents -var var.publishDir -gg -out \""
					+ Path.Combine(setupPackageFolder, @"WebSiteContent.wxs") + "\"";
				batWriter.WriteLine(heatCmd);
				batWriter.Close();

				Process batRun = new Process();

				batRun.StartInfo = new ProcessStartInfo(bat);
				batRun.Start();

				// Polls with DoEvents so the UI thread keeps processing messages while the batch
				// runs; a non-zero exit code returns false before candle runs.
				do
				{
					Thread.Sleep(2);
					System.Windows.Forms.Application.DoEvents();
				}
				while (!batRun.HasExited);

				if (batRun.ExitCode != 0)
				{
					return false;
				}

				string setupCandleFileName = Path.Combine(setupPackageFolder, @"IISConfiguration.wxs");
				setupIISFileName = Path.Combine(setupPackageFolder, @"WebSiteContent.wxs");
				// Candle compiles all three sources for x64 with the IIS, util and NetFx
				// extensions. publishDir feeds the var.publishDir that heat wrote, and the output
				// folder receives one wixobj per source.
				arguments = "\"" + mainSetupFileName + "\" \"" + setupCandleFileName + "\" \"" + setupIISFileName + "\"" + " -sw1091 -arch x64 -ext WixIISExtension -ext WixUtilExtension -ext WiXNetFxExtension -dpublishDir=\"" + setupPackageFolder + @"\PublishSite"
					+ "\" -dMyWebResourceDir=\"" + setupPackageFolder + "\" -out \"" + setupPackageFolder + @"\\""";
			}

			Process process = new Process();
			process.StartInfo.FileName = Path.Combine(WixDirectory, "bin", "candle.exe");
			process.StartInfo.Arguments = arguments;
			process.StartInfo.RedirectStandardOutput = true;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.CreateNoWindow = true;

			process.Start();
			// Standard output is read to the end before WaitForExit, so the child cannot block on
			// a full output pipe; standard error is not captured.
			string output = process.StandardOutput.ReadToEnd() + System.Environment.NewLine;

			process.WaitForExit();

			File.WriteAllText(log, process.StartInfo.FileName + " " + process.StartInfo.Arguments + System.Environment.NewLine, Encoding.UTF8);
			File.AppendAllText(log, output, Encoding.UTF8);

			ReportProgress(output);

			if (process.ExitCode != 0)
			{
				return false;
			}

			// The path is set once candle succeeds; the return value tells whether light produced
			// the file.
			outSetupFilePath = Path.Combine(setupPackageFolder, "Setup.msi");

			bool LightSucceded = false;
			string LightCulture = "en-US";
			string LightCulture2 = "en-US";

			// User setups add the current UI culture after en-US, for example fr-FR gives
			// en-US;fr-FR, and an en-US culture adds nothing.
			if (inUserSetup)
			{
				// Add the Culture of the setup UI only for User Setup.
				LightCulture2 = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
				if (LightCulture2 != "en-US")
					LightCulture += ";" + LightCulture2;
			}
			if (inSetup.HasIISService)
			{
				urlInfo = "-b \"" + Path.Combine(inWorkingFolder, inSetupVersion.GetMajorMinorString()) + "\" -ext WixUIExtension -ext WixIISExtension -ext WixUtilExtension -ext WiXNetFxExtension -out \"" + outSetupFilePath + "\" -cultures:" + LightCulture + " \"" + Path.Combine(setupPackageFolder, "Setup.wixobj") + "\" \"" + Path.Combine(setupPackageFolder, "WebSiteContent.wixobj") + "\" \"" + Path.Combine(setupPackageFolder, "IISConfiguration.wixobj") + "\"";
			}
			else
			{
				urlInfo = "-b \"" + Path.Combine(inWorkingFolder, inSetupVersion.GetMajorMinorString()) + "\" \"" + Path.Combine(setupPackageFolder, "Setup.wixobj") + "\" -ext WixUIExtension -ext WixUtilExtension.dll -cultures:" + LightCulture + " -out \"" + outSetupFilePath + "\"";
			}

			process = new Process();
			process.StartInfo.FileName = Path.Combine(WixDirectory, "bin", "light.exe");
			process.StartInfo.Arguments = urlInfo;
			process.StartInfo.RedirectStandardOutput = true;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.CreateNoWindow = true;


			process.Start();
			output = process.StandardOutput.ReadToEnd() + System.Environment.NewLine;

			process.WaitForExit();

			File.AppendAllText(log, process.StartInfo.FileName + " " + process.StartInfo.Arguments + System.Environment.NewLine, Encoding.UTF8);
			File.AppendAllText(log, output, Encoding.UTF8);
			ReportProgress(output);
			LightSucceded = (process.ExitCode == 0);

			// In case of failure, retry with the UI culture only
			if (!LightSucceded)
			{
				// A retry happens only when a second culture was added. It links Setup.wixobj
				// alone with WixUIExtension and only the UI culture, and its exit code decides the
				// result.
				if (LightCulture != LightCulture2)
				{
					LightCulture = LightCulture2;
					process.StartInfo.Arguments = "-b \"" + Path.Combine(inWorkingFolder, inSetupVersion.GetMajorMinorString()) + "\" \"" + Path.Combine(setupPackageFolder, "Setup.wixobj") + "\" -ext WixUIExtension -cultures:" + LightCulture + " -out \"" + outSetupFilePath + "\"";

					// The same Process object is started again with the new arguments; its output
					// is read, waited on, logged and reported in the same way as the first run.
					process.Start();
					output = process.StandardOutput.ReadToEnd() + System.Environment.NewLine;

					process.WaitForExit();

					File.AppendAllText(log, process.StartInfo.FileName + " " + process.StartInfo.Arguments + System.Environment.NewLine, Encoding.UTF8);
					File.AppendAllText(log, output, Encoding.UTF8);
					ReportProgress(output);
					LightSucceded = (process.ExitCode == 0);
				}
			}

			return LightSucceded;
		}

		/// <summary>
		/// Copies a patch reference file to the Sources path given by fullPath, creating the folder
		/// first; an existing target is kept, so the first copy wins.
		/// </summary>
		private static void CopyRemovedFile(SetupFile file, string fullPath)
		{
			string targetDirectory = Path.GetDirectoryName(fullPath);
			if (!Directory.Exists(targetDirectory))
				Directory.CreateDirectory(targetDirectory);

			if (!File.Exists(fullPath))
				File.Copy(file.FilePath, fullPath, true);
		}

		/// <summary>
		/// Deletes a directory's contents, and the directory itself when asked, until
		/// DeleteContents returns an empty collection. After each failed attempt a Retry/Cancel box
		/// asks again, and Cancel returns false.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		internal static bool DeleteDirectoryContents(string inDirectory, bool inDeleteDirectory)
		{
			for (System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.Retry; dialogResult == System.Windows.Forms.DialogResult.Retry; dialogResult = MessageBox.Show("Unable to delete this directory. Check if this directory isn't locked in explorer: " + inDirectory, "Error", System.Windows.Forms.MessageBoxButtons.RetryCancel))
			{
				bool foundEntries = Kernel.SX.IO.Directory.DeleteContents(inDirectory, inDeleteDirectory).Count > 0;
				if (!foundEntries)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Like DeleteDirectoryContents but keeps the directory. A missing directory is created and
		/// returns true, an emptied one returns true, and Cancel in the retry box returns false.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		internal static bool ClearDirectory(string inDirectory)
		{
			for (System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.Retry; dialogResult == System.Windows.Forms.DialogResult.Retry; dialogResult = MessageBox.Show("Unable to delete this directory. Check if this directory isn't locked in explorer: " + inDirectory, "Error", System.Windows.Forms.MessageBoxButtons.RetryCancel))
			{
				if (!Directory.Exists(inDirectory))
				{
					Directory.CreateDirectory(inDirectory);
					return true;
				}

				if (Kernel.SX.IO.Directory.DeleteContents(inDirectory, false).Count == 0)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Copies a setup file to the target. When the source path contains Debug, it also copies
		/// the matching .pdb file, if one exists, beside the copy. On success FilePath is repointed
		/// to the copy, so later steps read from the working folder. Any exception is reported and
		/// returns false.
		/// </summary>
		internal static bool CopyFile(SetupFile inSetupFile, string inTgtPath)
		{
			string srcPath = inSetupFile.FilePath;

			try
			{
				ReportProgress("Copying to: " + inTgtPath + Environment.NewLine);

				CopyFile(srcPath, inTgtPath);

				// Copy .pdb file if exist.
				if (srcPath.Contains("Debug"))
				{
					if (srcPath.Contains(".exe"))
					{
						string debugFullPath = srcPath.Replace(".exe", ".pdb");
						if (File.Exists(debugFullPath))
						{
							File.Copy(debugFullPath, inTgtPath.Replace(".exe", ".pdb"), true);
							File.SetAttributes(inTgtPath.Replace(".exe", ".pdb"), FileAttributes.Normal);
						}
					}
					else if (srcPath.Contains(".dll"))
					{
						string debugFullPath = srcPath.Replace(".dll", ".pdb");
						if (File.Exists(debugFullPath))
						{
							File.Copy(debugFullPath, inTgtPath.Replace(".dll", ".pdb"), true);
							File.SetAttributes(inTgtPath.Replace(".dll", ".pdb"), FileAttributes.Normal);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ReportProgress(ex.ToString());
				return false;
			}

			inSetupFile.FilePath = inTgtPath;
			return true;
		}

		/// <summary>
		/// Creates the target folder if needed and throws when the two paths are the same string.
		/// It then overwrites any existing target and resets its attributes to Normal, so read-only
		/// sources produce writable copies.
		/// </summary>
		internal static void CopyFile(string inSrcPath, string inTgtPath)
		{
			string directory = System.IO.Path.GetDirectoryName(inTgtPath);
			if (!Directory.Exists(directory))
				Directory.CreateDirectory(directory);

			if (inSrcPath == inTgtPath)
				throw new Exception("SrcPath equals TgtPath.");

			File.Copy(inSrcPath, inTgtPath, true);
			File.SetAttributes(inTgtPath, FileAttributes.Normal);

		}

		/// <summary>
		/// Report the progress
		/// </summary>
		private static void ReportProgress(string inStatusMessage)
		{
			// With no delegate set, the message is dropped.
			if (progressDelegate != null)
				progressDelegate(inStatusMessage);
		}
	}
}
