using System.IO;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Kernel.WX;

namespace ZalsaNia.Deployment.Update.Updates
{
	/// <summary>
	/// Holds the package catalogue for one product release. Each entry pairs a display name with
	/// its installer identifier, category, target platform and the executables or services to
	/// watch.
	/// </summary>
	internal static partial class UpdateStore
	{
		#region V15
		/// <summary>
		/// sx is the minor release number. It is used both as the version passed to every entry and
		/// to build service display names: "7." + sx.ToString() gives "7.15" for sx = 15, so the
		/// Pdm Server service name becomes "ZalsaNia'Pdm Server 7.15". Changing sx therefore
		/// renames those services as well as retargeting every entry.
		/// </summary>
		private static void AddV715Updates()
		{
			// 7.15
			int sx = 15;
			new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);
			// This single X64 ZalsaNia.exe instance is shared by most entries below rather than
			// built anew for each. Anything that changes this object affects every package that
			// refers to it. Packages with their own process, such as ShopFloor, Inspection, Viewer
			// and Quote, build separate Executable objects instead.
			Executable interopExecutable = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);

			// ZalsaNia'Design
			AddV7Update("ZalsaNia'Design", sx, "{256AE2A3-7C2F-459E-B4F3-68CA940B0E37}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia", "ZalsaNia.exe"), new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Local Pdm Server 7." + sx.ToString()), new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"));

			// ZalsaNia'Interop Spatial Kernel
			AddV7Update("ZalsaNia'Interop Spatial Kernel", sx, "{80EE3F39-513D-4B3E-B309-0D1F3020EF25}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Design Libraries
			AddV7Update("ZalsaNia'Design Libraries", sx, "{93C4432E-48AB-4F5D-8B73-F17BC9DF08C1}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Design Vanel Library
			AddV7Update("ZalsaNia'Design Vanel Library", sx, "{1EDAFB08-722B-4F75-A1D9-FF5FD92EE43D}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia Wurth Library
			AddV7Update("ZalsaNia Wurth Library", sx, "{22C80CDB-D1AF-4097-94B6-906CD6323A99}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia Forster Library
			AddV7Update("ZalsaNia Forster Library", sx, "{857DA000-485D-4030-9208-AC5ACCB04853}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia Jansen Library
			AddV7Update("ZalsaNia Jansen Library", sx, "{4AD4925D-1933-4D6E-9DE9-D28712D8E8EA}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia Building Library
			AddV7Update("ZalsaNia Building Library", sx, "{2C8F20CA-31EA-4391-B255-E84F0585FF4D}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia Rp Technik Library
			AddV7Update("ZalsaNia Rp Technik Library", sx, "{D435F0E8-D652-4796-B5B9-9276400DAC1D}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia IFC Libraries
			AddV7Update("ZalsaNia IFC Libraries", sx, "{E4F859A4-AA03-49DD-88E8-DD0FB4A9463E}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia ABB Robots Library
			AddV7Update("ZalsaNia ABB Robots Library", sx, "{C06CF90B-CACA-4481-9A5F-705669F6FB84}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia Fanuc Robots Library
			AddV7Update("ZalsaNia Fanuc Robots Library", sx, "{D70031C8-9276-4175-8351-7F73D7EAB4F5}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia Kuka Robots Library
			AddV7Update("ZalsaNia Kuka Robots Library", sx, "{40C354ED-27A3-4439-B755-2B4C20CA41A5}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia Staubli Robots Library
			AddV7Update("ZalsaNia Staubli Robots Library", sx, "{3C51EC19-BB23-4D0D-BD3E-42A2A554DE29}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia Universal Robots Robots Library
			AddV7Update("ZalsaNia Universal Robots Robots Library", sx, "{2BCBE166-4069-4D19-A7D0-D3F01F509B5A}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia HDRI HAVEN Environments Library
			AddV7Update("ZalsaNia HDRI HAVEN Environments Library", sx, "{43EE62BE-EDB3-4C42-B6ED-451CD3213F65}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Steel Templates
			AddV7Update("ZalsaNia'Steel Templates", sx, "{40EB6834-C37D-4C0A-A9B0-E60861CD34F1}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling Kernel
			AddV7Update("ZalsaNia'Tooling Kernel", sx, "{382F13FC-B840-4013-BDF8-3B5055B809D5}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling
			AddV7Update("ZalsaNia'Tooling", sx, "{EDF9831E-1711-4192-BF22-64C7F7E62571}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling Meusburger Library
			AddV7Update("ZalsaNia'Tooling Meusburger Library", sx, "{C32C3F23-6CCA-439C-A283-470AFCA55E28}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling Hasco Library
			AddV7Update("ZalsaNia'Tooling Hasco Library", sx, "{53D9CC38-B922-4D7E-B150-DF181750DAA0}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling DME Inch Library
			AddV7Update("ZalsaNia'Tooling DME Inch Library", sx, "{1C3152E2-DB03-48D6-921E-BC349361448A}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling Rabourdin Library
			AddV7Update("ZalsaNia'Tooling Rabourdin Library", sx, "{529C376C-2FB6-4F00-8CD8-9E5DB0AF9935}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling Progressive Library
			AddV7Update("ZalsaNia'Tooling Progressive Library", sx, "{8DDD92F8-785C-48B7-AB8E-CCF59005A75C}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling Futaba Library
			AddV7Update("ZalsaNia'Tooling Futaba Library", sx, "{5E2AFBF0-A965-45D8-8C00-3EE71777984E}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling Misumi Library
			AddV7Update("ZalsaNia'Tooling Misumi Library", sx, "{45D631DC-9EC0-45D8-91B2-8646FCF91BE2}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling Pedrotti Library
			AddV7Update("ZalsaNia'Tooling Pedrotti Library", sx, "{7B5E1553-1755-49BB-ACF2-8ABDD83B6F4C}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling Polimold Library
			AddV7Update("ZalsaNia'Tooling Polimold Library", sx, "{D47E1EF7-BB62-4230-8460-1130CB28C68F}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling FCPK Library
			AddV7Update("ZalsaNia'Tooling FCPK Library", sx, "{942EC44F-74D8-4E7A-A62B-D3977917B2AD}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling Fibro Library
			AddV7Update("ZalsaNia'Tooling Fibro Library", sx, "{7BD10749-C699-4CC1-B9AA-21E571C726D3}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling PCS Library
			AddV7Update("ZalsaNia'Tooling PCS Library", sx, "{04591CF5-A526-4523-98E4-BBF4F2C540D5}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling MDL Library
			AddV7Update("ZalsaNia'Tooling MDL Library", sx, "{72149F06-CF5D-4310-8E64-B5D609990375}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Tooling DME Europe Library
			AddV7Update("ZalsaNia'Tooling DME Europe Library", sx, "{ADD61044-5715-46EE-9967-934A5E5DCE80}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Bending
			AddV7Update("ZalsaNia'Bending", sx, "{144F2E09-62E3-466E-AC48-C74D4760BFE8}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Wood
			AddV7Update("ZalsaNia'Wood", sx, "{922E0148-CE44-4F52-BC62-B47E4D9EDB01}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'ShopFloor Server
			AddV7Update("ZalsaNia'ShopFloor Server", sx, "{8135B954-1B11-403A-BFB8-9EE1F314E37E}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'ShopFloor Server", "ZalsaNia.ShopFloor.ServerService.exe"), new Executable("ZalsaNia'ShoFloor Server Admin", "ZalsaNia.ShopFloor.ServerServiceAdmin.exe"));

			// ZalsaNia'ShopFloor Client
			AddV7Update("ZalsaNia'ShopFloor Client", sx, "{553F840A-8C61-4554-B015-336DA575B3E8}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'ShopFloor", "ZalsaNia.ShopFloor.Client.exe"));

			// ZalsaNia'ShopFloor NcEditor
			AddV7Update("ZalsaNia'ShopFloor NcEditor", sx, "{B7635383-9C39-43BC-A3ED-32E51B49CA4E}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'ShopFloor NcEditor", "ZalsaNia.ShopFloor.NcEditor.exe"));

			// ZalsaNia'Cam Kernel
			AddV7Update("ZalsaNia'Cam Kernel", sx, "{7F518F02-0A0B-48E3-9690-E93FA9AE04A0}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Cam
			AddV7Update("ZalsaNia'Cam", sx, "{5845C171-6521-495C-9474-021F1B9887C4}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Cam Post Processors Base
			AddV7Update("ZalsaNia'Cam Post Processors Base", sx, "{C13629D6-0E80-49DC-A633-278E75A0F608}", Platform.X64, UpdateType.Cam, interopExecutable, true);

			// ZalsaNia'Cam CoroPlus
			AddV7Update("ZalsaNia'Cam CoroPlus", sx, "{FA7B6582-9F7D-4012-8E87-94E30E6CAE6B}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Cam Simul
			AddV7Update("ZalsaNia'Cam Simul", sx, "{03962C5B-1979-4A94-A3D8-815F37055834}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Cam Libraries
			AddV7Update("ZalsaNia'Cam Libraries", sx, "{F6E83F2F-32BE-4A11-AE11-03E6CB581BB2}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Cam Equipments Library
			AddV7Update("ZalsaNia'Cam Equipments Library", sx, "{EC78A70F-74E6-44A2-8635-09E231075686}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Cam NC Machines Library
			AddV7Update("ZalsaNia'Cam NC Machines Library", sx, "{DD1CA7FA-50F3-4A6C-B9B8-9578EAFD8BCA}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Cam Machining Tools Library
			AddV7Update("ZalsaNia'Cam Machining Tools Library", sx, "{AF2A6366-7130-4260-AEF6-CFF8B4E72798}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia NC Robots Staubli Library
			AddV7Update("ZalsaNia NC Robots Staubli Library", sx, "{1C1EFE7E-2E13-4F6D-B712-6ADE5C25C6FD}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia NC Robots ABB Library
			AddV7Update("ZalsaNia NC Robots ABB Library", sx, "{ABC57AAA-041F-47D7-B1D3-3519D001493A}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia NC Robots Fanuc Library
			AddV7Update("ZalsaNia NC Robots Fanuc Library", sx, "{146F1989-ED3A-4221-95F5-257F8EE18AF2}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia NC Robots Universal Robots Library
			AddV7Update("ZalsaNia NC Robots Universal Robots Library", sx, "{2E30A74A-9ECD-42FE-A364-2B428AB49353}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia Machining Lang Technik Library
			AddV7Update("ZalsaNia Machining Lang Technik Library", sx, "{297FF03F-D87C-45CE-A145-B093FF043B78}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Wire
			AddV7Update("ZalsaNia'Wire", sx, "{42B4ECC9-0EE9-41F2-A444-0D97185CD5B0}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Wire Post Processors Base
			AddV7Update("ZalsaNia'Wire Post Processors Base", sx, "{1B051B3B-D1FF-438C-8B92-5594E123A15D}", Platform.X64, UpdateType.Cam, interopExecutable, true);

			// ZalsaNia'Wire Libraries
			AddV7Update("ZalsaNia'Wire Libraries", sx, "{6F628B9A-82D9-41C1-B844-35EDB9030E53}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Cam SheetMetal
			AddV7Update("ZalsaNia'Cam SheetMetal", sx, "{33C0624A-FF2C-420D-B06F-FC281AF6A1AB}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'Cam SheetMetal Post Processors Base
			AddV7Update("ZalsaNia'Cam SheetMetal Post Processors Base", sx, "{B76293CA-BC02-454D-808F-55F0B5EBEF1A}", Platform.X64, UpdateType.Cam, interopExecutable, true);

			// ZalsaNia'Cam SheetMetal Libraries
			AddV7Update("ZalsaNia'Cam SheetMetal Libraries", sx, "{D405B18A-6412-439A-ABA4-07F7EAD47117}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'WoodCam
			AddV7Update("ZalsaNia'WoodCam", sx, "{EA40BB44-E620-41F0-80B1-59FF0641E62A}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia Wood Machining Library
			AddV7Update("ZalsaNia Wood Machining Library", sx, "{C03792DF-2BE9-40D6-B90F-8D8707105BD2}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia Wood Machining Tools Library
			AddV7Update("ZalsaNia Wood Machining Tools Library", sx, "{DFC3593B-78DF-4753-85BF-7DF52192FAD2}", Platform.X64, UpdateType.Cam, interopExecutable);

			// ZalsaNia'ShopFloor Cam
			AddV7Update("ZalsaNia'ShopFloor Cam", sx, "{E397F3DA-043D-4E20-8269-91FEA1BF3C1F}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Interop
			AddV7Update("ZalsaNia'Interop", sx, "{A51E70A2-8188-49BC-BE85-A41C65A0DE24}", Platform.X64, UpdateType.Interop, interopExecutable);

			// ZalsaNia'Audros PLM Link
			AddV7Update("ZalsaNia'Audros PLM Link", sx, "{BF054466-CBAC-43E1-914F-319BD6F0C9CA}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Generic PLM Link
			AddV7Update("ZalsaNia'Generic PLM Link", sx, "{1A7795FB-2546-4529-AAA8-A4040BB1BD94}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Teamcenter PLM Link Kernel
			AddV7Update("ZalsaNia'Teamcenter PLM Link Kernel", sx, "{09FB2C1A-4224-421B-A22A-36438D9ECE95}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Teamcenter PLM Link Tc11	
			AddV7Update("ZalsaNia'Teamcenter PLM Link Tc11", sx, "{CE2A4A01-CB8D-4DCB-BE39-608E232C5064}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Teamcenter PLM Link Tc12
			AddV7Update("ZalsaNia'Teamcenter PLM Link Tc12", sx, "{240CC1B5-A1E5-4E8A-AF9F-B9857E83E44C}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'Erp Gateway
			AddV7Update("ZalsaNia'Erp Gateway", sx, "{9704F483-C5C2-49D1-A4D6-06ED0D4D4BDF}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'WorkManager
			AddV7Update("ZalsaNia'WorkManager", sx, "{B500D7D8-B577-45C7-A479-36E237522350}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'PartCosting		
			AddV7Update("ZalsaNia'PartCosting", sx, "{1C2C4F88-3DB4-457E-8529-1BA84533D81B}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'PartCosting", "ZalsaNia.PartCosting.exe"));

			// ZalsaNia'Inspection
			AddV7Update("ZalsaNia'Inspection", sx, "{7A5CFF2D-D1FE-483C-A4C2-B0EAFDCCD847}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'Inspection", "ZalsaNia.Inspection.exe"));
			// Controller and Analyst are registered as separate packages with their own installer
			// identifiers. Each watches its own executable, not ZalsaNia.Inspection.exe, so each
			// is tracked by its own process.
			AddV7Update("ZalsaNia'Inspection Controller", sx, "{4BE1E13D-31C7-4131-9032-89664DD450D3}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'Inspection Controller", "ZalsaNia.Inspection.Controller.exe"));
			// This entry follows the same rule as Controller: its own identifier and only its own
			// executable to watch.
			AddV7Update("ZalsaNia'Inspection Analyst", sx, "{74D5897F-5C6A-4DD2-9F08-593FBD022B65}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'Inspection Analyst", "ZalsaNia.Inspection.Analyst.exe"));

			// ZalsaNia'Pdm Server
			AddV7Update("ZalsaNia'Pdm Server", sx, "{97388BC3-6796-4552-9658-F5D14D4DEF39}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + sx.ToString()), new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"), new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + sx.ToString()), new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe"));

			// ZalsaNia'Pdm Explorer
			AddV7Update("ZalsaNia'Pdm Explorer", sx, "{52FA5119-26DA-4F5B-AF75-C69647059366}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), "{47A104EC-4D45-4016-BB6B-22AB82A67CA5}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), UpdateType.Cad);

			// ZalsaNia'Web Explorer
			AddV7Update("ZalsaNia'Web Explorer", sx, "{8C99E1EA-8CB6-4641-9E54-F515E22BD6F3}", Platform.X64, UpdateType.Cad, null);

			// ZalsaNia'Viewer
			AddV7Update("ZalsaNia'Viewer", sx, "{629CC81B-DB2B-4137-8822-8F5DE39B01CD}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), "{4277137B-AA7A-4447-A340-9A199615B966}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), UpdateType.Cad);
			// Viewer Pro watches the same ZalsaNia.Viewer.exe as the plain Viewer entry above. A
			// running viewer process is therefore shared by both entries. Unlike the Viewer entry,
			// this one has a single X64 identifier rather than the two-identifier overload.
			AddV7Update("ZalsaNia'Viewer Pro", sx, "{9D35385D-08C9-4D20-8032-6F74357FD310}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"));

			// ZalsaNia'Quote
			AddV7Update("ZalsaNia'Quote", sx, "{037FA280-401A-4EB8-9F14-985511901A2F}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"));

			// ZalsaNia Libraries
			AddV7Update("ZalsaNia Materials Library", sx, "{7F2F06B9-45E9-47F2-967F-08EE499C4473}", Platform.X64, UpdateType.Cad, interopExecutable);
			// The library entries from here on are content packages with no process of their own.
			// They all watch the shared ZalsaNia.exe instance, so a running ZalsaNia session
			// counts for every one of them.
			AddV7Update("ZalsaNia Unstamping Materials Library", sx, "{5D100395-E084-4E32-8346-3B5DDF79B74C}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This texture library has no executable of its own and relies on the shared
			// ZalsaNia.exe instance.
			AddV7Update("ZalsaNia Textures Library", sx, "{A169FC28-4A93-4F1F-9A79-66220B2DDD82}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This entry likewise watches only the shared ZalsaNia.exe instance.
			AddV7Update("ZalsaNia Brick Textures Library", sx, "{040EE725-B5FA-4259-8433-3BB0BC4FEAF0}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This entry has the same shared X64 executable and the Cad category as the rest of
			// this group.
			AddV7Update("ZalsaNia Concrete Textures Library", sx, "{60F74F04-790B-4AC0-9250-D75FC3DD1436}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This library is tied to the running ZalsaNia.exe instance, like the other library
			// entries.
			AddV7Update("ZalsaNia Fabric Textures Library", sx, "{2C384A8E-FEDB-4DB6-B4C6-BED58AC59C7E}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This entry shares the interop executable and has no process of its own.
			AddV7Update("ZalsaNia Floor Textures Library", sx, "{433FF406-0D22-4502-A996-E3439EA3EE2B}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This entry shares the same executable, so the updater sees it as in use whenever
			// ZalsaNia.exe runs.
			AddV7Update("ZalsaNia Industrial Textures Library", sx, "{413EC67B-ADAC-433C-AFDF-183353F191B9}", Platform.X64, UpdateType.Cad, interopExecutable);
			// Jewelry textures are registered separately from the jewelry materials below, each
			// with its own identifier.
			AddV7Update("ZalsaNia Jewelry Textures Library", sx, "{B82E35BE-E516-4DC7-B847-F456DE50E233}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This is a materials library distinct from the one registered at the top of this
			// group. Both watch the shared executable.
			AddV7Update("ZalsaNia Jewelry Materials Library", sx, "{7DC17F10-BD54-4930-A7EF-E9291FB59557}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This entry watches the shared ZalsaNia.exe instance.
			AddV7Update("ZalsaNia Stone Textures Library", sx, "{55D2909F-9BB2-4F8F-91DC-BD0EFC00738F}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This entry watches the shared ZalsaNia.exe instance and has the Cad category.
			AddV7Update("ZalsaNia Tile Textures Library", sx, "{22040EF7-79AC-47E6-9EBE-05151ABCF21B}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This entry watches the shared ZalsaNia.exe instance.
			AddV7Update("ZalsaNia Wall Textures Library", sx, "{876CBC68-5E48-49FF-8869-12FF5AE441DF}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This is a texture library, separate from the Wood package and the wood machining
			// libraries registered earlier.
			AddV7Update("ZalsaNia Wood Textures Library", sx, "{2B72FBC0-D56A-489E-8A16-00CED7D7D70C}", Platform.X64, UpdateType.Cad, interopExecutable);
			// This is the last library in this group and watches the same shared executable as the
			// others.
			AddV7Update("ZalsaNia Leather Textures Library", sx, "{9C600F20-2C5E-46CD-A43F-8EC4F151BE55}", Platform.X64, UpdateType.Cad, interopExecutable);

			// ZalsaNia'ID
			AddV7Update("ZalsaNia'ID", sx, "{32546618-E602-4EF9-9D2F-9210740C9A4A}", Platform.X64, UpdateType.Cad, new Executable("ZalsaNia'ID", "ZalsaNia.ID.exe"));

			// ZalsaNia'Check
			AddV7Update("ZalsaNia'Check", sx, "{F222176C-6988-4BE2-90AD-2B577B1B7D4E}", Platform.X64, UpdateType.Cad, interopExecutable);
		}
		#endregion
	}
}
