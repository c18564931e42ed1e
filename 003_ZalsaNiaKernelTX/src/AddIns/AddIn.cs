/*
 * Defines the abstract base that every plug-in module derives from, plus the loader that turns an
 * assembly into one instance of it. Load takes either a file path or raw bytes, obtains an
 * Assembly, and hands it to GetAddInFromAssembly. That method instantiates the first exported
 * subclass it finds and sets FilePath, which also fills FileName. The add-in's identity comes from
 * its concrete type: Guid is the type's GUID and Version is its assembly's version. Subclasses
 * supply the descriptive properties, dependencies and the three session hooks. A static table maps
 * well-known add-in GUIDs to display names, and AddInInfo uses it to decide how much of an entry
 * to serialize.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.AddIns
{
	public abstract class AddIn
	{
		#region // Constructors

		public AddIn() { }

		#endregion // Constructors

		#region // Properties

		/// <summary>
		/// Taken from Type.GUID of the concrete subclass, which is the value of its GuidAttribute
		/// when one is present. That is the key looked up in the standard-name table.
		/// </summary>
		public Guid Guid
		{
			get
			{
				return GetType().GUID;
			}
		}

		/// <summary>
		/// All add-ins compiled into the same assembly report the same version, because it is read
		/// from the assembly name rather than from the type.
		/// </summary>
		public Version Version
		{
			get
			{
				return GetType().Assembly.GetName().Version;
			}
		}

		/// <summary>
		/// Only ever assigned through the FilePath setter, so it stays null until the loader has
		/// set a path.
		/// </summary>
		private string fileName;
		public string FileName
		{
			get
			{
				return fileName;
			}
		}

		private string filePath;
		/// <summary>
		/// Setting the path also recomputes fileName, so the two never disagree. For example,
		/// "plugins/Foo.dll" gives FileName "Foo.dll".
		/// </summary>
		internal string FilePath
		{
			get
			{
				return filePath;
			}
			set
			{
				filePath = value;
				fileName = System.IO.Path.GetFileName(value);
			}
		}

		#endregion // Properties

		/// <summary>
		/// Because these are const strings they can be used as attribute arguments, for example in
		/// a GuidAttribute. The static constructor parses each one into a Guid key for the name
		/// table.
		/// </summary>
		public const string ZalsaNiaPdmAddInGuid = "E2C362EA-30E8-4AD5-BEF0-484467812EB6";
		public const string ZalsaNiaCadDesignAddInGuid = "E47E7476-59EB-46c4-B689-03861952882A";
		public const string ZalsaNiaCadDraftingAddInGuid = "C9A3D13B-2122-448b-9EC0-0EB5C732D37F";
		public const string ZalsaNiaCadInteropKernelAddInGuid = "B3F2B3AB-49FE-4253-A42F-804B7E336219";
		public const string ZalsaNiaCadInteropAcrobatAddInGuid = "11D507AB-FFB7-4eb6-A694-68E144F5C999";
		public const string ZalsaNiaCadInteropAutoCadAddInGuid = "6E7D7883-36B6-438c-B1C1-9996A98F67EB";
		public const string ZalsaNiaCadInteropFbxAddInGuid = "5B01D66D-7B93-435B-8DB8-B91FBFD1A437";
		public const string ZalsaNiaCadInteropInriaAddInGuid = "1C6409FA-7827-448B-85F6-6EA9F0071736";
		public const string ZalsaNiaCadInteropMicroprotolAddInGuid = "2A48AFD7-5C31-4c67-91DE-518DF848C3F5";
		public const string ZalsaNiaCadInteropOpenNurbsAddInGuid = "199ba8b4-6c0c-4ea9-b2e7-9d4ff8d0cf34";
		public const string ZalsaNiaCadInteropRevitAddInGuid = "95652245-064A-4466-8518-8FEDC723CCA0";
		public const string ZalsaNiaCadInteropSketchUpAddInGuid = "8195CF16-8B09-4842-9F87-23EB7F63128D";
		public const string ZalsaNiaCadInteropSpatialAddInGuid = "3418A837-EB14-481f-A022-CE1C05556AF3";
		public const string ZalsaNiaCadInteropDatakitAddInGuid = "5FD43219-3F98-4330-823F-F4A0A12800F7";
		public const string ZalsaNiaCadInteropZalsaNiaV6AddInGuid = "C2BBDCB1-8BED-4fc5-97C4-BE50B1D76F49";
		public const string ZalsaNiaCadInteropIfcAddInGuid = "BBA02ABA-5D6D-4AEF-9F80-1D56CAC02FFD";
		public const string ZalsaNiaCadToolingAddInGuid = "F397C3C5-AFB7-40AA-A196-E323904A96B5";
		public const string ZalsaNiaCadSplitAddInGuid = "B6F8B15C-8CC8-44a3-8642-74A7ABD290B9";
		public const string ZalsaNiaCadMoldAddInGuid = "F4CCDF73-3CAB-42D0-AC11-597F894213FA";
		public const string ZalsaNiaCadElectrodeAddInGuid = "40309DF6-4174-4DFD-816B-67DF63EE256D";
		public const string ZalsaNiaCadStripAddInGuid = "539E61C8-462F-48B7-8C13-D88CDED684CA";
		public const string ZalsaNiaCadProgressAddInGuid = "F07EF76A-91BD-49C0-AB2A-BCED24F17DFB";
		public const string ZalsaNiaCadWoodAddInGuid = "12118E89-D0B9-4A77-9158-CFD4FCBE5D29";
		public const string ZalsaNiaCadWoodPostProcessorAddInGuid = "24581288-1F88-4F4E-991E-90A5C4205745";
		public const string ZalsaNiaCadBendingAddInGuid = "926310BD-48E6-4724-8241-4C7E4575CCAB";
		public const string ZalsaNiaCamNCWoodAddInGuid = "6C39B1C9-26D1-46C8-8B6B-79739539F49C";
		public const string ZalsaNiaCaeAnsysAddInGuid = "735269F7-FD55-4ca2-8F0A-1A8D2302C427";
		public const string ZalsaNiaCaeCadmouldAddInGuid = "F014B7EE-1891-40A4-837F-E03698F99FF7";
		public const string ZalsaNiaCaeCastorAddInGuid = "F93AA008-B712-43ac-90CA-B75A92BB7D82";
		public const string ZalsaNiaCaeCM2AddInGuid = "15ED40F7-730E-427D-9DD7-C2C727F8A05E";
		public const string ZalsaNiaCamNCMillTurnAddInGuid = "27C393AF-4E29-4982-8FE4-D387E183BA5F";
		public const string ZalsaNiaCamNCRoboticsAddInGuid = "410942A1-3A2D-48E0-8E88-9999BE319D82";
		public const string ZalsaNiaCamNCToolAddInGuid = "451CC2BB-EBFB-4480-9643-A9EA4BC1187E";
		public const string ZalsaNiaCamNCVerifyExternDMGVirtualMachineAddInGuid = "5C719F9A-A604-4223-BB07-22C11F518E8F";
		public const string ZalsaNiaCamNCVerifyExternEurekaAddInGuid = "FE81FFEA-7901-43A1-AE72-A71B8ACF219D";
		public const string ZalsaNiaCamNCVerifyExternNCSimulAddInGuid = "197F25AC-3020-4068-AA62-650728C6D903";
		public const string ZalsaNiaCamNCVerifyExternVericutAddInGuid = "C9DC54CC-E8FF-4AC7-8526-20334FD1E08C";
		public const string ZalsaNiaCamNCMachiningCloudAddInGuid = "960F87D3-9F73-49C6-B3D0-182025A29F16";
		public const string ZalsaNiaCamNCToolExternAdveonAddInGuid = "2E69C87B-5228-454C-9839-0D8AF4149007";
		public const string ZalsaNiaCamNCToolExternCoroPlusAddInGuid = "4EEBF86E-49CB-48A5-8F75-4BD69F37FBFA";
		public const string ZalsaNiaCamNCToolExternFraisaAddInGuid = "EF3E7C58-AD96-49D5-8E77-816962466721";
		public const string ZalsaNiaCamNCWireAddInGuid = "87AE522B-5960-49F5-B1B3-267287FEF4E4";
		public const string ZalsaNiaCamNCSheetMetalAddInAddInGuid = "FD64F132-F106-4B63-B5E6-BB183894735F";
		public const string ZalsaNiaErpPdmClientAddInGuid = "30D55EBE-F579-4D3A-A0D9-E6AF918730C4";
		public const string ZalsaNiaErpV7ClientAddInGuid = "30D55EBE-F579-4D3B-A0D8-E6AF918730C5";
		public const string ZalsaNiaWorkManagerAddInGuid = "B5B9A5B7-D3B6-4E32-8CA6-A080C05666B6";
		public const string ZalsaNiaCheckAddInGuid = "0AC65BF6-C322-46c7-8006-85B5B347B861";
		public const string ZalsaNiaCheckAutomatingAddInGuid = "849C8159-A54F-47D7-BA9F-3C7250C18454";
		public const string ZalsaNiaAudrosPlmLinkAddInGuid = "63093B59-9A56-42BE-A304-5E5A1A5337B1";
		public const string ZalsaNiaTeamcenterPlmLinkAddInGuid = "199683CD-58D2-4E0D-B0E5-7CFEEF4B07A3";
		public const string ZalsaNiaGenericPlmLinkAddInGuid = "3E2DA1D6-F940-461E-85EE-3AD9AAC01FB7";
		public const string ZalsaNiaCadInteropAutoCadViewerAddInGuid = "3B42CB8F-BDC8-433D-B1B2-6A904B66C1C0";
		public const string ZalsaNiaCadInteropSpatialViewerAddInGuid = "8015575B-798E-4756-A8E6-772ACF0FAE19";	
		public const string ZalsaNiaWebExplorerAddInGuid = "3d4584ba-f678-4417-8dc6-02f3953b0809";
		public const string ZalsaNiaCamOperatorAddInGuid = "A9E1B234-AB65-4A3B-87A5-F95A1F4B271D";

		/// <summary>
		/// Filled once by the static constructor and only read afterwards. A GUID's presence here
		/// is what marks an add-in as standard in AddInInfo serialization.
		/// </summary>
		private static readonly Dictionary<Guid, string> ZalsaNiaStandardAddInNameByGuid;
		/// <summary>
		/// Runs before the first use of AddIn. Dictionary.Add throws on a duplicate key and new
		/// Guid throws on a malformed string, so either mistake in a new entry makes the whole type
		/// fail to initialize.
		/// </summary>
		static AddIn()
		{
			ZalsaNiaStandardAddInNameByGuid = new Dictionary<Guid, string>();
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaPdmAddInGuid), "ZalsaNia'Pdm");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadDesignAddInGuid), "ZalsaNia'Design");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadDraftingAddInGuid), "ZalsaNia'Drafting");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropKernelAddInGuid), "ZalsaNia'Interop");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropAcrobatAddInGuid), "ZalsaNia'Interop Acrobat");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropAutoCadAddInGuid), "ZalsaNia'Interop AutoCAD");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropFbxAddInGuid), "ZalsaNia'Interop Fbx");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropInriaAddInGuid), "ZalsaNia'Interop Inria");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropMicroprotolAddInGuid), "ZalsaNia'Microprotol");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropOpenNurbsAddInGuid), "ZalsaNia'Interop OpenNurbs");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropRevitAddInGuid), "ZalsaNia'Interop Revit");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropSketchUpAddInGuid), "ZalsaNia'Interop SketchUp");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropSpatialAddInGuid), "ZalsaNia'Interop Spatial");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropDatakitAddInGuid), "ZalsaNia'Interop Datakit");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropZalsaNiaV6AddInGuid), "ZalsaNia'Interop V6");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropIfcAddInGuid), "ZalsaNia'Interop Ifc");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadToolingAddInGuid), "ZalsaNia'Tooling");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadSplitAddInGuid), "ZalsaNia'Split");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadMoldAddInGuid), "ZalsaNia'Mold");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadElectrodeAddInGuid), "ZalsaNia'Electrode");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadStripAddInGuid), "ZalsaNia'Strip Design");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadProgressAddInGuid), "ZalsaNia'Progress");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadWoodAddInGuid), "ZalsaNia'Wood");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadWoodPostProcessorAddInGuid), "ZalsaNia'Wood Post-processor");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadBendingAddInGuid), "ZalsaNia'Bending");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCWoodAddInGuid), "ZalsaNia'Wood Cam");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCaeAnsysAddInGuid), "ZalsaNia'Ansys");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCaeCadmouldAddInGuid), "ZalsaNia'PlasticFlow");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCaeCastorAddInGuid), "ZalsaNia'Fea");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCaeCM2AddInGuid), "ZalsaNia'Fea2");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCMillTurnAddInGuid), "ZalsaNia'Cam");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCRoboticsAddInGuid), "ZalsaNia'Cam Robotics");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCToolAddInGuid), "ZalsaNia'Tool");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCVerifyExternDMGVirtualMachineAddInGuid), "ZalsaNia'Cam to DMGVirtualMachine");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCVerifyExternEurekaAddInGuid), "ZalsaNia'Cam to Eureka");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCVerifyExternNCSimulAddInGuid), "ZalsaNia'Cam to NCSimul");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCVerifyExternVericutAddInGuid), "ZalsaNia'Cam to Vericut");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCMachiningCloudAddInGuid), "ZalsaNia'Cam MachiningCloud");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCToolExternAdveonAddInGuid), "ZalsaNia'Cam Adveon");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCToolExternCoroPlusAddInGuid), "ZalsaNia'Cam CoroPlus");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCToolExternFraisaAddInGuid), "ZalsaNia'Cam Fraisa ToolExpert");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCWireAddInGuid), "ZalsaNia'CamWire");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamNCSheetMetalAddInAddInGuid), "ZalsaNia'Cam SheetMetal");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaErpPdmClientAddInGuid), "ZalsaNia'Erp V5 Client");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaErpV7ClientAddInGuid), "ZalsaNia'Erp V7 Client");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaWorkManagerAddInGuid), "ZalsaNia'Work Manager");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCheckAddInGuid), "ZalsaNia'Check");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCheckAutomatingAddInGuid), "ZalsaNia'Check Automating");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaAudrosPlmLinkAddInGuid), "ZalsaNia'Audros Plm Link");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaTeamcenterPlmLinkAddInGuid), "ZalsaNia'Teamcenter Plm Link");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaGenericPlmLinkAddInGuid), "ZalsaNia'Generic Plm Link");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropAutoCadViewerAddInGuid), "ZalsaNia'Viewer Autocad");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCadInteropSpatialViewerAddInGuid), "ZalsaNia'Viewer Spatial");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaWebExplorerAddInGuid), "ZalsaNia'Web Explorer");
			ZalsaNiaStandardAddInNameByGuid.Add(new Guid(ZalsaNiaCamOperatorAddInGuid), "ZalsaNia'Cam Operator");
		}

		public abstract string Name
		{
			get;
		}

		public abstract string Manufacturer
		{
			get;
		}

		public abstract string[] Description
		{
			get;
		}

		public virtual bool IsSynchronizedWithZalsaNia
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Replace removes every occurrence of ".AddIn" in the full type name, not only a trailing
		/// one. For example, "Foo.Bar.AddIn" becomes "Foo.Bar".
		/// </summary>
		public virtual string CommandsUsePrefix
		{
			get
			{
				return GetType().FullName.Replace(".AddIn", "");
			}
		}

		public abstract Guid[] RequiredAddIns
		{
			get;
		}

		/// <summary>
		/// The default lists two host executable file names. A new array is built on each read, so
		/// a caller can change the result without affecting other callers.
		/// </summary>
		public virtual string[] LoadableBy
		{
			get
			{
				return new string[] { "ZalsaNia.exe", "ZalsaNia.Cam.NC.Operator.exe" };
			}
		}

		public virtual bool IsMandatory
		{
			get
			{
				return false;
			}
		}

		public abstract void StartSession();
		public abstract void InitializeSession();
		public abstract void EndSession();

		/// <summary>
		/// TryGetValue leaves lName null for an unknown GUID, so a null result means "not a
		/// standard add-in". AddInInfo relies on that null both when parsing and when writing.
		/// </summary>
		public static string GetZalsaNiaStandardAddInNameByGuid(Guid inGuid)
		{
			string lName;
			ZalsaNiaStandardAddInNameByGuid.TryGetValue(inGuid, out lName);
			return lName;
		}

		/// <summary>
		/// The assembly loading itself is done by the kernel's own Assembly.Load wrapper. The given
		/// path is then stored as the add-in's FilePath.
		/// </summary>
		internal static AddIn Load(String inDllPath)
		{
			Assembly lAssembly = SX.Reflection.Assembly.Load(inDllPath);
			return AddIn.GetAddInFromAssembly(lAssembly, inDllPath);
		}

		/// <summary>
		/// The bytes are loaded reflection-only just to learn the assembly's full name. The
		/// executable copy is then loaded by that name through normal resolution, which throws if
		/// no assembly with that name can be found. inDllName becomes FilePath, so FileName is
		/// derived from it.
		/// </summary>
		internal static AddIn Load(byte[] inDll, string inDllName)
		{
			Assembly lAssembly = Assembly.ReflectionOnlyLoad(inDll);
			if (lAssembly == null)
				return null;
			Assembly lAssemblyToLoad = Assembly.Load(lAssembly.FullName);
			return AddIn.GetAddInFromAssembly(lAssemblyToLoad, inDllName);
		}

		/// <summary>
		/// Picks the first exported type, in GetExportedTypes order, that derives directly or
		/// indirectly from AddIn; any further subclasses in the assembly are ignored. The instance
		/// is created by full type name, which uses the public parameterless constructor.
		/// </summary>
		static private AddIn GetAddInFromAssembly(Assembly inAssembly, string inDllName)
		{
			if (inAssembly == null)
				return null;
			Type[] lTypes = inAssembly.GetExportedTypes();
			Type lAddInType = null;
			foreach (Type lType in lTypes)
			{
				if (lType.IsSubclassOf(typeof(AddIn)))
				{
					lAddInType = lType;
					break;
				}
			}
			if (lAddInType == null)
				return null;
			AddIn lAddIn = inAssembly.CreateInstance(lAddInType.FullName) as AddIn;
			// Going through the setter also sets FileName from the same string.
			lAddIn.FilePath = inDllName;
			return lAddIn;
		}

		/// <summary>
		/// Raised only by NotifyAddInInfoInitialized, which is internal, so only code in this
		/// assembly can fire it.
		/// </summary>
		public event EventHandler AddInInitialized;
		internal void NotifyAddInInitialized()
		{
			// The null-conditional call makes raising the event a no-op when nobody has
			// subscribed.
			AddInInitialized?.Invoke(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// A null return means the add-in supplies no certificate; subclasses override this to
		/// return one.
		/// </summary>
		public virtual string GetRegistrationCertificate()
		{
			return null;
		}
	}
}
