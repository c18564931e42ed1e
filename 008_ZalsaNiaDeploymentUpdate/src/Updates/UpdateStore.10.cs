/*
 * Builds the catalogue of 7.x release updates that the rest of the program reads through the
 * Updates property. Each AddV7xUpdates method runs one release's list of calls, and each call
 * appends ZalsaNiaV7Update entries to the shared updates list. The AddV7Update overloads funnel
 * into two shapes. A product with an x86 and an x64 installer becomes two entries, one per
 * platform, added x86 first. A library package becomes one Platform.AnyCpu entry that carries both
 * ZalsaNia executables. The Updates and FtpServers getters call DeclareUpdates the first time
 * updates is still null, so reading either one first fills the catalogue.
 */
using System.Collections.Generic;
using System.IO;

using ZalsaNia.Deployment.TX;

namespace ZalsaNia.Deployment.Update.Updates
{
	internal static partial class UpdateStore
	{
		/// <summary>
		/// Registers the 7.8 release. Compared with 7.7 it adds a Tooling library package, replaces
		/// the two Interop products with one, and adds Fabric, Industrial and two Jewelry texture
		/// libraries.
		/// </summary>
		static void AddV78Updates()
		{
			// Every entry below receives this value as its minor. It also forms part of the Pdm
			// service names, so changing it moves both together.
			int minor = 8;

			// These two instances are shared by every entry that runs the main ZalsaNia.exe,
			// including all the library packages. Only Platform.X86 and Platform.X64 set them
			// apart.
			Executable executableX86 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);
			// These are passed by reference to many calls. Through the two-product-code overloads
			// each entry gets one of them, while each library entry gets both.
			Executable executableX64 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);

			// These seven arguments resolve to the overload that supplies false for CanSkipUpdate.
			// That path adds two entries named "ZalsaNia'Design" with minor 8: the first product
			// code with Platform.X86 and executableX86, then the second with Platform.X64 and
			// executableX64.
			AddV7Update("ZalsaNia'Design", minor, "{9A07AA20-4124-4E8F-AE61-DEAE842E9876}", executableX86, "{7D861419-C11E-45A3-8B2D-D7D5425BF197}", executableX64, UpdateType.Cad);
			// This adds a single AnyCpu entry with one product code and both executables, rather
			// than a pair of per-platform entries.
			AddV7LibraryUpdate("ZalsaNia'Design Libraries", minor, "{E5E05C14-5CAF-4224-A65D-2255C9FE7DC7}", UpdateType.Cad, executableX86, executableX64);

			AddV7Update("ZalsaNia'Tooling", minor, "{4736CEFE-F1A3-49A5-B0FB-C99631A71168}", executableX86, "{E765A225-C8FB-4F2B-BC9C-22C22AC3A89C}", executableX64, UpdateType.Cad);
			AddV7LibraryUpdate("ZalsaNia'Tooling Libraries", minor, "{26AA843B-B4C8-4FAA-A605-D8827B0AF668}", UpdateType.Cad, executableX86, executableX64);

			AddV7Update("ZalsaNia'Cam", minor, "{FA58527F-BEBD-43E5-81A1-EA4A2F9BAF52}", executableX86, "{5C7EB9CA-A78E-44A4-8A7C-8059FD9E2941}", executableX64, UpdateType.Cam);
			// The trailing true selects the overload that takes inCanSkipUpdate directly, so both
			// the x86 and x64 Post Processors entries get CanSkipUpdate set to true. In each
			// release method shown, only this product passes true.
			AddV7Update("ZalsaNia'Cam Post Processors Base", minor, "{41C8889F-706C-46D0-803A-43FCCBBD7D95}", executableX86, "{0B7D3629-D8AC-426C-98AE-643ABDCA26FA}", executableX64, UpdateType.Cam, true);
			// Unlike the other library packages, the Cam libraries are typed UpdateType.Cam, the
			// same as the Cam product they sit beside.
			AddV7LibraryUpdate("ZalsaNia'Cam Libraries", minor, "{05BC8595-B265-4507-A7ED-921DA0A214EB}", UpdateType.Cam, executableX86, executableX64);

			// In 7.8 this is a single Interop product pair. The 7.5 to 7.7 methods register two
			// separate pairs, "Interop Catia V5" and "Interop ZalsaNia V6".
			AddV7Update("ZalsaNia'Interop", minor, "{63432CE8-3284-4680-9A9E-6CBC6F6455D2}", executableX86, "{4B14957A-92AE-4EA8-AE56-B02B5F9E1620}", executableX64, UpdateType.Interop);

			// Pdm Server has one installer per platform, each with four programs. Only the two
			// services get a third argument, a versioned service name; with minor 8 it reads
			// "ZalsaNia'Pdm Server 7.8". The Admin tools have no service name.
			AddV7Update("ZalsaNia'Pdm Server", minor, "{34CAE5C0-9229-497E-9D4F-4622461AB247}", Platform.X86, UpdateType.Cad,
				new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
				new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
			);
			// This matches the x86 call except for the product code and Platform.X64. The platform
			// is given once for the whole entry, and the four executables go through the params
			// overload into that one entry.
			AddV7Update("ZalsaNia'Pdm Server", minor, "{971D9357-1C54-40B8-B225-73AAF59965D4}", Platform.X64, UpdateType.Cad,
				new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
				new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
			);
			// Here each platform gets its own Executable, built without a Platform argument,
			// unlike the shared ZalsaNia.exe instances.
			AddV7Update("ZalsaNia'Pdm Explorer", minor,
				"{391994F2-7AEE-403D-8EFD-F7A8ED433181}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"),
				"{F6E0394D-B435-4FD3-BD40-7CEB287C1C7D}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), UpdateType.Cad);

			// Same per-platform pattern as Pdm Explorer. The two-product-code overload turns this
			// into an x86 entry and an x64 entry, each with its own Executable.
			AddV7Update("ZalsaNia'Viewer", minor,
				"{119FB92A-3C54-43EB-B21E-506395A4AE4C}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
				"{68F5FB6A-DA7D-4FBD-B5E0-B3E8E911CE27}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), UpdateType.Cad);

			// Quote follows the same two-entry pattern, with a separate Executable created for
			// each platform.
			AddV7Update("ZalsaNia'Quote", minor,
				"{3E26D12F-ED54-4F5C-A743-D1A3DA56576F}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"),
				"{0DEE132C-A189-449D-906F-2D8FEFC803E8}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), UpdateType.Cad);

			// The executable file name here differs from the product name. It is
			// ZalsaNia.Kernel.TX.OpenPackageCreator.exe.
			AddV7Update("ZalsaNia'OpenPackage Creator", minor,
				"{4C8CB77F-BF57-46B6-8397-ECA14B7D21EC}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"),
				"{3C40F4F6-A381-4E98-A713-322369C4F50E}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"), UpdateType.Cad);

			// Libs des textures
			AddV7LibraryUpdate("ZalsaNia Textures Library", minor, "{C5E3476E-CC4C-45DC-85C3-EF5F8B8374BD}", UpdateType.Cad, executableX86, executableX64); // base
			// The 7.8 list has twelve texture or material library calls. Each is an AnyCpu entry
			// typed Cad that carries the shared ZalsaNia executables.
			AddV7LibraryUpdate("ZalsaNia Brick Textures Library", minor, "{DE83036C-586D-4F09-86E6-50593D4E56BC}", UpdateType.Cad, executableX86, executableX64); // brick
			AddV7LibraryUpdate("ZalsaNia Concrete Textures Library", minor, "{F4AEC858-E9BB-44E8-B716-65A7B5FB2A55}", UpdateType.Cad, executableX86, executableX64); // conc
			AddV7LibraryUpdate("ZalsaNia Fabric Textures Library", minor, "{D7C60E68-7822-4051-80D5-33B2CE840557}", UpdateType.Cad, executableX86, executableX64); // fabric 
			AddV7LibraryUpdate("ZalsaNia Floor Textures Library", minor, "{AEFA4195-81AE-4D62-8999-489433C76BB1}", UpdateType.Cad, executableX86, executableX64); // floor
			AddV7LibraryUpdate("ZalsaNia Industrial Textures Library", minor, "{F194619B-59FA-406C-900D-DB68A55CFB33}", UpdateType.Cad, executableX86, executableX64); // ind
			AddV7LibraryUpdate("ZalsaNia Jewelry Textures Library", minor, "{1331742A-A526-4D58-8343-373E4DE5E4CB}", UpdateType.Cad, executableX86, executableX64); // jewel
			// This material library and the Jewelry textures library above appear only in the 7.8
			// method.
			AddV7LibraryUpdate("ZalsaNia Jewelry Materials Library", minor, "{78F62C83-00E4-4EFE-9E53-5978FE6C1493}", UpdateType.Cad, executableX86, executableX64); // jewel
			AddV7LibraryUpdate("ZalsaNia Stone Textures Library", minor, "{2BAF1575-C126-4169-B47E-DC5F56801D37}", UpdateType.Cad, executableX86, executableX64); // stone
			AddV7LibraryUpdate("ZalsaNia Tile Textures Library", minor, "{3B508EEB-720C-4788-897B-06C9E04D3D25}", UpdateType.Cad, executableX86, executableX64); // tile
			AddV7LibraryUpdate("ZalsaNia Wall Textures Library", minor, "{820C11E5-7773-4084-9293-D92D9DAA0ED2}", UpdateType.Cad, executableX86, executableX64); // wall
			AddV7LibraryUpdate("ZalsaNia Wood Textures Library", minor, "{AA852A0A-7A1E-4A18-8A6C-C4E1589406DC}", UpdateType.Cad, executableX86, executableX64); // wood

			// Microprotol and Check run the main ZalsaNia.exe, so they reuse the shared instances
			// instead of creating their own.
			AddV7Update("ZalsaNia'Microprotol", minor, "{3B685568-2859-448E-9790-7AA269F75A45}", executableX86, "{EFFAED14-7E63-45A5-9D11-209CF468B8D4}", executableX64, UpdateType.Cad);
			AddV7Update("ZalsaNia'Check", minor, "{42830CF8-0808-4314-855F-EEF27272DD21}", executableX86, "{F1549AF2-C389-4A36-91B4-4EAB3F189666}", executableX64, UpdateType.Cad);
		}

		/// <summary>
		/// Registers the 7.7 release with the same call layout as 7.8. Tooling has no library
		/// package here, Interop is split into two products, and there are ten texture libraries.
		/// </summary>
		static void AddV77Updates()
		{
			// Used both as the entry minor and in the Pdm service names, for example "ZalsaNia'Pdm
			// Server 7.7".
			int minor = 7;

			// A fresh pair for this release, shared by every entry that runs ZalsaNia.exe in this
			// method.
			Executable executableX86 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);
			Executable executableX64 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);

			AddV7Update("ZalsaNia'Design", minor, "{E86A4986-F3E0-4EE1-8063-C6040BF0846D}", executableX86, "{B0F45B35-6CC0-4a76-8B1B-02E7879E860E}", executableX64, UpdateType.Cad);
			AddV7LibraryUpdate("ZalsaNia'Design Libraries", minor, "{88618574-594D-4692-BDC5-CA2D17EB9AD7}", UpdateType.Cad, executableX86, executableX64);

			// In 7.7 Tooling is registered as a product pair only, with no matching library
			// package.
			AddV7Update("ZalsaNia'Tooling", minor, "{59B03DD2-F25A-42E7-B364-A0905BC20657}", executableX86, "{EB5068B1-C985-4E7B-AE6E-0DF63A711FAB}", executableX64, UpdateType.Cad);

			AddV7Update("ZalsaNia'Cam", minor, "{22B7E113-F008-4DCD-8CC9-F73C37F83CA2}", executableX86, "{757BFEC7-F808-4046-9E4C-37FCA547FBA8}", executableX64, UpdateType.Cam);
			AddV7Update("ZalsaNia'Cam Post Processors Base", minor, "{D6946130-E182-46EE-926F-C831E0E0C140}", executableX86, "{17FDB09D-7F59-4A40-A876-C02838160CE4}", executableX64, UpdateType.Cam, true);
			AddV7LibraryUpdate("ZalsaNia'Cam Libraries", minor, "{E3254669-E62F-4D68-AC8B-36F34E7E318C}", UpdateType.Cam, executableX86, executableX64);

			// Both Interop products are typed UpdateType.Interop and, like the others, each
			// becomes one x86 and one x64 entry.
			AddV7Update("ZalsaNia'Interop Catia V5", minor, "{3337C161-4BEE-455A-AF4E-5195A01B2823}", executableX86, "{736A8E6E-38B6-4862-949D-5952857A90B2}", executableX64, UpdateType.Interop);
			AddV7Update("ZalsaNia'Interop ZalsaNia V6", minor, "{2DDB35FC-7736-4B90-BBEE-7C6BDB347296}", executableX86, "{C39B57A4-EF04-4FA1-B304-B2249AF4D703}", executableX64, UpdateType.Interop);

			// With minor 7 the file server's service name becomes "ZalsaNia'Pdm File Server 7.7".
			// The two Admin executables have no service name, as in every release.
			AddV7Update("ZalsaNia'Pdm Server", minor, "{A165F5C7-AE2F-4559-B0CC-6507DA91816B}", Platform.X86, UpdateType.Cad,
				new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
				new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
				);
			AddV7Update("ZalsaNia'Pdm Server", minor, "{58126E04-13DB-4316-8D38-93FC48333BDF}", Platform.X64, UpdateType.Cad,
				new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
				new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
			);
			// The x86 and x64 entries each get their own Executable, built without a Platform
			// argument.
			AddV7Update("ZalsaNia'Pdm Explorer", minor,
				"{9A6FFD8E-B5E1-4621-A20B-24B17681BC69}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"),
				"{38734742-1DC1-49E3-86DD-91367142B7C8}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), UpdateType.Cad);

			// Same two-entry pattern for Viewer with the 7.7 product codes.
			AddV7Update("ZalsaNia'Viewer", minor,
				"{0BE2DD8D-A346-4472-B247-458CEC4332EE}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
				"{A5087165-CC30-45DF-B2CB-58FA7077D27C}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), UpdateType.Cad);

			AddV7Update("ZalsaNia'Quote", minor,
				"{8F230F0A-3403-4EB6-8291-8BBCA345DF46}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"),
				"{A907E58D-402A-4544-A29E-0FAA032EE4C0}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), UpdateType.Cad);

			// Same two-entry pattern for OpenPackage Creator with the 7.7 product codes.
			AddV7Update("ZalsaNia'OpenPackage Creator", minor,
				"{1AF585EE-82EA-4E41-B1DA-46BA1A3186E1}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"),
				"{3C40F4F6-A381-4E98-A713-322369C4F50E}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"), UpdateType.Cad);

			// Libs des textures
			AddV7LibraryUpdate("ZalsaNia Textures Library", minor, "{9A8BF492-89DF-4763-B5C5-DA2E095FB588}", UpdateType.Cad, executableX86, executableX64); // base
			// Ten library calls in 7.7: compared with 7.8 there are no Jewelry entries, while
			// Fabric and Industrial are present.
			AddV7LibraryUpdate("ZalsaNia Brick Textures Library", minor, "{E543389D-DA16-4EA1-91AD-8173CBF52884}", UpdateType.Cad, executableX86, executableX64); // brick
			AddV7LibraryUpdate("ZalsaNia Concrete Textures Library", minor, "{46CA95CE-6979-4DF8-A8D4-56154C9BF034}", UpdateType.Cad, executableX86, executableX64); // conc
			AddV7LibraryUpdate("ZalsaNia Fabric Textures Library", minor, "{C02E20E9-1501-4D4B-A41B-B3140526478F}", UpdateType.Cad, executableX86, executableX64); // fabric 
			AddV7LibraryUpdate("ZalsaNia Floor Textures Library", minor, "{B8136E0A-CEDC-4814-B86E-EF2186CA03CA}", UpdateType.Cad, executableX86, executableX64); // floor
			AddV7LibraryUpdate("ZalsaNia Industrial Textures Library", minor, "{EEC38594-2D53-4C15-98F4-D7D7BAD6C1DF}", UpdateType.Cad, executableX86, executableX64); // ind
			AddV7LibraryUpdate("ZalsaNia Stone Textures Library", minor, "{19AA57A0-9825-4D0F-AB54-3CA9BCB2612B}", UpdateType.Cad, executableX86, executableX64); // stone
			AddV7LibraryUpdate("ZalsaNia Tile Textures Library", minor, "{DEF59390-BCB2-4DD9-ABF4-64727F8865F7}", UpdateType.Cad, executableX86, executableX64); // tile
			AddV7LibraryUpdate("ZalsaNia Wall Textures Library", minor, "{A4373EC7-7B9F-420B-8251-B95D33646795}", UpdateType.Cad, executableX86, executableX64); // wall
			AddV7LibraryUpdate("ZalsaNia Wood Textures Library", minor, "{4AEAF3D5-A167-45DB-9930-C20C4F04A38C}", UpdateType.Cad, executableX86, executableX64); // wood

			AddV7Update("ZalsaNia'Microprotol", minor, "{C82BDA2D-7DBA-4296-B74C-F62C251E8F64}", executableX86, "{D40D7987-A9D7-4458-B309-14B1A9377805}", executableX64, UpdateType.Cad);
			AddV7Update("ZalsaNia'Check", minor, "{AAF2C5C8-0CB8-446B-9298-ABEC25BE940D}", executableX86, "{573AD783-6364-453B-BF40-AF6D0B47B633}", executableX64, UpdateType.Cad);
		}

		/// <summary>
		/// Registers the 7.6 release. It has "ZalsaNia'Split" where later releases have Tooling,
		/// has no Tooling libraries, and has eight texture libraries.
		/// </summary>
		static void AddV76Updates()
		{
			// Feeds the entry minor and the service names, for example "ZalsaNia'Pdm File Server
			// 7.6".
			int minor = 6;

			// This method has its own shared pair, used for the product pairs and the library
			// entries of 7.6.
			Executable executableX86 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);
			Executable executableX64 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);

			AddV7Update("ZalsaNia'Design", minor, "{ACA07DFE-171D-42ee-8960-C4E782780402}", executableX86, "{77417717-82F2-4b73-A54F-40D40056D1B1}", executableX64, UpdateType.Cad);
			AddV7LibraryUpdate("ZalsaNia'Design Libraries", minor, "{B13E7D43-F3B2-4293-BFB2-3E7D58F6B789}", UpdateType.Cad, executableX86, executableX64);

			// Split appears only in this release method and uses the main ZalsaNia.exe instances.
			AddV7Update("ZalsaNia'Split", minor, "{D647C4BD-A762-4d80-89B8-0B12F9B1CBAE}", executableX86, "{F6A5F29D-7027-49e2-8E67-9B9D414F3DCD}", executableX64, UpdateType.Cad);

			// The Cam group keeps the same shape as later releases: the product, the skippable
			// Post Processors Base and an AnyCpu Cam library.
			AddV7Update("ZalsaNia'Cam", minor, "{A41DD707-83EE-4cc8-B2FD-62338F1C3267}", executableX86, "{3815A0E1-DB20-4356-8F8F-06461A14EABD}", executableX64, UpdateType.Cam);
			AddV7Update("ZalsaNia'Cam Post Processors Base", minor, "{B0EB5A53-7151-4419-BE6F-01D67EE6FB4D}", executableX86, "{EAA06C39-C42C-41fd-9797-CA631283DB39}", executableX64, UpdateType.Cam, true);
			AddV7LibraryUpdate("ZalsaNia'Cam Libraries", minor, "{5025E366-F4C6-4D36-8DDC-024DB9B5207A}", UpdateType.Cam, executableX86, executableX64);

			// These are the same two Interop products as in 7.7, with the 7.6 product codes.
			AddV7Update("ZalsaNia'Interop Catia V5", minor, "{EABD4467-6671-4b62-A2B2-F9C0451A105D}", executableX86, "{A9B9288F-3E34-40d9-9458-4F36B1EDFE67}", executableX64, UpdateType.Interop);
			AddV7Update("ZalsaNia'Interop ZalsaNia V6", minor, "{926FA159-207C-43ea-A128-B7FF8CC031D0}", executableX86, "{ABD27652-7F95-473e-8BE6-0022215D4AE7}", executableX64, UpdateType.Interop);

			// The services are named from minor 6, for example "ZalsaNia'Pdm Server 7.6".
			AddV7Update("ZalsaNia'Pdm Server", minor, "{9D26AFB2-4648-407a-B7CF-4EC7BDAAB28A}", Platform.X86, UpdateType.Cad,
				new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
				new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
			);
			AddV7Update("ZalsaNia'Pdm Server", minor, "{64B0F683-A341-456e-9666-4595EA15FD23}", Platform.X64, UpdateType.Cad,
				new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
				new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
			);
			// This is formatted differently from 7.7 but resolves to the same overload, adding one
			// x86 and one x64 entry.
			AddV7Update("ZalsaNia'Pdm Explorer", minor, "{15FF1916-3CDC-41F8-9A80-82D820D169D8}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"),
				"{D671710D-7799-45FB-B5C2-F8E129038FD6}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), UpdateType.Cad);
			
			// Same two-entry Viewer pattern with the 7.6 product codes.
			AddV7Update("ZalsaNia'Viewer", minor, "{2F041D18-23D5-436a-ACD2-A40D36F673DE}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
				"{7E0EA0AC-FF4F-4ee0-8821-4B5145154944}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), UpdateType.Cad);

			// Same two-entry Quote pattern with the 7.6 product codes.
			AddV7Update("ZalsaNia'Quote", minor, "{2DB2CC81-77F1-4604-B7A8-DA3D2D984F35}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"),
				"{1F4C181E-6D86-4d7d-A302-5C84CAB10E92}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), UpdateType.Cad);

			// Same two-entry OpenPackage Creator pattern with the 7.6 product codes.
			AddV7Update("ZalsaNia'OpenPackage Creator", minor, "{D97608E7-A70C-40AC-B1B4-CEBC705B3893}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"),
				"{039A77C5-009F-4368-9A04-B8AD3072617C}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"), UpdateType.Cad);

			// Libs des textures
			AddV7LibraryUpdate("ZalsaNia Textures Library", minor, "{87027CDF-6FEF-424f-9138-7BBE82696EDC}", UpdateType.Cad, executableX86, executableX64); // base
			// Eight library calls in 7.6. There is no Fabric or Industrial entry yet.
			AddV7LibraryUpdate("ZalsaNia Brick Textures Library", minor, "{184A1825-0217-426b-98CF-C80AF495180F}", UpdateType.Cad, executableX86, executableX64); // brick
			AddV7LibraryUpdate("ZalsaNia Concrete Textures Library", minor, "{3EB7CDA2-15B1-4508-AC8D-4866DD8E840D}", UpdateType.Cad, executableX86, executableX64); // conc
			AddV7LibraryUpdate("ZalsaNia Floor Textures Library", minor, "{3C9F3DFC-AB82-4820-81A8-43DCE1B6C568}", UpdateType.Cad, executableX86, executableX64); // floor
			AddV7LibraryUpdate("ZalsaNia Stone Textures Library", minor, "{B5397700-8B9D-494b-B9E5-62317A218787}", UpdateType.Cad, executableX86, executableX64); // stone
			AddV7LibraryUpdate("ZalsaNia Tile Textures Library", minor, "{10B5395F-FA1F-470e-A281-65801A820A57}", UpdateType.Cad, executableX86, executableX64); // tile
			AddV7LibraryUpdate("ZalsaNia Wall Textures Library", minor, "{87873F72-3CE0-46d0-8738-D323B9917AB2}", UpdateType.Cad, executableX86, executableX64); // wall
			AddV7LibraryUpdate("ZalsaNia Wood Textures Library", minor, "{5CDF1BEC-9F2E-4665-85DC-944E7F09202A}", UpdateType.Cad, executableX86, executableX64); // wood

			// Microprotol and Check close each release method in the same form.
			AddV7Update("ZalsaNia'Microprotol", minor, "{C4CC7D40-2302-4616-B19F-4A9D2E160797}", executableX86, "{6FD57D41-3AC6-4550-A321-75FCBBB3BBBC}", executableX64, UpdateType.Cad);
			AddV7Update("ZalsaNia'Check", minor, "{E156AFDD-F777-4f57-9AF3-73082CAE900D}", executableX86, "{3FE3F370-6AF5-416f-ADB8-A94E107F9814}", executableX64, UpdateType.Cad);
		}

		/// <summary>
		/// Registers the 7.5 release, the smallest set in this file. It has no Design or Cam
		/// library package, no Pdm Explorer and no OpenPackage Creator, but it keeps the Pdm Server
		/// pair and the eight texture libraries.
		/// </summary>
		static void AddV75Updates()
		{
			// Feeds the entry minor and the service names, for example "ZalsaNia'Pdm Server 7.5".
			int minor = 5;

			// Only the texture libraries and the product pairs in 7.5 use these instances.
			Executable executableX86 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);
			Executable executableX64 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);

			// Design is registered without its library package in 7.5.
			AddV7Update("ZalsaNia'Design", minor, "{A5341C5F-FE63-4ade-B8E7-C31B9D54906B}", executableX86, "{EF1B09B8-C560-4bab-8B62-362387FFB1B2}", executableX64, UpdateType.Cad);

			AddV7Update("ZalsaNia'Cam", minor, "{3CF3335B-111B-4810-81FE-C8CE0C4F7A33}", executableX86, "{DDCE7B3A-4D5D-47a9-8BDB-FA1192672B7A}", executableX64, UpdateType.Cam);
			// As in the other releases, the Post Processors Base pair is the one marked skippable
			// with true.
			AddV7Update("ZalsaNia'Cam Post Processors Base", minor, "{F0B8DA5B-B978-40ac-8015-DD2D1CD4A271}", executableX86, "{07905E9B-AC10-471f-8B21-B2D0DA5E7FA6}", executableX64, UpdateType.Cam, true);

			// These are the two Interop products, as in 7.6 and 7.7, with the 7.5 product codes.
			AddV7Update("ZalsaNia'Interop Catia V5", minor, "{19900D19-5E7C-4e05-8491-27F375A86F4C}", executableX86, "{69232D6F-B021-4924-B853-E79A29394859}", executableX64, UpdateType.Interop);
			AddV7Update("ZalsaNia'Interop ZalsaNia V6", minor, "{806E9028-853D-4f68-A9A1-FE67B1C7997D}", executableX86, "{22E5B172-D1D4-4f8d-B8F2-52D439F8E137}", executableX64, UpdateType.Interop);

			// With minor 5 the service names become "ZalsaNia'Pdm Server 7.5" and "ZalsaNia'Pdm
			// File Server 7.5".
			AddV7Update("ZalsaNia'Pdm Server", minor, "{ADDC1017-E4C0-4825-8551-306D2BA2BF30}", Platform.X86, UpdateType.Cad,
				new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
				new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
			);
			AddV7Update("ZalsaNia'Pdm Server", minor, "{1EBC87B9-E13C-48a9-B936-A852C1EC4D8C}", Platform.X64, UpdateType.Cad,
				new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
				new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + minor.ToString()),
				new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
			);
			// Viewer and Quote are the only products in 7.5 that get a new Executable for each
			// platform.
			AddV7Update("ZalsaNia'Viewer", minor, "{9AFA0D16-1F80-4b9f-9ABA-50B2C015F9B2}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
				"{391139C4-A8FA-449f-80A3-55AAB8D2465B}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), UpdateType.Cad);
			AddV7Update("ZalsaNia'Quote", minor, "{C1D09D63-347F-4de6-8BED-F983F420EA82}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), 
				"{6B1A4526-EE04-4999-97EA-2331BEB9052F}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), UpdateType.Cad);

			// Libs des textures
			AddV7LibraryUpdate("ZalsaNia Textures Library", minor, "{B201E24C-B78E-44b2-B6C1-7F02F3AE9F15}", UpdateType.Cad, executableX86, executableX64); // base
			// The same eight libraries as 7.6, each with its own 7.5 product code.
			AddV7LibraryUpdate("ZalsaNia Brick Textures Library", minor, "{7B38DBFF-07BC-4682-8779-E39894BC0A60}", UpdateType.Cad, executableX86, executableX64); // brick
			AddV7LibraryUpdate("ZalsaNia Concrete Textures Library", minor, "{DD82CAB1-33A1-44aa-AC02-C379D75DCC6C}", UpdateType.Cad, executableX86, executableX64); // conc
			AddV7LibraryUpdate("ZalsaNia Floor Textures Library", minor, "{EC42AB02-D49C-45d9-91AA-9A5C876E1921}", UpdateType.Cad, executableX86, executableX64); // floor
			AddV7LibraryUpdate("ZalsaNia Stone Textures Library", minor, "{0F9A563F-344F-40a9-8F84-A0D6CB2FA45F}", UpdateType.Cad, executableX86, executableX64); // stone
			AddV7LibraryUpdate("ZalsaNia Tile Textures Library", minor, "{80D71BE8-7251-437f-8784-88B82BB3AD8C}", UpdateType.Cad, executableX86, executableX64); // tile
			AddV7LibraryUpdate("ZalsaNia Wall Textures Library", minor, "{45BEC5BE-D2FC-4a36-96E8-BA0EC6BE6D33}", UpdateType.Cad, executableX86, executableX64); // wall
			AddV7LibraryUpdate("ZalsaNia Wood Textures Library", minor, "{75C9B19E-5996-4c98-92E4-FB892465A82B}", UpdateType.Cad, executableX86, executableX64); // wood

			// Microprotol and Check take the shared executables and are typed Cad.
			AddV7Update("ZalsaNia'Microprotol", minor, "{2B1C9373-5D4E-4fc6-8F4D-9A30A390DF45}", executableX86, "{1DC4E58A-3E68-40a2-AF9B-12B65926B092}", executableX64, UpdateType.Cad);
			AddV7Update("ZalsaNia'Check", minor, "{9B748E65-03C9-4372-A193-45774A7578BE}", executableX86, "{D1218904-0B61-47d2-924F-5AC390C0E0C4}", executableX64, UpdateType.Cad);
		}

		/// <summary>
		/// This is the common two-platform form for products that cannot be skipped. It only adds
		/// the false flag and delegates to the overload below.
		/// </summary>
		static void AddV7Update(string inName, int inMinor, string inProductCodeX86, Executable inExecutableX86, string inProductCodeX64, Executable inExecutableX64, UpdateType inUpdateType)
		{
			// The explicit false keeps the two-platform path in one place, the overload that takes
			// inCanSkipUpdate.
			AddV7Update(inName, inMinor, inProductCodeX86, inExecutableX86, inProductCodeX64, inExecutableX64, inUpdateType, false);
		}

		/// <summary>
		/// Splits one product into two entries with the same name, minor and type, which differ
		/// only in product code, platform and executable.
		/// </summary>
		static void AddV7Update(string inName, int inMinor, string inProductCodeX86, Executable inExecutableX86, string inProductCodeX64, Executable inExecutableX64, UpdateType inUpdateType, bool inCanSkipUpdate)
		{
			// The trailing Executable and bool make this resolve to the single-executable overload
			// rather than the params one. The x86 entry is appended before the x64 one.
			AddV7Update(inName, inMinor, inProductCodeX86, Platform.X86, inUpdateType, inExecutableX86, inCanSkipUpdate);
			AddV7Update(inName, inMinor, inProductCodeX64, Platform.X64, inUpdateType, inExecutableX64, inCanSkipUpdate);
		}

		/// <summary>
		/// This is the per-platform form for an installer that carries several programs, like Pdm
		/// Server with its services and Admin tools. All the executables go into one entry for the
		/// given platform.
		/// </summary>
		static void AddV7Update(string inName, int inMinor, string inProductCode, Platform inPlatform, UpdateType inUpdateType, params Executable[] inExecutables)
		{
			// This entry's CanSkipUpdate is never assigned here.
			updates.Add(new ZalsaNiaV7Update(inName, inProductCode, inPlatform, inMinor, inUpdateType, inExecutables));
		}

		/// <summary>
		/// Builds one platform's entry with a single executable and records whether that update may
		/// be skipped.
		/// </summary>
		static void AddV7Update(string inName, int inMinor, string inProductCode, Platform inPlatform, UpdateType inUpdateType, Executable inExecutable, bool inCanSkipUpdate)
		{
			ZalsaNiaV7Update wUpdate = new ZalsaNiaV7Update(inName, inProductCode, inPlatform, inMinor, inUpdateType, inExecutable);
			updates.Add(wUpdate);
			// The flag is set on the wUpdate instance after it is added.
			wUpdate.CanSkipUpdate = inCanSkipUpdate;
		}

		/// <summary>
		/// Library packages are registered once with Platform.AnyCpu rather than once per platform.
		/// They carry both the x86 and the x64 ZalsaNia executable, so a single installer code
		/// serves either installation.
		/// </summary>
		static void AddV7LibraryUpdate(string inName, int inMinor, string inProductCode, UpdateType inUpdateType, Executable inExecutableX86, Executable inExecutableX64)
		{
			// AnyCpu is passed in place of a platform argument, and the two executables are handed
			// to the constructor in x86, x64 order.
			updates.Add(new ZalsaNiaV7Update(inName, inProductCode,
				Platform.AnyCpu, inMinor, inUpdateType, inExecutableX86, inExecutableX64));
		}

		/// <summary>
		/// Registers a product whose installers each pair a service with an executable. It adds one
		/// x86 entry and one x64 entry, each holding its platform's service followed by its
		/// executable.
		/// </summary>
		static void AddV7Update(string inName, int inMinor, string inProductCodeX86, Executable inServiceX86, Executable inExecutableX86, string inProductCodeX64, Executable inServiceX64, Executable inExecutableX64, UpdateType inUpdateType)
		{
			// The x86 entry is added first, with its service before its executable, and the x64
			// entry follows in the same layout.
			updates.Add(new ZalsaNiaV7Update(inName, inProductCodeX86,
				Platform.X86, inMinor, inUpdateType, inServiceX86, inExecutableX86));
			updates.Add(new ZalsaNiaV7Update(inName, inProductCodeX64,
				Platform.X64, inMinor, inUpdateType, inServiceX64, inExecutableX64));
		}

		/// <summary>
		/// Fills the catalogue on first access. After DeclareUpdates has set updates, later reads
		/// return the same list without rebuilding it.
		/// </summary>
		public static BaseUpdateList Updates { get { if (updates is null) DeclareUpdates(); return updates; } }

		/// <summary>
		/// This uses the same null check on updates, so FtpServers can be the first property read
		/// and still triggers DeclareUpdates before ftpServers is returned.
		/// </summary>
		public static List<FtpServer> FtpServers { get { if (updates == null) DeclareUpdates(); return ftpServers; } }

		/// <summary>
		/// Unlike the two properties above, this getter does not call DeclareUpdates.
		/// </summary>
		public static FtpServer DefaultFtpServer { get { return defaultFtpServer; } }

		/// <summary>
		/// When no old default server has been set, this falls back to defaultFtpServer, so it
		/// returns the same value as DefaultFtpServer.
		/// </summary>
		public static FtpServer OldDefaultFtpServer { get { if (oldDefaultFtpServer != null) return oldDefaultFtpServer; else return defaultFtpServer; } }
	}
}
