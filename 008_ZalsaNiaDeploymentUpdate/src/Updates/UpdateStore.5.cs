/*
 * Registers the catalogue of version 7.16 updates. It makes one AddV7Update call per installable
 * package, passing a display name, the minor version, a GUID string, the platform, an UpdateType
 * category and the executables tied to that package. Most entries pass one shared Win64 ZalsaNia
 * Executable object. Server, client and tool packages build their own Executable with a dedicated
 * file name instead. The local majorMinor value goes into every call and into each
 * version-suffixed name built with string.Concat, so changing it moves all entries together. The
 * static import of Platform is what lets Win32 and Win64 appear unqualified in this method.
 */
using ZalsaNia.Deployment.TX;
using static ZalsaNia.Deployment.TX.Platform;

namespace ZalsaNia.Deployment.Update.Updates
{
	internal static partial class UpdateStore
	{
		///////////////////////////////////////////////////////////////////////////
		// Versions 7.16
		private static void AddV716Updates()
		{
			// Version value
			int majorMinor = 16;

			// This is built with Win32, while zalsaNiaExecutableWin64 below is built with Win64.
			// The two differ only in the platform argument.
			Executable zalsaNiaExecutableWin32 = new Executable("ZalsaNia", "ZalsaNia.exe", Win32);
			// This single instance is passed to every entry below that lists
			// zalsaNiaExecutableWin64, so they all share one object rather than each building its
			// own.
			Executable zalsaNiaExecutableWin64 = new Executable("ZalsaNia", "ZalsaNia.exe", Win64);

			//////////////////////////////////////////
			// Design
			// Core
			AddV7Update("ZalsaNia'Design", majorMinor, "{B79C9596-8560-42CD-9D6D-403073CDB46A}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia", "ZalsaNia.exe"),
				new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", string.Concat("ZalsaNia'Local Pdm Server 7.", majorMinor)),
				new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe", true));

			// This Design entry reuses the shared Win64 object, unlike the Design core entry just
			// above. That entry builds its own ZalsaNia.exe instance with no platform argument and
			// also lists the Pdm Server programs. Its server name is built as "ZalsaNia'Local Pdm
			// Server 7." plus 16, giving "ZalsaNia'Local Pdm Server 7.16".
			AddV7Update("ZalsaNia'Interop Spatial Kernel", majorMinor, "{6AE9BE85-82B0-4400-B953-4686BDAD1B15}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Names ZalsaNia.Diagnostics.exe rather than the shared ZalsaNia executable.
			AddV7Update("ZalsaNia'Diagnostics", majorMinor, "{0C57640F-4CB0-4E2F-A6BF-E9774E2419F3}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'Diagnostics", "ZalsaNia.Diagnostics.exe"));

			// Libraries
			// Core
			AddV7Update("ZalsaNia'Design Libraries", majorMinor, "{D6DAB8D6-59E0-426C-84AF-7C5790AFA2CB}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// From here on, the Design library calls differ only in display name and GUID literal.
			// The platform (Win64), the category (Cad) and the shared executable stay the same. A
			// new library is added by copying one call and giving it a new GUID.
			AddV7Update("ZalsaNia'Design Vanel Library", majorMinor, "{061956E8-5387-4C9C-AAC8-468FA374591D}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// These library names use a space after ZalsaNia instead of the apostrophe used by the
			// core products. The name string is passed exactly as written.
			AddV7Update("ZalsaNia Wurth Library", majorMinor, "{7B01A4FF-D2B3-4EFB-9F2E-E1F05C18CF7F}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Forster Library", majorMinor, "{4F9336BC-8251-4648-9E8A-B4927D05FAEA}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Like its neighbours, this call passes exactly one executable, the shared instance,
			// after the category argument.
			AddV7Update("ZalsaNia Jansen Library", majorMinor, "{059453BC-A59F-4099-B537-907A85951219}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Building Library", majorMinor, "{F18E605F-745B-4557-98BD-7F4A8B1B5943}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Rp Technik Library", majorMinor, "{64EA7B9A-9158-42AE-8A25-D5D5BF34F448}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// The plural in the name still maps to a single package: one GUID and one executable.
			AddV7Update("ZalsaNia IFC Libraries", majorMinor, "{D618F729-F566-4668-92FC-36CDF2B2AA45}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// The robot libraries in this Design block are filed as Cad. The NC Robots libraries
			// under Cam further down are separate packages, each with its own GUID and the Cam
			// category.
			AddV7Update("ZalsaNia ABB Robots Library", majorMinor, "{04D5659B-4AFE-4145-AD01-463F01FE5296}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Fanuc Robots Library", majorMinor, "{E6C66118-6945-40DD-838C-D494954473EC}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Kuka Robots Library", majorMinor, "{EBE3AFD1-A7F1-4B69-8A9D-8000D33DEF72}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Staubli Robots Library", majorMinor, "{779A929F-EC0D-4C22-ACE8-9886ED70323A}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// The display name is used as it stands; nothing in this method derives it from other
			// values.
			AddV7Update("ZalsaNia Universal Robots Robots Library", majorMinor, "{00D91371-2C37-4800-ACBF-444E8BC0D03E}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Environment and rendering-material libraries follow the same Win64, Cad,
			// shared-executable shape as the part libraries above.
			AddV7Update("ZalsaNia HDRI HAVEN Environments Library", majorMinor, "{33EED5B1-D7E7-4E16-9E66-5FDA84C75EA8}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Rendering Materials Library", majorMinor, "{A7B74727-1E49-4261-8E37-52A836715B98}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Steel Templates uses the apostrophe form of the name, like the core Design products,
			// but is otherwise registered exactly like a library.
			AddV7Update("ZalsaNia'Steel Templates", majorMinor, "{831B145A-E777-4D5B-803C-C3162EE2002A}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Tooling
			AddV7Update("ZalsaNia'Tooling Kernel", majorMinor, "{CAF90C0B-3CB7-43E3-B63B-EE4683D44406}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Tooling entries follow the same pattern as the Design libraries: Win64, Cad, and the
			// shared ZalsaNia executable.
			AddV7Update("ZalsaNia'Tooling", majorMinor, "{17896EE3-F6BA-4558-B271-7FD4432D8A07}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Each tooling library is its own package with its own GUID, so any one of them can be
			// added or removed here without touching the Tooling kernel or main Tooling entries.
			AddV7Update("ZalsaNia'Tooling Meusburger Library", majorMinor, "{FEFC2A4A-FE92-482C-8A71-183FB9E18768}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Tooling Hasco Library", majorMinor, "{E482940D-DF03-4F0E-A931-D2FF9DFBF977}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// DME appears twice in this block, as Inch here and as Europe at the end. They are two
			// packages with different GUIDs.
			AddV7Update("ZalsaNia'Tooling DME Inch Library", majorMinor, "{DDB150A9-5DB6-43E2-8849-3C485A7F5405}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Tooling Rabourdin Library", majorMinor, "{B6283119-250A-4EFD-B77A-3DB474514CC2}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Tooling Progressive Library", majorMinor, "{15782D93-5DBC-477F-BFF5-5C244362F8A0}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Tooling Futaba Library", majorMinor, "{0CE684BB-1678-426B-8B10-B55822833A44}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// All tooling entries stay on UpdateType.Cad. Only the Cam block below switches
			// category.
			AddV7Update("ZalsaNia'Tooling Misumi Library", majorMinor, "{07B62B46-8FE5-4A00-9B45-FBFD9FAC4E44}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Tooling Pedrotti Library", majorMinor, "{B1373D60-6560-4C65-8B71-376F05441B75}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Tooling Polimold Library", majorMinor, "{584527C6-FEBF-4B2B-AAB6-E6C75634B356}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Tooling FCPK Library", majorMinor, "{188CAAEE-8A45-4429-89F0-3B0DA97EF4CA}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Tooling Fibro Library", majorMinor, "{BE80BC9A-1E27-44F8-BA19-7DA9A57F138D}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Tooling PCS Library", majorMinor, "{092D5C0B-892A-4B87-872C-527AB561DC8E}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Tooling MDL Library", majorMinor, "{CC2CB2C5-39AD-4964-97F5-6129AF29828D}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// This is the last tooling library. The Bending and Wood entries that follow use the
			// same arguments, so the category does not change at the "More tools" heading.
			AddV7Update("ZalsaNia'Tooling DME Europe Library", majorMinor, "{83EBBA99-7873-4D94-B6F4-95F320CC4946}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// More tools
			// Bending
			AddV7Update("ZalsaNia'Bending", majorMinor, "{F9AB1C24-185B-48A6-83C0-007C121CB50A}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Wood
			AddV7Update("ZalsaNia'Wood", majorMinor, "{45899778-76BE-4D30-8A20-D20B719EBB48}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Shop floor
			AddV7Update("ZalsaNia'ShopFloor Server", majorMinor, "{F8537A0B-7F84-448E-A5F5-4219F7EED501}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'ShopFloor Server", "ZalsaNia.ShopFloor.ServerService.exe"),
				new Executable("ZalsaNia'ShoFloor Server Admin", "ZalsaNia.ShopFloor.ServerServiceAdmin.exe", true));

			// Client and NcEditor each name their own executable rather than the shared ZalsaNia
			// one, so only that program is listed for these updates.
			AddV7Update("ZalsaNia'ShopFloor Client", majorMinor, "{F227CC43-9DC9-4145-A2DA-A2C4555D86BB}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'ShopFloor", "ZalsaNia.ShopFloor.Client.exe"));

			// Each entry's list of executables is independent. Updating the NcEditor lists only
			// ZalsaNia.ShopFloor.NcEditor.exe, not the server or client programs.
			AddV7Update("ZalsaNia'ShopFloor NcEditor", majorMinor, "{1B3FA176-75FA-4DE5-82A8-E645B609FB38}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'ShopFloor NcEditor", "ZalsaNia.ShopFloor.NcEditor.exe"));

			// Cam
			// Core
			AddV7Update("ZalsaNia'Cam Kernel", majorMinor, "{82548AF9-940D-4E9D-9BBA-D996E505D3AF}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// The Cam core entries differ from the Design ones only in the category argument,
			// UpdateType.Cam. They keep Win64 and the shared executable.
			AddV7Update("ZalsaNia'Cam", majorMinor, "{854C34A3-C3DC-4F81-88A1-B68DD01E8933}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// Post processors
			AddV7Update("ZalsaNia'Cam Post Processors Base", majorMinor, "{82B7D1FA-BA72-41A0-8296-B03322E15FB5}", Win64, UpdateType.Cam, zalsaNiaExecutableWin64, true);

			// The Post Processors Base call just above adds a trailing true after the executable.
			// CoroPlus and Simul use the shorter form without that flag, so the flag is set per
			// entry and not per section.
			AddV7Update("ZalsaNia'Cam CoroPlus", majorMinor, "{8B703173-A957-4BB9-A9BD-23F1AA1713F0}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Cam Simul", majorMinor, "{2AE06297-4BBB-4210-A9D5-5F6897265AFF}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// Libraries
			AddV7Update("ZalsaNia'Cam Libraries", majorMinor, "{7F6EF24C-F686-4A04-92B0-01FF44954DDD}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// The Cam libraries list the shared ZalsaNia executable and no program of their own.
			AddV7Update("ZalsaNia'Cam Equipments Library", majorMinor, "{205996C2-5809-4976-A8BA-B9999C892D2A}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Cam NC Machines Library", majorMinor, "{7967DA8A-2CBD-484D-A5A3-92F9DC807E26}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// Machining tools are registered here under Cam. The Wood Machining Tools library
			// further down is a separate package.
			AddV7Update("ZalsaNia'Cam Machining Tools Library", majorMinor, "{5BECBA0B-B485-4078-ABE7-E4E6D3A06B2D}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// The NC Robots libraries are filed as Cam, while the robot libraries in the Design
			// block are Cad. The brand in the name does not decide the category; the UpdateType
			// argument does.
			AddV7Update("ZalsaNia NC Robots Staubli Library", majorMinor, "{DD4C4550-27DB-41AC-BCC2-D383B25C59FD}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia NC Robots ABB Library", majorMinor, "{398DFC5D-A6B7-420B-B627-01C12A2CF4D1}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia NC Robots Fanuc Library", majorMinor, "{D29496D0-BAB8-45C0-BFBC-BFBC057DF04F}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// Each robot vendor gets a separate call with its own GUID, so vendors can be shipped
			// independently.
			AddV7Update("ZalsaNia NC Robots Universal Robots Library", majorMinor, "{2C133630-FEF1-4E01-8EF8-935E757836CF}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// This is the last general Cam library. The Wire, SheetMetal and Wood Cam groups after
			// it each repeat the same pattern: a main entry, a Post Processors Base entry with the
			// trailing true where one exists, and a Libraries entry.
			AddV7Update("ZalsaNia Machining Lang Technik Library", majorMinor, "{56FE902E-F57B-402D-9B17-4309C1B8A4E4}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// More tools
			// Wire Cam
			AddV7Update("ZalsaNia'Wire", majorMinor, "{A4DB4122-9F57-4E0A-A001-4C346DE20DE6}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// Post processors
			AddV7Update("ZalsaNia'Wire Post Processors Base", majorMinor, "{D181B943-4F24-4938-A0B8-E2E3513F76BC}", Win64, UpdateType.Cam, zalsaNiaExecutableWin64, true);

			// Libraries
			AddV7Update("ZalsaNia'Wire Libraries", majorMinor, "{4FADFCC2-6999-4A54-94E1-165B83A74263}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// Cam SheetMetal
			AddV7Update("ZalsaNia'Cam SheetMetal", majorMinor, "{5101B81C-4FB5-414C-B543-7E9B1017AB93}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// Post processors
			AddV7Update("ZalsaNia'Cam SheetMetal Post Processors Base", majorMinor, "{1181085E-1438-484B-AB47-C09931791683}", Win64, UpdateType.Cam, zalsaNiaExecutableWin64, true);

			// Libraries
			AddV7Update("ZalsaNia'Cam SheetMetal Libraries", majorMinor, "{07A664D8-403C-40A9-A029-E6949426B872}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// Wood Cam
			AddV7Update("ZalsaNia'WoodCam", majorMinor, "{784E3239-9C84-492B-A644-88D15A4C6AB2}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// Libraries
			AddV7Update("ZalsaNia Wood Machining Library", majorMinor, "{DCC0F20F-86B4-4FC2-89B6-35278FC483D2}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// This is the last shared-executable Cam entry. The Cam Operator entry below names its
			// own ZalsaNia.Cam.NC.Operator.exe instead.
			AddV7Update("ZalsaNia Wood Machining Tools Library", majorMinor, "{5E7996C2-CEF3-4141-A8EE-86094D0A4880}", Win64, UpdateType.Cam,
				zalsaNiaExecutableWin64);

			// Cam Operator
			AddV7Update("ZalsaNia'Cam Operator", majorMinor, "{4130FEE3-A8C8-4690-BBB9-C28881304CCD}", Win64, UpdateType.Cam,
				new Executable("ZalsaNia'Cam Operator", "ZalsaNia.Cam.NC.Operator.exe"));

			//////////////////////////////////////////
			// Interop
			// Core
			AddV7Update("ZalsaNia'Interop", majorMinor, "{C97CA261-027B-4BAB-BFF0-D9F37B8870FF}", Win64, UpdateType.Interop,
				zalsaNiaExecutableWin64);

			// The category comes from the UpdateType argument, not from the section heading. Only
			// the ZalsaNia'Interop entry above uses UpdateType.Interop; this link and the entries
			// after it in this section are filed as Cad.
			AddV7Update("ZalsaNia'Audros PLM Link", majorMinor, "{ABF8880F-5552-4005-A54F-68E82D80E25A}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// The PLM links differ only in name and GUID. All are Cad with the shared executable.
			AddV7Update("ZalsaNia'Generic PLM Link", majorMinor, "{36536B0F-ED88-4814-97A5-A74797C51D60}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// The Teamcenter link is split into a kernel package plus one package per Tc11 and
			// Tc12 variant. Each is a separate call with its own GUID.
			AddV7Update("ZalsaNia'Teamcenter PLM Link Kernel", majorMinor, "{581D37E4-F86C-46A2-B7AC-45CAA8787834}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia'Teamcenter PLM Link Tc11", majorMinor, "{45FFDDED-8E2C-4A9E-BDDB-CC5A1350CBAE}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Supporting another variant means adding a call with a new GUID next to this one. The
			// kernel entry stays as it is.
			AddV7Update("ZalsaNia'Teamcenter PLM Link Tc12", majorMinor, "{656A2D3B-5476-4130-9BE6-AD227EC1E269}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Despite its name, the gateway is filed as Cad in the Interop section, not as
			// UpdateType.Erp like the Erp section below.
			AddV7Update("ZalsaNia'Erp Gateway", majorMinor, "{FC070007-EF06-459C-8556-305DEC764040}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// WorkManager lists the shared ZalsaNia executable and not a dedicated program.
			AddV7Update("ZalsaNia'WorkManager", majorMinor, "{69C970D5-474B-42FF-8181-4DCC787098A1}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// From PartCosting on, this section's entries build their own Executable with a
			// dedicated file name instead of reusing the shared instance.
			AddV7Update("ZalsaNia'PartCosting", majorMinor, "{73F80F98-23D7-4B81-934A-3C5A6A5F9D82}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'PartCosting", "ZalsaNia.PartCosting.exe"));

			// This call and the Controller and Analyst calls below name three different programs.
			// Each package lists only its own executable.
			AddV7Update("ZalsaNia'Inspection", majorMinor, "{90DC5AA3-709A-4C9E-8DEF-0174E767FBC7}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'Inspection", "ZalsaNia.Inspection.exe"));

			// Names ZalsaNia.Inspection.Controller.exe, which is distinct from the plain
			// Inspection executable above.
			AddV7Update("ZalsaNia'Inspection Controller", majorMinor, "{437174F1-F63E-4732-A6C0-A3D09A9C99CE}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'Inspection Controller", "ZalsaNia.Inspection.Controller.exe"));

			// Analyst is the third inspection program. It has its own GUID and file name, separate
			// from Inspection and Inspection Controller.
			AddV7Update("ZalsaNia'Inspection Analyst", majorMinor, "{5C72074E-BAF4-4CC1-8968-232AB138A481}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'Inspection Analyst", "ZalsaNia.Inspection.Analyst.exe"));

			//////////////////////////////////////////
			// Erp
			// Core
			AddV7Update("ZalsaNia'Erp Server", majorMinor, "{B9625797-092A-49EF-8B90-A45783E53745}", Win64, UpdateType.Erp,
				new Executable("ZalsaNia'Erp Server", "ZalsaNia.Erp.ServerService.exe", string.Concat("ZalsaNia'Erp Server 7.", majorMinor)),
				new Executable("ZalsaNia'Erp Server Lock Management", "ZalsaNia.Erp.LockServiceAdmin.exe"),
				new Executable("ZalsaNia'Erp Server Management", "ZalsaNia.Erp.ServerServiceAdmin.exe", true));

			// This is filed as UpdateType.Erp and names ZalsaNia.Erp.Quote.exe. It is separate
			// from the ZalsaNia'Quote entry further down, which is Cad and names
			// ZalsaNia.Quote.exe.
			AddV7Update("ZalsaNia'Erp Quote", majorMinor, "{C58436D0-3D3A-499F-8E48-A1BBE43F5626}", Win64, UpdateType.Erp,
				new Executable("ZalsaNia'Erp Quote", "ZalsaNia.Erp.Quote.exe"));

			// Like the other Erp entries, this one names a dedicated program instead of the shared
			// ZalsaNia executable.
			AddV7Update("ZalsaNia'Erp CostDesigner", majorMinor, "{48FDA722-33E0-45E5-812A-AA7458EE7DAD}", Win64, UpdateType.Erp,
				new Executable("ZalsaNia'Erp CostDesigner", "ZalsaNia.Erp.CostDesigner.exe"));

			//////////////////////////////////////////
			// Core Suite
			// Core
			AddV7Update("ZalsaNia'Pdm Server", majorMinor, "{DC2FA46B-0534-47DF-AEE6-DEF6C6762DFB}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", string.Concat("ZalsaNia'Pdm Server 7.", majorMinor)),
				new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe", true));

			// Explorers
			AddV7Update("ZalsaNia'Pdm Explorer", majorMinor, "{6A584185-5652-4D42-8698-D745AE76837D}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"),
				"{79D31B58-6760-4B88-9984-17B846FF4ED1}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), UpdateType.Cad);

			// This is the only call that passes null in the executable position. How null is
			// handled is up to AddV7Update, so check that method before adding an executable here
			// or copying the pattern.
			AddV7Update("ZalsaNia'Pdm Web Explorer", majorMinor, "{14833E38-FAA4-46BA-B416-B74C7A99D324}", Win64, UpdateType.Cad, null);

			// Like Pdm Explorer above, this call uses the overload that takes two GUID/executable
			// pairs and no platform argument. The two Executable objects are separate instances
			// with the same name and file.
			AddV7Update("ZalsaNia'Viewer", majorMinor, "{648B820D-8266-4236-8451-E8FAC6FB3A21}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
				"{E03508BF-BAEF-41DE-8F12-A67DC4493FE4}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), UpdateType.Cad);

			// Viewer Pro lists the same ZalsaNia.Viewer.exe as the Viewer entry above, so updating
			// either one affects that same program.
			AddV7Update("ZalsaNia'Viewer Pro", majorMinor, "{BE59ADF7-5982-4BAF-9A8B-265CF848A186}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"));

			// This ZalsaNia.Quote.exe entry is Cad. It is distinct from the Erp Quote entry, which
			// has another GUID and another program.
			AddV7Update("ZalsaNia'Quote", majorMinor, "{5F44DA34-E515-4725-AF5C-0EB64E7E1B63}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"));

			//////////////////////////////////////////
			// Libraries
			AddV7Update("ZalsaNia Materials Library", majorMinor, "{F7AB1B6A-6DEC-47B5-8DF5-30D96655C80F}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// All library and texture entries in this block list only the shared Win64 ZalsaNia
			// executable.
			AddV7Update("ZalsaNia Unstamping Materials Library", majorMinor, "{92384CB1-D62F-44AB-85AB-043841D83DE4}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// The texture libraries repeat the Materials Library arguments and change only the
			// name and GUID.
			AddV7Update("ZalsaNia Textures Library", majorMinor, "{68F4CEAA-A6B6-4561-89A2-8D25C7774284}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Brick Textures Library", majorMinor, "{74B17E5C-E651-4203-B18A-5E0C6D394ABE}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Concrete Textures Library", majorMinor, "{EDE09A2E-151E-4FE4-A823-31A5C062BE15}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Fabric Textures Library", majorMinor, "{553026CB-5792-48FD-9CE2-ABAA947B54B4}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// Material and texture libraries stay in one block, all using the Cad category.
			AddV7Update("ZalsaNia Floor Textures Library", majorMinor, "{DB7868C2-2112-4CD0-8458-02C70544BB92}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Industrial Textures Library", majorMinor, "{001410F9-8215-43F2-BA9D-A3ED0A2C80DA}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Jewelry Textures Library", majorMinor, "{B231170E-C981-439C-964F-C1FD088B2924}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// This Jewelry entry is a materials library, separate from the Jewelry Textures entry
			// just above. Each has its own GUID.
			AddV7Update("ZalsaNia Jewelry Materials Library", majorMinor, "{72F38B29-1F42-4B38-B36F-843121FB6901}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Stone Textures Library", majorMinor, "{61BF6A13-9931-4564-87EE-3972BEA965C4}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Tile Textures Library", majorMinor, "{6C894A17-8F59-4B63-892C-08753CEE1B07}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Wall Textures Library", majorMinor, "{E70751E8-D82D-4920-8674-38CD532AC721}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			AddV7Update("ZalsaNia Wood Textures Library", majorMinor, "{032F55F6-5E32-4D2B-B394-FA37280CEE1A}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			// This is the last texture library. The ID and Check entries below close the method,
			// ID with its own ZalsaNia.ID.exe and Check with the shared executable.
			AddV7Update("ZalsaNia Leather Textures Library", majorMinor, "{E45A1C7C-91AD-4254-A17B-535F779D8733}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);

			//////////////////////////////////////////
			// Docufactory
			AddV7Update("ZalsaNia'ID", majorMinor, "{650B53DA-A0DC-4819-9539-288CB0E3E2F8}", Win64, UpdateType.Cad,
				new Executable("ZalsaNia'ID", "ZalsaNia.ID.exe"));

			//////////////////////////////////////////
			// Check
			AddV7Update("ZalsaNia'Check", majorMinor, "{1F951F40-276F-4E7C-8908-189DECE3843A}", Win64, UpdateType.Cad,
				zalsaNiaExecutableWin64);
		}
	}
}
