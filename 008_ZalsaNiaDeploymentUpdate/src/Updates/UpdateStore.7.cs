/*
 * Registers the update entries for update type 14, one AddV7Update call per installable product,
 * library or server. Each call passes a display name, usually TsFolder.TsName plus a suffix, then
 * the update type number, a braced GUID string, a platform, an UpdateType category and the
 * executables tied to that entry. Most entries share one x86 Executable built from TsFolder.TsName
 * and TsFolder.TsExeName. A few list their own executables, including service entries whose third
 * constructor argument is a name ending in "7." plus the update type. Four AddV7Update call shapes
 * appear: an executable array, a single executable with a true flag, two GUID and executable pairs
 * without a platform, and no executables at all.
 */
namespace ZalsaNia.Deployment.Update.Updates
{
	static partial class UpdateStore
	{
		/// <summary>
		/// Being static with no access modifier, this method is private, so only members of the
		/// partial UpdateStore class can call it. It keeps nothing beyond its locals; its only
		/// effect is the sequence of AddV7Update calls.
		/// </summary>
		static void AddV714Updates()
		{
      // The value is used in two ways. It is passed as the update type argument of every call, and
      // it is concatenated into service names, where "7." + updateType converts 14 to text and
      // yields "7.14". Editing it changes the type number and those service name suffixes
      // together.
      var updateType = 14;

			var tsDesignExe = new Executable(TsFolder.TsName, TsFolder.TsExeName , ZalsaNia.Deployment.TX.Platform.X64);
			// One instance serves most entries below. Each array that lists kernelExe holds a
			// reference to this same object, not a new Executable per entry. It is the only
			// Executable here built with an explicit platform, X86, next to the folder and
			// executable names. The hand-built Executables in other lists use the two- or
			// three-string constructor.
			var kernelExe = new Executable(TsFolder.TsName, TsFolder.TsExeName, ZalsaNia.Deployment.TX.Platform.X86);

			// ZalsaNia'Design
			AddV7Update(TsFolder.TsName + "'Design", updateType, "{1683C8DF-E67F-470B-9979-4943A3B50FD7}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[]
			{
					new Executable(TsFolder.TsName ,TsFolder.TsExeName ) ,
					// Service
					new Executable(TsFolder.TsName + "'" + TsFolder.TsPdmSrvName + " Server" ,TsFolder.TsServerExeName , TsFolder.TsName + "'Local Pdm Server 7." + updateType) ,
					new Executable(TsFolder.TsName + "'" + TsFolder.TsPdmSrvName + " Server Admin" , TsFolder.TsServerAdminExeName ),
			});


			// ZalsaNia'Interop Spatial Kernel
			AddV7Update(TsFolder.TsName + "'Interop Spatial Kernel", updateType, "{83630A04-FEAE-46DC-96FE-408BE15595C7}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// ZalsaNia'Design Libraries
			AddV7Update(TsFolder.TsName + "'Design Libraries", updateType, "{8E5C85B2-A712-450A-A950-A27328C944D4}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// The entries from here to the robot libraries follow the Design Libraries pattern.
			// Each passes category Cad, platform X86 and the shared kernelExe. They differ only in
			// display name and GUID, so a new library of this kind needs just those two values.
			AddV7Update(TsFolder.TsName + "'Design Vanel Library", updateType, "{D2E8B7A5-336B-458B-ACDF-F348E8D5A008}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// From this entry on, the display name joins TsFolder.TsName with a space, not the
			// apostrophe used by the entries above. The string goes to AddV7Update exactly as
			// concatenated, so the separator is part of the registered name.
			AddV7Update(TsFolder.TsName + " Wurth Library", updateType, "{B26C2D8E-C027-4491-8E78-5B2FD73C622F}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Forster Library", updateType, "{07F07F07-77F6-4AE4-8AE6-6888B97A2ACB}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Jansen Library", updateType, "{55093799-8E5A-40E6-9CA1-02F86FD2AA0D}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " IFC Libraries", updateType, "{080C8A35-DF2E-4EA9-BBB9-515E7A871CE5}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// The robot library names are passed verbatim, including "Universal Robots Robots
			// Library" further down. Any code that matches entries by name must use these exact
			// strings.
			AddV7Update(TsFolder.TsName + " ABB Robots Library", updateType, "{560C9273-4C0F-4B69-AD79-46BBDDE8E9CB}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Fanuc Robots Library", updateType, "{A77453F6-4BBA-48AA-B1DF-CC8448A357B5}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Kuka Robots Library", updateType, "{100A31AF-A043-41DF-B32C-B1E3C95450B1}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Staubli Robots Library", updateType, "{FD1950DE-B21E-422D-B638-E6C113AE7646}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Universal Robots Robots Library", updateType, "{3299B2C8-F92A-4EBA-B42A-CEE45848BC54}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });

			// ZalsaNia'Tooling
			AddV7Update(TsFolder.TsName + "'Tooling Kernel", updateType, "{E2F3567B-06A5-4929-94E4-C7E7A5828C26}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// The Tooling group follows the kernel entry above with the same shape: category Cad,
			// platform X86 and the shared kernelExe. Only the name suffix after the apostrophe and
			// the GUID change between the lines.
			AddV7Update(TsFolder.TsName + "'Tooling", updateType, "{37C1F460-B2B2-43AF-A3B8-64C4A083AD8F}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling Meusburger Library", updateType, "{4143F70E-AAA2-4F7B-9E1D-94A8E88F07D6}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling Hasco Library", updateType, "{314145BE-E227-4C81-8E7F-DF948C54EE4B}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling DME Inch Library", updateType, "{D6093246-E1EC-46B5-A871-EFBB8C660F9B}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling Rabourdin Library", updateType, "{5BAA0AFF-2160-414C-A3F5-13E69BC16B96}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling Progressive Library", updateType, "{BDAD5B40-C00B-4E8E-A1EE-E2F62593305F}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling Futaba Library", updateType, "{40B742DC-9799-449A-ADD9-425296758CAA}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling Misumi Library", updateType, "{0E949B45-EB2F-4E6C-A864-A4AA297B1A1D}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling Pedrotti Library", updateType, "{8E1281F2-B629-4465-9380-38755ECED473}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling Polimold Library", updateType, "{D99CED81-CBEA-4C6F-B0AA-77857D0C8699}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling FCPK Library", updateType, "{B413723E-199E-44A3-8EC0-12EE75A2CF62}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling Fibro Library", updateType, "{E359E960-387C-401A-9FF1-F9835CD8A2F1}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling PCS Library", updateType, "{C30495B9-4957-4DF3-B2E6-8863C2F35935}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Tooling MDL Library", updateType, "{54B69787-85D0-4F75-B98E-2867AC874192}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// This is the last Tooling entry. Like the others it still uses UpdateType.Cad; the
			// Cam category only begins with the Cam Kernel entry further down.
			AddV7Update(TsFolder.TsName + "'Tooling DME Europe Library", updateType, "{26085A54-68BA-4B09-A771-4BED75EEAF11}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });

			// ZalsaNia'Bending
			AddV7Update(TsFolder.TsName + "'Bending", updateType, "{EF30A0A1-0FD6-4D92-B4A2-176D78286C48}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });

			// ZalsaNia'Wood
			AddV7Update(TsFolder.TsName + "'Wood", updateType, "{86FBAAE6-AB15-4BF3-B4EE-F7DF0129EC37}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });

			// ZalsaNia'Cam
			AddV7Update(TsFolder.TsName + "'Cam Kernel", updateType, "{4736CE4D-A0A8-41B4-BB95-05F261224D86}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			// From the Cam Kernel entry through the Wood Cam entry, the category argument switches
			// to UpdateType.Cam. Platform and executable stay the same as in the Cad entries.
			AddV7Update(TsFolder.TsName + "'Cam", updateType, "{2E696D46-0BE2-474E-8B78-753C7AA155FB}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			// This call passes kernelExe directly, not wrapped in an array, followed by true, so
			// it reaches a different AddV7Update overload. The same form is used for each "Post
			// Processors Base" entry here and in the Wire and SheetMetal groups.
			AddV7Update(TsFolder.TsName + "'Cam Post Processors Base", updateType, "{90F047A3-07EF-4953-A47E-B6C9586EF619}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, kernelExe, true);
			AddV7Update(TsFolder.TsName + "'Cam CoroPlus", updateType, "{A822710B-1FEE-4ABC-A5A1-070B5BE6A9D8}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Cam Libraries", updateType, "{8BB0165A-80F2-4480-B556-C05BAAE5C848}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Cam Equipments Library", updateType, "{CE927DB4-FCB6-4AB1-A735-2651B3655994}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Cam NC Machines Library", updateType, "{1E60AB63-0195-44DD-9205-FE959143C539}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'Cam Machining Tools Library", updateType, "{CA5C5E3B-E8CE-4C5B-A10B-F17C26AE7191}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			// These five names are string literals, not built from TsFolder.TsName. Changing
			// TsName will not rename them, unlike the entries built from it.
			AddV7Update("ZalsaNia NC Robots Staubli Library", updateType, "{3432189E-64A8-4797-AC8C-A414819E9600}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			AddV7Update("ZalsaNia NC Robots ABB Library", updateType, "{9918E8ED-B224-44F7-A45A-92A389A354BE}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			AddV7Update("ZalsaNia NC Robots Fanuc Library", updateType, "{E3DF8943-F548-4091-B1DD-438809088046}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			AddV7Update("ZalsaNia NC Robots Universal Robots Library", updateType, "{535CF689-8E86-4A12-906E-C097F281925F}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			AddV7Update("ZalsaNia Machining Lang Technik Library", updateType, "{44F0C523-23B0-488B-9796-37CB86AE493A}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });

			// ZalsaNia'Wire
			AddV7Update(TsFolder.TsName + "'Wire", updateType, "{563A9AD3-300C-40BB-819C-33E9FDE6AD37}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			// Wire Post Processors Base uses the single-executable-plus-true form described at the
			// Cam Post Processors Base entry. Its neighbours use the array form.
			AddV7Update(TsFolder.TsName + "'Wire Post Processors Base", updateType, "{31560491-F58E-4775-B910-4E84B3165897}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, kernelExe, true);
			AddV7Update(TsFolder.TsName + "'Wire Libraries", updateType, "{FC4213D2-495F-4A41-BB20-F7EECEA945D7}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });

			// ZalsaNia'SheetMetal
			AddV7Update(TsFolder.TsName + "'SheetMetal", updateType, "{911500E8-81AA-4147-A2D7-D021412278BB}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });
			// SheetMetal Post Processors Base uses the same single-executable-plus-true overload,
			// again with the shared kernelExe.
			AddV7Update(TsFolder.TsName + "'SheetMetal Post Processors Base", updateType, "{FD976332-BB51-4D34-90B0-5A4783988C4A}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, kernelExe, true);
			AddV7Update(TsFolder.TsName + "'SheetMetal Libraries", updateType, "{8B4818E3-D46E-4C00-8154-09266657B179}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });

			// ZalsaNia'WoodCam
			AddV7Update(TsFolder.TsName + "'WoodCam", updateType, "{3B258C26-B17A-4EC6-B94E-8E93063D39CC}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cam, new Executable[] { kernelExe });

			// ZalsaNia'Interop
			AddV7Update(TsFolder.TsName + "'Interop", updateType, "{C56DC815-2B80-4551-9A09-A29697EF9373}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Interop, new Executable[] { kernelExe });
			// Only the Interop entry above passes UpdateType.Interop. This entry and the
			// WorkManager entries below pass UpdateType.Cad, although they sit under the same
			// heading.
			AddV7Update(TsFolder.TsName + "'Audros PLM Link", updateType, "{074049EF-FC24-4E9A-B45A-54E0BD66A201}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'WorkManager", updateType, "{C94518E5-9B0A-4B63-B477-E0A0F1CABAE8}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// The two WorkManager server entries list only the shared kernelExe. They do not have
			// the service Executables with a "7." name suffix that the Pdm Server entry builds.
			AddV7Update(TsFolder.TsName + "'WorkManager Local Server", updateType, "{64ADD8B2-4E82-49E0-9B50-BE7F67807F74}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + "'WorkManager Server", updateType, "{A1252111-2BD8-4F60-93C6-2EF30B2E6442}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });

			// ZalsaNia'Pdm
			AddV7Update(TsFolder.TsName + "'" + TsFolder.TsPdmSrvName + " Server", updateType, "{B781AB2D-AECB-4249-AAE8-DAB08D6E1F36}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[]
			{
					// Service
					new Executable(TsFolder.TsName + "'" + TsFolder.TsPdmSrvName + " Server" , TsFolder.TsServerExeName ,TsFolder.TsName + "'" + TsFolder.TsPdmSrvName + " Server 7." + updateType ) ,
					new Executable(TsFolder.TsName + "'" + TsFolder.TsPdmSrvName + " Server Admin",  TsFolder.TsServerAdminExeName  ) ,
					// Service
				   new Executable(TsFolder.TsName + "'" + TsFolder.TsPdmSrvName + " File Server" , TsFolder.TsFileServerExeName , TsFolder.TsName + "'" + TsFolder.TsPdmSrvName + " File Server 7." + updateType) ,
				   new Executable(TsFolder.TsName + "'" + TsFolder.TsPdmSrvName + " File Server Admin", TsFolder.TsFileServerAdminExeName ) ,
			}
			);

			// This overload takes no platform. Instead it takes two GUID strings, each followed by
			// its own Executable, and then the category. Both Executables here are built from the
			// same folder name and TsPdmExplorerExeName as separate instances.
			AddV7Update(TsFolder.TsName + "'Pdm Explorer", updateType, "{3D0668DE-0EE9-4136-B882-8C1496178C76}", new Executable(TsFolder.TsName + "'Pdm Explorer", TsFolder.TsPdmExplorerExeName), "{29D87D07-5C63-4036-91A9-A3BFF738168A}", new Executable(TsFolder.TsName + "'Pdm Explorer", TsFolder.TsPdmExplorerExeName), UpdateType.Cad);
			// Web Explorer is registered with a name, GUID, platform and category only. This
			// overload supplies no executable list at all.
			AddV7Update(TsFolder.TsName + "'Web Explorer", updateType, "{A1933BB1-79C3-4CC1-ACB8-998FB62A5B93}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad);
			// Viewer uses the same two-GUID form as Pdm Explorer. Each GUID is paired with a fresh
			// Executable built from TsName + "'Viewer" and TsViewerExeName.
			AddV7Update(TsFolder.TsName + "'Viewer", updateType, "{89490E62-113C-42C4-B4AF-738827B1AD5D}", new Executable(TsFolder.TsName + "'Viewer", TsFolder.TsViewerExeName), "{F88F7A45-3F1A-4659-A382-BE24A2AC5BA9}", new Executable(TsFolder.TsName + "'Viewer", TsFolder.TsViewerExeName), UpdateType.Cad);
			// Viewer Pro has its own name and GUID but lists an Executable built from the Viewer
			// folder name and TsViewerExeName. So it points at the same executable file names as
			// the Viewer entry.
			AddV7Update(TsFolder.TsName + "'Viewer Pro", updateType, "{11B6EAD5-6375-4501-8B48-3B74AA8F8830}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { new Executable(TsFolder.TsName + "'Viewer", TsFolder.TsViewerExeName) });
			// Quote lists its own Executable, built from TsName + "'Quote" and TsQuotationExeName,
			// instead of the shared kernelExe.
			AddV7Update(TsFolder.TsName + "'Quote", updateType, "{A4BBF2B4-5EF3-4D64-A9DD-2D5770C213FF}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { new Executable(TsFolder.TsName + "'Quote", TsFolder.TsQuotationExeName) });

			// Materials
			AddV7Update(TsFolder.TsName + " Materials Library", updateType, "{F4391A51-C2DC-493E-A6A3-85EBE1F85BA6}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// The materials entries use the common library shape: category Cad, platform X86 and
			// the shared kernelExe.
			AddV7Update(TsFolder.TsName + " Unstamping Materials Library", updateType, "{026B9D1E-F430-499B-90E9-99D18F00B28B}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });

			// Textures
			AddV7Update(TsFolder.TsName + " Textures Library", updateType, "{B24AF3F4-FB6F-4E6F-A942-957D1C50E301}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// Each texture library entry has the same shape. Only the word before "Textures
			// Library" and the GUID change, so adding one means copying a line with a new name and
			// GUID.
			AddV7Update(TsFolder.TsName + " Brick Textures Library", updateType, "{C0AE6448-E98E-4821-95A8-4442DA56F257}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Concrete Textures Library", updateType, "{4491B992-6791-466A-9CF9-F2C15B7841C5}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Fabric Textures Library", updateType, "{268FF05B-81B2-4126-B256-22DC795DED5B}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Floor Textures Library", updateType, "{A0F91D4E-5190-47AC-B646-CD4E5DFE7FC0}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Industrial Textures Library", updateType, "{D68ECD5A-46A6-4D97-9959-1D0868361241}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Jewelry Textures Library", updateType, "{DE306D75-D3E5-442B-AB56-2789AAA4A391}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// The Jewelry Materials entry sits among the texture entries but uses the identical
			// argument shape. Its grouping has no effect on the call.
			AddV7Update(TsFolder.TsName + " Jewelry Materials Library", updateType, "{77524773-0B99-46FD-9B93-80BA7E163F21}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Stone Textures Library", updateType, "{CFB07300-6295-44B2-8E37-ECD3E782EE99}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Tile Textures Library", updateType, "{37A3C058-E376-42CE-A0B4-5BAD2615E1B5}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Wall Textures Library", updateType, "{8B04B9BD-FC4A-4332-A60B-39F74C22B4AA}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			AddV7Update(TsFolder.TsName + " Wood Textures Library", updateType, "{03B0557F-2493-4E64-97A8-A59A7354A3F6}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
			// Like the NC robot entries, this name is a literal rather than TsFolder.TsName plus a
			// suffix, so it does not follow changes to TsName.
			AddV7Update("ZalsaNia Leather Textures Library", updateType, "{131C5433-2ECB-4189-9EB4-66FDB3CF7F48}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });

			// ZalsaNia'ID
			AddV7Update(TsFolder.TsName + "'ID", updateType, "{8CEE01EB-2080-4E13-96A4-E6C8BEF64D48}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { new Executable(TsFolder.TsName + "'ID", TsFolder.TsIdExeName) });

			// ZalsaNia'Check
			AddV7Update(TsFolder.TsName + "'Check", updateType, "{06DAF01E-8800-4348-A107-6AE50075191A}", ZalsaNia.Deployment.TX.Platform.X86, UpdateType.Cad, new Executable[] { kernelExe });
		}
	}
}
