/*
 * Builds the table of update entries for release 18 of the version 7 product line by registering,
 * in one fixed sequence, one entry per installable product or library. Each entry passes
 * AddV7Update a display name, the release number, a braced GUID-format identifier, an update type
 * (Cad, Cam, Interop or Erp) and the executables tied to that product. Most entries share one x64
 * executable object built at the start of the method. A few entries instead create their own
 * executables, some carrying a service name that ends in "7." plus the release, or an inToKill
 * flag.
 */
using ZalsaNia.Deployment.TX;

namespace ZalsaNia.Deployment.Update.Updates
{
    ///<summary>
    /// Table of all existing updates.
    ///</summary>
    internal static partial class UpdateStore
    {
		/// <summary>
		/// Runs straight through with no branching, calling AddV7Update once per product in source
		/// order. Section headers repeat (Cad appears four times), so the UpdateType argument, not
		/// the nearest header, decides each entry's type. Two call shapes are used: Platform
		/// followed by type and executables (one, several, an array, or null), and for Pdm Explorer
		/// and Viewer a form with two identifiers, each paired with an executable, and the type
		/// last with no Platform. The three Post Processors Base entries pass a trailing true after
		/// the shared executable.
		/// </summary>
		private static void AddV718Updates()
		{
			// The release number passed to every registration in this method. It also forms the
			// suffix of each service name built here, as "7." + release. With 18 this gives
			// "7.18", so the Erp service name becomes "ZalsaNia'Erp Server 7.18". Changing this
			// value changes every registered release and every service name together.
			// Registrations for another release belong in their own method rather than under a
			// changed value here.
			const int release = 18;

			// Platform
			Executable zalsaNiaX86Executable = new Executable( "ZalsaNia", "ZalsaNia.exe", Platform.x86 );
			// Most registrations below reuse this instance, so editing its name, file or platform
			// changes what each of those entries receives. It matches the x86 instance above
			// except for Platform.x64. ZalsaNia'Design builds its own ZalsaNia.exe executable
			// without a platform argument instead of using this one.
			Executable zalsaNiaX64Executable = new Executable( "ZalsaNia", "ZalsaNia.exe", Platform.x64 );

			///////////////////////////
			// CAD product
			///////////////////////////

			// ZalsaNia'Design 
			AddV7Update( "ZalsaNia'Design", release, "{6A174E13-6DB0-4A3C-BE6B-FC3B4B139716}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia", "ZalsaNia.exe" )
				, new Executable( "ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Local Pdm Server 7." + release.ToString() )
				, new Executable( "ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe", inToKill: true ) );

			// ZalsaNia'Interop Spatial Kernel
			AddV7Update( "ZalsaNia'Interop Spatial Kernel", release, "{584582AE-3923-4870-9D67-CF696F9F25B7}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Diagnostics
			AddV7Update( "ZalsaNia'Diagnostics", release, "{1F52AACA-129F-4C72-9979-240B28FA2FE3}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Diagnostics", "ZalsaNia.Diagnostics.exe" ) );

			// ZalsaNia'Design Libraries
			AddV7Update( "ZalsaNia'Design Libraries", release, "{92E7437D-4A48-40CD-A7B1-53498D5B8B1D}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Design Vanel Library
			AddV7Update( "ZalsaNia'Design Vanel Library", release, "{8AE9D49D-B152-44FF-A14D-45B1C84FA796}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Wurth Library
			AddV7Update( "ZalsaNia Wurth Library", release, "{B1705AD2-8F22-456A-87F0-E7FA2443315D}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Forster Library
			AddV7Update( "ZalsaNia Forster Library", release, "{F5F811B9-7392-44F6-BFB4-C94684EC1E82}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Jansen Library
			AddV7Update( "ZalsaNia Jansen Library", release, "{0A88CD7C-942B-4DC7-BA08-A379E2ACD1A1}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Building Library
			AddV7Update( "ZalsaNia Building Library", release, "{347AD18D-2A95-495B-B7D7-3B13CE1FC878}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Rp Technik Library
			AddV7Update( "ZalsaNia Rp Technik Library", release, "{440D0185-1BCC-4507-9B40-4DD9D8ABBFB3}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia IFC Libraries
			AddV7Update( "ZalsaNia IFC Libraries", release, "{BCBD93B2-67DF-47C4-9B08-EC41857EC42B}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia ABB Robots Library
			AddV7Update( "ZalsaNia ABB Robots Library", release, "{E08D6E35-6D37-4F81-B01F-F48610F33CA9}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Fanuc Robots Library
			AddV7Update( "ZalsaNia Fanuc Robots Library", release, "{7EA5AC92-028F-4991-8BDA-036D8038CE46}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Kuka Robots Library
			AddV7Update( "ZalsaNia Kuka Robots Library", release, "{268F156B-CCE9-465E-B4CF-9AE0175363A9}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Staubli Robots Library
			AddV7Update( "ZalsaNia Staubli Robots Library", release, "{B1EC628C-5C66-4BF0-9B40-FE63B3FE5D62}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Universal Robots Robots Library
			AddV7Update( "ZalsaNia Universal Robots Robots Library", release, "{B53CFA97-918F-40A7-AFD7-75E2ACDE4212}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia HDRI HAVEN Environments Library
			AddV7Update( "ZalsaNia HDRI HAVEN Environments Library", release, "{452AAD2D-82EA-4647-A7D0-ABD853757F41}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Rendering Materials Library
			AddV7Update( "ZalsaNia Rendering Materials Library", release, "{279F8373-40E5-490C-B424-6ADD4A25455D}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia - Decorative Components Library
			AddV7Update( "ZalsaNia - Decorative Components Library", release, "{CA6EBD1B-7758-4B01-8584-0D4B4021F881}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia JK Technic Library
			AddV7Update( "ZalsaNia JK Technic Library", release, "{4B91986E-7320-47AF-A32B-2ADC7BEC5A16}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Locinox Library
			AddV7Update( "ZalsaNia Locinox Library", release, "{812948C5-BBA5-43C1-B191-24F597A45E1C}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Steel Templates
			AddV7Update( "ZalsaNia'Steel Templates", release, "{EF982D3E-0C80-4B42-8898-500BC5BD3052}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling Kernel
			AddV7Update( "ZalsaNia'Tooling Kernel", release, "{3D9C34F8-3B18-4F6F-93F2-057EC338135F}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling
			AddV7Update( "ZalsaNia'Tooling", release, "{B1366AA1-1CBB-4C66-90F7-97CF5E935D76}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling Meusburger Library
			AddV7Update( "ZalsaNia'Tooling Meusburger Library", release, "{BF3173EB-0138-48DC-AA14-AAC774130AD5}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling Hasco Library
			AddV7Update( "ZalsaNia'Tooling Hasco Library", release, "{FB11A015-35F1-44B4-A766-28C7FCB6B4EE}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling DME Inch Library
			AddV7Update( "ZalsaNia'Tooling DME Inch Library", release, "{20C1B7CB-3A43-48D5-A9D2-DC71103458E5}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling Rabourdin Library
			AddV7Update( "ZalsaNia'Tooling Rabourdin Library", release, "{06792019-3B8A-4B2E-9E90-FDCBD1DB65E6}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling Progressive Library
			AddV7Update( "ZalsaNia'Tooling Progressive Library", release, "{B1F21B40-912D-444D-B82C-22498F7DEE1C}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling Futaba Library
			AddV7Update( "ZalsaNia'Tooling Futaba Library", release, "{07C3ED94-FDBB-4CDB-8C59-E4786FB42EEA}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling Misumi Library
			AddV7Update( "ZalsaNia'Tooling Misumi Library", release, "{2232A50E-8DD4-4B56-AAD6-284DB85FC2AB}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling Pedrotti Library
			AddV7Update( "ZalsaNia'Tooling Pedrotti Library", release, "{CF04F9B2-1D1D-46CC-8B1F-5E3F97E2D026}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling Polimold Library
			AddV7Update( "ZalsaNia'Tooling Polimold Library", release, "{453E0C83-62AD-46FE-929C-AE26FFF27D40}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling FCPK Library
			AddV7Update( "ZalsaNia'Tooling FCPK Library", release, "{EA793C92-EEA1-4E2C-9942-A0E39CAC42D4}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling Fibro Library
			AddV7Update( "ZalsaNia'Tooling Fibro Library", release, "{E03E0CE8-22A4-420B-8D02-8B4B553B6DE6}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling PCS Library
			AddV7Update( "ZalsaNia'Tooling PCS Library", release, "{6E1537EB-BA50-4BCB-ABFD-FDB7BB67ED4E}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling MDL Library
			AddV7Update( "ZalsaNia'Tooling MDL Library", release, "{747D12FA-42E9-464C-9E80-4D7F96182E9E}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Tooling DME Europe Library
			AddV7Update( "ZalsaNia'Tooling DME Europe Library", release, "{5A6F192B-9306-47B7-BE43-9A6ED238B712}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Bending
			AddV7Update( "ZalsaNia'Bending", release, "{A05C4DA6-53A0-4E68-BE35-581FAC6054D7}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Wood
			AddV7Update( "ZalsaNia'Wood", release, "{2E2A5A7A-F166-45E3-BC48-6BB2357BD858}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Wood Cabinets Library
			AddV7Update( "ZalsaNia Wood Cabinets Library", release, "{46D0D7AE-3602-40EF-94A3-BD78CE99CB34}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'ShopFloor Server
			AddV7Update( "ZalsaNia'ShopFloor Server", release, "{67712CD5-6D91-40BB-8E3E-F109CF2E239B}", Platform.x64, UpdateType.Cad
				, new Executable[]
					{
					new Executable( "ZalsaNia'ShopFloor Server", "ZalsaNia.ShopFloor.ServerService.exe" ),
					new Executable( "ZalsaNia'ShoFloor Server Admin", "ZalsaNia.ShopFloor.ServerServiceAdmin.exe", inToKill: true )
					} );

			// ZalsaNia'ShopFloor Client
			AddV7Update( "ZalsaNia'ShopFloor Client", release, "{84571A28-E25A-478D-9085-F7A32CFD7C6E}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'ShopFloor", "ZalsaNia.ShopFloor.Client.exe" ) );

			// ZalsaNia'ShopFloor NcEditor
			AddV7Update( "ZalsaNia'ShopFloor NcEditor", release, "{3FEF85F0-A573-4438-B551-2E6C678A110B}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'ShopFloor NcEditor", "ZalsaNia.ShopFloor.NcEditor.exe" ) );

			// ZalsaNia'ShopFloor Tool Templates Library
			AddV7Update( "ZalsaNia'ShopFloor Tool Templates Library", release, "{978379E8-ADC5-4146-A4E9-97CC1E36D81E}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Virtual
			AddV7Update( "ZalsaNia'Virtual", release, "{53179019-6F6D-462F-9FAF-E8C8B97AB6D3}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Virtual", "ZalsaNia.Virtual.exe" ) );

			// ZalsaNia'Virtual Libraries
			AddV7Update( "ZalsaNia'Virtual Libraries", release, "{516852C5-EDC8-4936-A7E5-CF6F53CEDBA0}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Virtual", "ZalsaNia.Virtual.exe" ) );

			// ZalsaNia'Virtual Decoration Library
			AddV7Update( "ZalsaNia'Virtual Decoration Library", release, "{BD4D5875-1118-4EC6-8EA2-008D57E62A16}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Virtual", "ZalsaNia.Virtual.exe" ) );

			///////////////////////////
			// CAM product
			///////////////////////////

			// ZalsaNia'Cam Kernel
			AddV7Update( "ZalsaNia'Cam Kernel", release, "{E050C7A0-4951-438F-836B-F282D235DC6A}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Cam
			AddV7Update( "ZalsaNia'Cam", release, "{67D237D4-BAFD-4F4A-A232-43181ECCE91B}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Cam Post Processors Base
			AddV7Update( "ZalsaNia'Cam Post Processors Base", release, "{EE464B8C-E032-4642-8AA2-F987763BFA6E}", Platform.x64, UpdateType.Cam, zalsaNiaX64Executable, true );

			// ZalsaNia'Cam Simul
			AddV7Update( "ZalsaNia'Cam Simul", release, "{3230583A-E1D3-4ED1-9770-B3228D0B6529}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Cam Libraries
			AddV7Update( "ZalsaNia'Cam Libraries", release, "{82FDD26E-C82D-4EE8-8AF1-1D97B760DC0E}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Cam Equipments Library
			AddV7Update( "ZalsaNia'Cam Equipments Library", release, "{B67D1C57-28C7-41A3-B99F-AABC80307212}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Cam NC Machines Library
			AddV7Update( "ZalsaNia'Cam NC Machines Library", release, "{865EDCCD-50CC-447B-AA27-59C4BD06ACC0}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Cam Machining Tools Library
			AddV7Update( "ZalsaNia'Cam Machining Tools Library", release, "{FC943BFA-E54F-4588-AC70-0B45A009FEDD}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Cam Machining Additional Standard Templates
			AddV7Update( "ZalsaNia'Cam Machining Additional Standard Templates", release, "{A3BEBE68-4180-4E7D-B6D2-5D5A2FE8CA27}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia NC Robots Staubli Library
			AddV7Update( "ZalsaNia NC Robots Staubli Library", release, "{D5801928-53A7-4D8A-8024-2B102F3491EF}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia NC Robots ABB Library
			AddV7Update( "ZalsaNia NC Robots ABB Library", release, "{EE77D754-671D-4CD9-84E6-99EFF880E466}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia NC Robots Fanuc Library
			AddV7Update( "ZalsaNia NC Robots Fanuc Library", release, "{5CD2E764-2454-4DCB-BA2D-C9A615C60A4B}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia NC Robots Universal Robots Library
			AddV7Update( "ZalsaNia NC Robots Universal Robots Library", release, "{FEF70324-80B8-4F6A-8066-98E35ECDE494}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia Machining Lang Technik Library
			AddV7Update( "ZalsaNia Machining Lang Technik Library", release, "{51EFC07D-A036-4AB8-8FBA-193EE93A98F3}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia Machining User Settings Library
			AddV7Update( "ZalsaNia Machining User Settings Library", release, "{5CF311E2-A190-495A-B5C8-FA1A4C0AED72}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Wire
			AddV7Update( "ZalsaNia'Wire", release, "{EB96B79D-1623-4308-B56D-222537FE2054}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Wire Post Processors Base
			AddV7Update( "ZalsaNia'Wire Post Processors Base", release, "{E3A69FCB-69DD-42F4-BCBE-9D8096448795}", Platform.x64, UpdateType.Cam, zalsaNiaX64Executable, true );

			// ZalsaNia'Wire Libraries
			AddV7Update( "ZalsaNia'Wire Libraries", release, "{702F738E-6A97-4AAB-BC4C-64E0787DE85F}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Cam SheetMetal
			AddV7Update( "ZalsaNia'Cam SheetMetal", release, "{7B414AB3-6C44-4601-9E73-BE2F25DE581C}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Cam SheetMetal Post Processors Base
			AddV7Update( "ZalsaNia'Cam SheetMetal Post Processors Base", release, "{8A4DE92E-401D-43E5-A67D-7F8EE3324BE0}", Platform.x64, UpdateType.Cam, zalsaNiaX64Executable, true );

			// ZalsaNia'Cam SheetMetal Libraries
			AddV7Update( "ZalsaNia'Cam SheetMetal Libraries", release, "{08F7FC7B-2B61-49D9-B6AE-2F8B5D8864F4}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'WoodCam
			AddV7Update( "ZalsaNia'WoodCam", release, "{E209DDBF-8642-4D09-B65E-D8C9C4A08E44}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia Wood Machining Library
			AddV7Update( "ZalsaNia Wood Machining Library", release, "{48F78BC0-A454-433E-957A-259C0EF7E1A6}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia Wood Equipments Library
			AddV7Update( "ZalsaNia Wood Equipments Library", release, "{F8DE9FAF-793B-48CA-8ADE-D547462DB027}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia Wood NC Machines Library
			AddV7Update( "ZalsaNia Wood NC Machines Library", release, "{F7CA001C-F4A3-4100-ACB6-6A07D97BBB2C}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia Wood Machining Tools Library
			AddV7Update( "ZalsaNia Wood Machining Tools Library", release, "{B592D2EA-BB4C-43E9-A640-688E7C15C139}", Platform.x64, UpdateType.Cam
				, zalsaNiaX64Executable );

			// ZalsaNia'Cam Operator
			AddV7Update( "ZalsaNia'Cam Operator", release, "{F42BE5EA-325E-470B-903D-A56AA4C3B853}", Platform.x64, UpdateType.Cam
				, new Executable[]
					{
					new Executable( "ZalsaNia'Cam Operator", "ZalsaNia.Cam.NC.Operator.exe" )
					} );

			///////////////////////////
			// Interop product
			///////////////////////////

			// ZalsaNia'Interop
			AddV7Update( "ZalsaNia'Interop", release, "{06E824FD-AD79-47B0-A01B-9F21D375F7B1}", Platform.x64, UpdateType.Interop
				, zalsaNiaX64Executable );

			///////////////////////////
			// Cad product
			///////////////////////////

			// ZalsaNia'Audros PLM Link
			AddV7Update( "ZalsaNia'Audros PLM Link", release, "{605D5641-BDB7-4E4A-84FC-18C100A34DF8}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Generic PLM Link
			AddV7Update( "ZalsaNia'Generic PLM Link", release, "{D57B083F-F0D5-4BC8-8A91-C8B79D7C5BAC}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Teamcenter PLM Link Kernel
			AddV7Update( "ZalsaNia'Teamcenter PLM Link Kernel", release, "{52740E31-FE38-47B9-B0FC-122C30001A5A}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Teamcenter PLM Link Tc11
			AddV7Update( "ZalsaNia'Teamcenter PLM Link Tc11", release, "{6D3C2C04-858C-4FDF-BCFB-A7A52B9B5443}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Teamcenter PLM Link Tc12
			AddV7Update( "ZalsaNia'Teamcenter PLM Link Tc12", release, "{D2D6AC5C-7E35-42E1-902F-55D6FF91A8FD}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'Erp Gateway
			AddV7Update( "ZalsaNia'Erp Gateway", release, "{9349FF17-FBF5-47A3-BE57-0C9D10E311EF}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'WorkManager
			AddV7Update( "ZalsaNia'WorkManager", release, "{071BACCC-9A9E-4FB1-9CE8-D338300F05A2}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'PartCosting
			AddV7Update( "ZalsaNia'PartCosting", release, "{487A38E8-3A6F-497B-8BFD-2232DB619C74}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'PartCosting", "ZalsaNia.PartCosting.exe" ) );

			// ZalsaNia'Inspection
			AddV7Update( "ZalsaNia'Inspection", release, "{2BA4F796-6EB3-49BC-8BFD-169BBB07B307}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Inspection", "ZalsaNia.Inspection.exe" ) );

			// ZalsaNia'Inspection Controller
			AddV7Update( "ZalsaNia'Inspection Controller", release, "{E4D112AF-894A-4DCE-A310-E2796649FA64}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Inspection Controller", "ZalsaNia.Inspection.Controller.exe" ) );

			// ZalsaNia'Inspection Analyst
			AddV7Update( "ZalsaNia'Inspection Analyst", release, "{B6EB5BDC-696A-4652-ABCE-66E63F692230}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Inspection Analyst", "ZalsaNia.Inspection.Analyst.exe" ) );

			///////////////////////////
			// Erp product
			///////////////////////////

			// ZalsaNia'Erp Server
			AddV7Update( "ZalsaNia'Erp Server", release, "{D99EE9FB-3E2E-4850-BB21-230A2AA7EFCF}", Platform.x64, UpdateType.Erp
				, new Executable( "ZalsaNia'Erp Server", "ZalsaNia.Erp.ServerService.exe", "ZalsaNia'Erp Server 7." + release.ToString() )
				, new Executable( "ZalsaNia'Erp Server Lock Management", "ZalsaNia.Erp.LockServiceAdmin.exe" )
				, new Executable( "ZalsaNia'Erp Server Management", "ZalsaNia.Erp.ServerServiceAdmin.exe", inToKill: true ) );

			// ZalsaNia'Erp Quote
			AddV7Update( "ZalsaNia'Erp Quote", release, "{EF8A3BE5-DABA-4D28-A4D0-673837D862C3}", Platform.x64, UpdateType.Erp
				, new Executable( "ZalsaNia'Erp Quote", "ZalsaNia.Erp.Quote.exe" ) );

			// ZalsaNia'Erp CostDesigner
			AddV7Update( "ZalsaNia'Erp CostDesigner", release, "{F5BBA385-2430-4BC4-BD09-F52CA21BBB14}", Platform.x64, UpdateType.Erp
				, new Executable( "ZalsaNia'Erp CostDesigner", "ZalsaNia.Erp.CostDesigner.exe" ) );

			///////////////////////////
			// Cad product
			///////////////////////////

			// ZalsaNia'Pdm Server
			AddV7Update( "ZalsaNia'Pdm Server", release, "{ECA7A0ED-BD9E-4B7D-82DD-90C18FCE7A56}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + release.ToString() )
				, new Executable( "ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe", inToKill: true ) );

			// ZalsaNia'Pdm Explorer
			AddV7Update( "ZalsaNia'Pdm Explorer", release, "{C9384038-49EC-409F-BC11-131F93B21DD5}", new Executable( "ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe" )
				, "{8F3A5516-3227-4147-8656-B6D12BCCAB03}", new Executable( "ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe" ), UpdateType.Cad );

			// ZalsaNia'Pdm Web Explorer
			AddV7Update( "ZalsaNia'Pdm Web Explorer", release, "{E91E3FDA-2B27-4CD1-B8F1-A17B57C6BFDA}", Platform.x64, UpdateType.Cad, null );

			// ZalsaNia'Configurator WebServer
			AddV7Update( "ZalsaNia'Configurator WebServer", release, "{4D863FC1-8A31-40D9-AF87-B6B49E3B6738}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Configurator WebServer Configuration", "ZalsaNia.Web.Configurator.Configuration.exe" ) );

			// ZalsaNia'Configurator ApplicationServer
			AddV7Update( "ZalsaNia'Configurator ApplicationServer", release, "{E3031BEA-22D0-44B3-B692-5D2F57AC229D}", Platform.x64, UpdateType.Cad, null );

			// ZalsaNia'Viewer
			AddV7Update( "ZalsaNia'Viewer", release, "{92BF5D59-E70D-4AA2-8A43-94118F10E844}", new Executable( "ZalsaNia'Viewer", "ZalsaNia.Viewer.exe" )
				, "{18671D05-31FA-4823-AE7D-D6AE26C6F9B5}", new Executable( "ZalsaNia'Viewer", "ZalsaNia.Viewer.exe" ), UpdateType.Cad );

			// ZalsaNia'Viewer Pro
			AddV7Update( "ZalsaNia'Viewer Pro", release, "{52F7F036-19C4-4B25-8E03-5F8B1A84B4AF}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Viewer", "ZalsaNia.Viewer.exe" ) );

			// ZalsaNia'Quote
			AddV7Update( "ZalsaNia'Quote", release, "{41CCAE69-7550-4D03-A5DE-6C0294E64FE3}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'Quote", "ZalsaNia.Quote.exe" ) );

			// ZalsaNia Materials Library
			AddV7Update( "ZalsaNia Materials Library", release, "{B76CA567-E53D-4451-B519-20F471545A64}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Unstamping Materials Library
			AddV7Update( "ZalsaNia Unstamping Materials Library", release, "{467D9FF6-4E38-4E53-A109-C2FB3370FEE3}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Textures Library
			AddV7Update( "ZalsaNia Textures Library", release, "{A2499A25-09A9-41C7-97CD-60BA9F52F5D3}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Brick Textures Library
			AddV7Update( "ZalsaNia Brick Textures Library", release, "{72A748B0-462B-4E2B-9EA3-E74EC030F337}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Concrete Textures Library
			AddV7Update( "ZalsaNia Concrete Textures Library", release, "{961C02A4-04C5-4040-8A71-50700E5358AD}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Fabric Textures Library
			AddV7Update( "ZalsaNia Fabric Textures Library", release, "{E2C225D3-8EDF-4437-9701-4EB12B9AAADB}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Floor Textures Library
			AddV7Update( "ZalsaNia Floor Textures Library", release, "{36A65AC1-494A-48BB-AD14-442FC0A1E880}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Industrial Textures Library
			AddV7Update( "ZalsaNia Industrial Textures Library", release, "{17187358-E6ED-4D94-B4B6-74E460CF502B}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Jewelry Textures Library
			AddV7Update( "ZalsaNia Jewelry Textures Library", release, "{9270C440-14C3-4208-A648-2B44C3296C0A}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Jewelry Materials Library
			AddV7Update( "ZalsaNia Jewelry Materials Library", release, "{DAEACB9C-75C4-4EAF-913D-A047BD44C78D}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Stone Textures Library
			AddV7Update( "ZalsaNia Stone Textures Library", release, "{B4BCFE94-7C9C-4615-ADE0-F97639DFE615}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Tile Textures Library
			AddV7Update( "ZalsaNia Tile Textures Library", release, "{A9BDE57D-52FD-4C58-806D-DBAE73F435B2}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Wall Textures Library
			AddV7Update( "ZalsaNia Wall Textures Library", release, "{232190EE-C482-441D-9FF6-4156303075AC}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Wood Textures Library
			AddV7Update( "ZalsaNia Wood Textures Library", release, "{6149D00C-8BC9-4373-917E-45EE30B8CF55}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia Leather Textures Library
			AddV7Update( "ZalsaNia Leather Textures Library", release, "{511E745F-F585-41D7-8C5C-2564DDCD232C}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );

			// ZalsaNia'ID
			AddV7Update( "ZalsaNia'ID", release, "{623F35D3-B7BF-42FD-8572-4096B8209092}", Platform.x64, UpdateType.Cad
				, new Executable( "ZalsaNia'ID", "ZalsaNia.ID.exe" ) );

			// ZalsaNia'Check
			AddV7Update( "ZalsaNia'Check", release, "{3D960F7D-6F82-483B-8FE3-87275F848D37}", Platform.x64, UpdateType.Cad
				, zalsaNiaX64Executable );
		}
	}
}
