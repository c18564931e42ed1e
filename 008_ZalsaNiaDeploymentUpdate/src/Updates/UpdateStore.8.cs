/*
 * Declares two static methods of the partial UpdateStore class, each handing a fixed list of
 * products for one 7.x minor release (13 and 12) to the helpers AddV7Update and
 * AddV7LibraryUpdate. Each method sets a local versionNumber and builds two platform-tagged
 * ZalsaNia.exe Executable objects, then makes one call per product: first the core, tooling, CAM,
 * Wire, SheetMetal and Interop entries, then a PDM server section with viewers, tools and material
 * and texture libraries. Every call gets an installer code string, an UpdateType and the
 * executables that go with it. The methods keep no fields of their own; every value is a local
 * passed straight into the helper calls.
 */
using System.Windows.Forms;
using ZalsaNia.Deployment.TX;

namespace ZalsaNia.Deployment.Update.Updates
{
  internal static partial class UpdateStore
  {
    /// <summary>
    /// Passes the 7.13 product list to AddV7Update and AddV7LibraryUpdate, one call per product and
    /// call form. Every call receives versionNumber, so the minor release is set in one place,
    /// while each installer code is a literal in its own call and must be edited there. Compared
    /// with the 7.12 list below, this one adds the Tooling MDL and DME Europe libraries, three CAM
    /// libraries, WorkManager, the Materials, Unstamping Materials and Leather Textures libraries,
    /// and the Wurth, Forster and Jansen libraries.
    /// </summary>
    private static void AddV713Updates()
    {
      // Minor release number. It is passed to every entry and concatenated into the service names
      // below, so 13 gives "ZalsaNia'Local Pdm Server 7.13".
      int versionNumber = 13;

      // Prepare executables used for library updates
      Executable topExe_X64 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);
      // These two instances are passed to most entries below, so one platform-tagged ZalsaNia.exe
      // description is shared by all of them. A change to either one affects every entry that
      // receives it.
      Executable topExe_X86 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);

      //----------------------------------------------------------------------
      // ZalsaNia core
      // --------------
      AddV7Update("ZalsaNia'Design",
                  versionNumber,
                  "{2F52B178-C49E-48AE-A30F-5C9912FC6E18}",
                  Platform.X64,
                  UpdateType.Cad,
                  new Executable[] {new Executable("ZalsaNia", "ZalsaNia.exe"),
                                          new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Local Pdm Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe") });
      // X86 twin of the Design entry above. The same three executables are built again as new
      // objects rather than shared, and only the code string and the Platform argument differ.
      // Both entries therefore carry the same local server service name for this release.
      AddV7Update("ZalsaNia'Design",
                  versionNumber,
                  "{994E8D36-A3AB-4C01-AF14-9FC37B11E835}",
                  Platform.X86,
                  UpdateType.Cad,
                  new Executable[] {new Executable("ZalsaNia", "ZalsaNia.exe"),
                                          new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Local Pdm Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe")});
      // Two-code form with no Platform argument: the code before topExe_X64 sits next to the
      // 64-bit ZalsaNia executable and the code before topExe_X86 next to the 32-bit one. Keep
      // each code beside the executable of its own platform when editing, because swapping the two
      // strings would put each code next to the other build.
      AddV7Update("ZalsaNia'Interop Spatial Kernel",
                  versionNumber,
                  "{57B0BEDE-DA95-440B-A3C8-8AA283757977}",
                  topExe_X64,
                  "{4FDB287F-9AE0-4BBE-8EBF-00E43FCB0DE7}",
                  topExe_X86,
                  UpdateType.Cad);
      // Library entries take one installer code for both platforms, plus both ZalsaNia
      // executables, so the library can be updated whichever ZalsaNia build is installed.
      AddV7LibraryUpdate("ZalsaNia'Design Libraries",
                          versionNumber,
                          "{AB9FD6B4-88BD-406E-9E8B-C122CCFC03B9}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      // Like Design Libraries, this entry gets one code string for both platforms. As called here,
      // AddV7LibraryUpdate receives a single code, so a product that needs separate per-platform
      // codes is written with the two-code AddV7Update form instead.
      AddV7LibraryUpdate("ZalsaNia'Design Vanel Library",
                          versionNumber,
                          "{AB597AEB-6007-4836-9002-926823F620ED}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      // Tooling Kernel is a separate call from Tooling, with its own pair of codes. Cam Kernel and
      // Cam further down follow the same pattern.
      AddV7Update("ZalsaNia'Tooling Kernel",
                  versionNumber,
                  "{4DB42C20-97D7-4753-8974-0198EE309232}",
                  topExe_X64,
                  "{C5A8EFAA-3F08-458D-BBB6-52CC0F46657F}",
                  topExe_X86,
                  UpdateType.Cad);
      // Tooling uses the same two-code form as its kernel and receives the very same topExe_X64
      // and topExe_X86 objects.
      AddV7Update("ZalsaNia'Tooling",
                  versionNumber,
                  "{CD79A703-D9E4-415A-809C-EA436730C5EE}",
                  topExe_X64,
                  "{E2EF8B36-DD36-4D11-8A24-7AE1224AD976}",
                  topExe_X86,
                  UpdateType.Cad);
      // Start of the tooling supplier libraries. Each call from here down to DME Europe passes
      // UpdateType.Cad, one code and the two shared ZalsaNia executables; only the product name
      // and the code change from call to call.
      AddV7LibraryUpdate("ZalsaNia'Tooling Meusburger Library",
                          versionNumber,
                          "{4822FF72-07FF-4A48-B573-399F1010EB8E}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      // A further library is added by copying one of these calls and changing only the name and
      // the code string. versionNumber and the two executables stay as they are.
      AddV7LibraryUpdate("ZalsaNia'Tooling Hasco Library",
                          versionNumber,
                          "{5656C9A8-E591-42E1-96BF-FB7658884629}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      // The DME Inch library has its own code and is separate from the DME Europe library further
      // down, which appears only in the 7.13 list.
      AddV7LibraryUpdate("ZalsaNia'Tooling DME Inch Library",
                          versionNumber,
                          "{DCB6BF2E-461C-40F0-BD7F-58BE5CB5A1D3}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Rabourdin Library",
                          versionNumber,
                          "{475FFF59-4D99-4C90-9C14-2AF300B84861}v",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      // No Platform argument is given here, because both platform executables are passed in the
      // same call.
      AddV7LibraryUpdate("ZalsaNia'Tooling Progressive Library",
                          versionNumber,
                          "{B0FD140F-40C4-46C3-AC74-228F8CA48E44}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      // Futaba and the libraries after it differ only by name and code. Every one of them receives
      // the topExe_X64 and topExe_X86 objects built at the top of the method.
      AddV7LibraryUpdate("ZalsaNia'Tooling Futaba Library",
                          versionNumber,
                          "{EFDEA392-8A2D-4D25-841A-FE855124BFF1}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Misumi Library",
                          versionNumber,
                          "{74CBBE04-21AB-4E63-BB6A-F20EE98FB67D}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Pedrotti Library",
                          versionNumber,
                          "{253936B5-BDC2-42AF-B107-7FF3185A72E0}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Polimold Library",
                          versionNumber,
                          "{FA4850C2-7FC4-431B-974A-F889D847ECA8}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling FCPK Library",
                          versionNumber,
                          "{B722AD3F-73A5-440C-A828-AA56FCCDA2FF}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Fibro Library",
                          versionNumber,
                          "{59D8BEC5-909D-4F0A-A3B4-035EB31E89C2}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      // PCS is the last tooling library that also appears in the 7.12 list; the two libraries that
      // follow appear only here.
      AddV7LibraryUpdate("ZalsaNia'Tooling PCS Library",
                          versionNumber,
                          "{6A54EFB7-D4F6-4D2F-9E90-16AD6D29A896}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );

      // The MDL library appears only in the 7.13 list. Its different indentation has no effect,
      // because its arguments match those of the neighbouring calls.
      AddV7LibraryUpdate("ZalsaNia'Tooling MDL Library",
                    versionNumber,
                    "{05B7A922-6367-4021-B881-150DC3B3D000}",
                    UpdateType.Cad,
                    topExe_X64,
                    topExe_X86
                    );

      // The DME Europe library also appears only in 7.13 and ends the tooling library block before
      // the CAM entries.
      AddV7LibraryUpdate("ZalsaNia'Tooling DME Europe Library",
                          versionNumber,
                          "{FEB0DC36-0166-442A-A637-DCC4558358B4}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );


      // CAM section: every entry from here down to SheetMetal Libraries passes UpdateType.Cam
      // instead of Cad. The argument shapes stay the same as in the core entries.
      AddV7Update("ZalsaNia'Cam Kernel",
                  versionNumber,
                  "{0EE39CF7-F4B8-44F2-8A55-6A26E45975D7}",
                  topExe_X64,
                  "{EADE8E0C-5E56-4FBD-ADA6-686A0B0C2EB8}",
                  topExe_X86,
                  UpdateType.Cam);
      // Cam follows its kernel with a separate pair of codes, as Tooling follows Tooling Kernel.
      AddV7Update("ZalsaNia'Cam",
                  versionNumber,
                  "{0E2904D8-A55E-4AA4-BDA0-1A3E1B8703C3}",
                  topExe_X64,
                  "{EF2063A0-CFC2-4694-9D91-EA5002F72392}",
                  topExe_X86,
                  UpdateType.Cam);
      // A trailing true follows the UpdateType here. In each of the two methods, only the three
      // Post Processors Base entries (Cam, Wire and SheetMetal) pass it; every other two-code call
      // leaves it off.
      AddV7Update("ZalsaNia'Cam Post Processors Base",
                  versionNumber,
                  "{45134CF6-B92F-4E2F-B2C5-745FBCB4BC13}",
                  topExe_X64,
                  "{11FC66DD-B077-4162-A093-7E847A2ECA6B}",
                  topExe_X86,
                  UpdateType.Cam,
                  true);
      // This product is registered for 32-bit only. Only the 32-bit ZalsaNia executable is given,
      // as a single Executable rather than an array.
      AddV7Update("ZalsaNia'Cam CoroPlus",
                  versionNumber,
                  "{8D4D29F4-1FF7-4B1B-8789-0B7FADB93325}",
                  Platform.X86,
                  UpdateType.Cam,
                  topExe_X86);
      // CAM libraries take UpdateType.Cam, whereas the tooling and texture libraries take Cad.
      // Apart from the name and the code, the type is the only argument that varies among the
      // library calls.
      AddV7LibraryUpdate("ZalsaNia'Cam Libraries",
                          versionNumber,
                          "{878F5AC9-4394-4B80-81D2-CBE413815ABB}",
                          UpdateType.Cam,
                          topExe_X64,
                          topExe_X86
                          );
      // The Equipments library is the first of three CAM libraries that appear only in the 7.13
      // list.
      AddV7LibraryUpdate("ZalsaNia'Cam Equipments Library",
                          versionNumber,
                          "{1C0148C0-88DB-4082-9207-1AF85EF0107B}",
                          UpdateType.Cam,
                          topExe_X64,
                          topExe_X86
                          );
      // The NC Machines library appears only in 7.13 and uses the same single-code form.
      AddV7LibraryUpdate("ZalsaNia'Cam NC Machines Library",
                          versionNumber,
                          "{9E825E2C-7DE8-4E11-9ED3-4E037BADD209}",
                          UpdateType.Cam,
                          topExe_X64,
                          topExe_X86
                          );
      // The Machining Tools library is the last of the CAM libraries found only in 7.13.
      AddV7LibraryUpdate("ZalsaNia'Cam Machining Tools Library",
                          versionNumber,
                          "{47C87533-FA5F-4055-9FFE-347B68D919EF}",
                          UpdateType.Cam,
                          topExe_X64,
                          topExe_X86
                          );

      // Wire repeats the CAM trio of product, Post Processors Base and libraries, all tagged
      // UpdateType.Cam.
      AddV7Update("ZalsaNia'Wire",
                  versionNumber,
                  "{1F76304D-EA2A-430B-A74F-227C0C4FECAF}",
                  topExe_X64,
                  "{F17F3BA4-DBA8-4FDD-80A2-BFA29934A64A}",
                  topExe_X86,
                  UpdateType.Cam);
      // This entry carries the same trailing true as the Cam Post Processors Base entry above.
      AddV7Update("ZalsaNia'Wire Post Processors Base",
                  versionNumber,
                  "{ECF0D641-ECB8-4F66-9E05-CCE57DB3AFF8}",
                  topExe_X64,
                  "{48C30F7F-6BF4-424A-A4A2-6F2C58D8AD94}",
                  topExe_X86,
                  UpdateType.Cam,
                  true);
      AddV7LibraryUpdate("ZalsaNia'Wire Libraries",
                          versionNumber,
                          "{28B1CB01-FB65-4E80-9784-41DEADBC3160}",
                          UpdateType.Cam,
                          topExe_X64,
                          topExe_X86
                          );

      // SheetMetal repeats the same trio as Cam and Wire, each with its own codes.
      AddV7Update("ZalsaNia'SheetMetal",
                  versionNumber,
                  "{81E2DCD3-FFEE-4460-9457-E4C332216CA2}",
                  topExe_X64,
                  "{AF9AD12E-4F4E-4107-8C73-E3461D1B7055}",
                  topExe_X86,
                  UpdateType.Cam);
      AddV7Update("ZalsaNia'SheetMetal Post Processors Base",
                  versionNumber,
                  "{A17A2196-5FDC-4D89-8C74-72145C108270}",
                  topExe_X64,
                  "{6EF2C42C-DB51-4414-931E-8A69F263EA9F}",
                  topExe_X86,
                  UpdateType.Cam,
                  true);
      AddV7LibraryUpdate("ZalsaNia'SheetMetal Libraries",
                          versionNumber,
                          "{DEDCF22B-2374-405B-880F-FB9C4FE88E42}",
                          UpdateType.Cam,
                          topExe_X64,
                          topExe_X86
                          );

      // ZalsaNia'Interop is the only entry in either list passed UpdateType.Interop. Interop
      // Spatial Kernel near the top is passed Cad.
      AddV7Update("ZalsaNia'Interop",
                  versionNumber,
                  "{B6407D9F-0F78-44B6-B55B-D9ACF1F3BE98}",
                  topExe_X64,
                  "{C62E6FE7-A1AE-46AD-9521-4DBFA1849D8A}",
                  topExe_X86,
                  UpdateType.Interop);
      // Audros PLM Link has only a 32-bit registration: Platform.X86 plus topExe_X86 on its own,
      // so no 64-bit code is listed for it.
      AddV7Update("ZalsaNia'Audros PLM Link",
                  versionNumber,
                  "{97482950-4F41-41D3-BC90-793DC78228B5}",
                  Platform.X86,
                  UpdateType.Cad,
                  topExe_X86);
      // WorkManager uses the same 32-bit-only form and appears only in the 7.13 list.
      AddV7Update("ZalsaNia'WorkManager",
                  versionNumber,
                  "{89855E6E-C1A9-4DEC-95B5-DE3D6FAB06A1}",
                  Platform.X86,
                  UpdateType.Cad,
                  topExe_X86);

      //----------------------------------------------------------------------
      // PDM Server
      // ----------
      AddV7Update("ZalsaNia'Pdm Server",
                  versionNumber,
                  "{2244C109-6D2B-4C9A-AC6E-A0A1554AC245}",
                  Platform.X64,
                  UpdateType.Cad,
                  new Executable[] {new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
                                          new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe") });

      // X86 twin of the Pdm Server entry above. Its two service names lack the word Local used in
      // the Design entries, so with versionNumber 13 they read "ZalsaNia'Pdm Server 7.13" and
      // "ZalsaNia'Pdm File Server 7.13". The two admin executables get no third argument.
      AddV7Update("ZalsaNia'Pdm Server",
                  versionNumber,
                  "{BE1ED28D-2429-4315-B6F3-3A3CF5062F9F}",
                  Platform.X86,
                  UpdateType.Cad,
                  new Executable[] {new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
                                          new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe") });

      // Pdm Explorer names its own executable rather than ZalsaNia.exe. A separate Executable
      // object without a Platform tag is built for each platform slot instead of one shared
      // instance.
      AddV7Update("ZalsaNia'Pdm Explorer",
                  versionNumber,
                  "{75FF5BC8-66F1-456E-BBA6-225BBDBEAE9B}",
                  new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"),
                  "{343F27BE-27A7-4D28-97AA-FDB7254DCC00}",
                  new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"),
                  UpdateType.Cad);

      // Web Explorer Agent is registered for 64-bit only, with a one-element executable array, and
      // no X86 code is listed.
      AddV7Update("ZalsaNia'Web Explorer Agent",
                  versionNumber,
                  "{B7878088-9AD4-4C89-B942-7C5EBD739FA6}",
                  Platform.X64,
                  UpdateType.Cad,
                  new Executable[] {new Executable("ZalsaNia'Web Explorer Agent", "ZalsaNia.Web.Explorer.AgentService.exe")});

      // Viewer uses the two-code form with ZalsaNia.Viewer.exe, built without a Platform tag, in
      // both slots.
      AddV7Update("ZalsaNia'Viewer",
                  versionNumber,
                  "{0B7DF1FF-33A0-4BA5-920F-0E9E6A098DD9}",
                  new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
                  "{80C54E2D-2E17-4673-A10E-762ED6BE0625}",
                  new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
                  UpdateType.Cad);

      // Viewer Pro closes the same ZalsaNia.Viewer.exe as Viewer, so updating either one requires
      // the viewer program to be closed.
      AddV7Update("ZalsaNia'Viewer Pro",
                  versionNumber,
                  "{6E90FE33-A1B1-4B3D-B3B4-EE52FB12B175}",
                  new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
                  "{8DF845EB-FDAD-4653-8ECD-BD18CF0F3274}",
                  new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
                  UpdateType.Cad);

      // In this list Quote has a single 32-bit code and a one-element array. The 7.12 list instead
      // gives Quote a code for each platform through the two-code form.
      AddV7Update("ZalsaNia'Quote",
            versionNumber,
            "{9AD07706-5489-4939-8BCA-AF5B42147F75}",
            Platform.X86,
            UpdateType.Cad,
            new Executable[] {new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe")});

      // The OpenPackage Creator closes its own executable and not ZalsaNia.exe.
      AddV7Update("ZalsaNia'OpenPackage Creator",
                  versionNumber,
                  "{4C8CB77F-BF57-46B6-8397-ECA14B7D21EC}",
                  new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"),
                  "{3C40F4F6-A381-4E98-A713-322369C4F50E}",
                  new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"),
                  UpdateType.Cad);

      // The material and texture libraries follow the same single-code library pattern and close
      // only ZalsaNia.
      AddV7LibraryUpdate("ZalsaNia Materials Library",
                  versionNumber,
                  "{2C4B18F5-77C7-4D16-93B9-3E5BC67E7A47}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      // Unstamping Materials, like the Materials library above it, appears only in the 7.13 list.
      AddV7LibraryUpdate("ZalsaNia Unstamping Materials Library",
                  versionNumber,
                  "{8920BE94-479C-42EC-AD1D-FB8D50E91D9B}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      // Start of the texture libraries. Each one is Cad-typed and receives the two shared ZalsaNia
      // executables.
      AddV7LibraryUpdate("ZalsaNia Textures Library",
                  versionNumber,
                  "{C062D3CC-28E4-49C4-85AD-4EC817D9024C}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Brick Textures Library",
                  versionNumber,
                  "{6BB9068F-D800-43C0-9161-170146EEEB1B}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Concrete Textures Library",
                  versionNumber,
                  "{98B409AE-6938-4FF3-BE05-3D28237B4D91}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Fabric Textures Library",
                  versionNumber,
                  "{CA5A9091-081F-4F7C-B649-51F704CE0399}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Floor Textures Library",
                  versionNumber,
                  "{A558E87A-4C6C-4EDC-A28C-CB0E2092F022}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Industrial Textures Library",
                  versionNumber,
                  "{02564E9A-7BB4-400D-A56D-0A1F9C6AB72A}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Jewelry Textures Library",
                  versionNumber,
                  "{567C16B9-C5CF-415C-BF4D-EB30B0583134}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      // Jewelry Materials sits among the texture libraries and uses exactly the same call form.
      AddV7LibraryUpdate("ZalsaNia Jewelry Materials Library",
                  versionNumber,
                  "{4F79B29B-DD2C-4F21-B75E-F8E3234C7F2E}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Stone Textures Library",
                  versionNumber,
                  "{1FE13E1C-E71C-43C3-AE8D-33260E5E8E5A}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Tile Textures Library",
                  versionNumber,
                  "{B19EE565-0D75-431C-8197-8A3E60C45B87}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Wall Textures Library",
                  versionNumber,
                  "{2182EA34-1F1A-4C50-BE59-4453FFDD3BF0}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Wood Textures Library",
                  versionNumber,
                  "{8E3DD998-D3D7-478C-B430-15407A2010AF}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      // Leather Textures appears only in the 7.13 list.
      AddV7LibraryUpdate("ZalsaNia Leather Textures Library",
                  versionNumber,
                  "{43440CCE-0203-49E3-AA37-C954C95D8E86}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );


      // The Wurth, Forster and Jansen libraries, from here down to Check, appear only in the 7.13
      // list.
      AddV7LibraryUpdate("ZalsaNia Wurth Library",
                  versionNumber,
                  "{FB741038-CD17-4CB6-B999-2DCF28814A49}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Forster Library",
                  versionNumber,
                  "{024E42CF-D011-4167-8B29-E30064F965FD}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Jansen Library",
                  versionNumber,
                  "{C1CBF42F-7689-4113-843E-F6529213D634}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      // Check is registered for both platforms, with ZalsaNia.exe to be closed on each.
      AddV7Update("ZalsaNia'Check",
                  versionNumber,
                  "{9991DD70-6DF5-4FF5-B502-B87EB557B81A}",
                  topExe_X64,
                  "{191B8923-4FD5-4A50-A87E-E72DE4B99D46}",
                  topExe_X86,
                  UpdateType.Cad);
    }

    /// <summary>
    /// Same pattern for minor release 12: versionNumber is 12 and a new pair of shared ZalsaNia
    /// executables is built. These objects are separate from the ones created in AddV713Updates, so
    /// the two lists share nothing and either can be edited on its own. Codes are written out per
    /// release in each call.
    /// </summary>
    private static void AddV712Updates()
    {
      // Minor release number for this list. It yields names such as "ZalsaNia'Pdm Server 7.12" in
      // the service entries.
      int versionNumber = 12;

      // Prepare executables used for library updates
      Executable topExe_X64 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);
      // Both shared executables carry a Platform tag, unlike the executables built inline in the
      // Design and PDM arrays.
      Executable topExe_X86 = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);

      //----------------------------------------------------------------------
      // ZalsaNia core
      // --------------
      AddV7Update("ZalsaNia'Design",
                  versionNumber,
                  "{74F593BA-2848-4E76-A34F-88D8CB31EFFE}",
                  Platform.X64,
                  UpdateType.Cad,
                  new Executable[] {new Executable("ZalsaNia", "ZalsaNia.exe"),
                                          new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Local Pdm Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe") });
      // X86 twin of the 7.12 Design entry. With versionNumber 12, its service name reads
      // "ZalsaNia'Local Pdm Server 7.12".
      AddV7Update("ZalsaNia'Design",
                  versionNumber,
                  "{8AA5F5B6-3838-496F-BA90-30805FF2208C}",
                  Platform.X86,
                  UpdateType.Cad,
                  new Executable[] {new Executable("ZalsaNia", "ZalsaNia.exe"),
                                          new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Local Pdm Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe")});
      // From here the 7.12 list keeps the 7.13 order for the products the two lists share, so
      // matching entries can be compared side by side.
      AddV7Update("ZalsaNia'Interop Spatial Kernel",
                  versionNumber,
                  "{ED3C06E7-28A3-4409-9D50-9FD725F80FFF}",
                  topExe_X64,
                  "{3580290F-8BBB-4AFE-95C6-4A9E9E8E56EC}",
                  topExe_X86,
                  UpdateType.Cad);
      AddV7LibraryUpdate("ZalsaNia'Design Libraries",
                          versionNumber,
                          "{2309DDA6-DCDA-4256-B58F-B308B9AB5163}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Design Vanel Library",
                          versionNumber,
                          "{F766F4F4-0FA6-47ED-A2D6-7B5080E464F4}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7Update("ZalsaNia'Tooling Kernel",
                  versionNumber,
                  "{D05D5E45-DDC5-439E-A1E2-70934692CFCD}",
                  topExe_X64,
                  "{9CCCD935-91AE-4BBA-8C33-424E70D7632B}",
                  topExe_X86,
                  UpdateType.Cad);
      AddV7Update("ZalsaNia'Tooling",
                  versionNumber,
                  "{D9C38142-7F04-4056-B4A4-4F40C0AA3DFA}",
                  topExe_X64,
                  "{E1DA595E-8385-4197-8DAE-E407EE320807}",
                  topExe_X86,
                  UpdateType.Cad);
      // The 7.12 tooling libraries end with PCS; MDL and DME Europe have no entry in this list.
      AddV7LibraryUpdate("ZalsaNia'Tooling Meusburger Library",
                          versionNumber,
                          "{67094366-EFC5-4310-9EDA-7D2612F061B2}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Hasco Library",
                          versionNumber,
                          "{9BBA3DB5-BF74-407C-AC60-4F0CABE7CC40}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling DME Inch Library",
                          versionNumber,
                          "{2DCB7907-575C-4F22-8B1E-7DCDAECFD20B}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Rabourdin Library",
                          versionNumber,
                          "{625D0A97-C621-48E1-AC92-0EB69B940ADF}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Progressive Library",
                          versionNumber,
                          "{398CEF31-F524-4B9C-B5C7-0E9D110112A5}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Futaba Library",
                          versionNumber,
                          "{E09A2E61-644D-460B-B5AA-F9A4AE100ABB}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Misumi Library",
                          versionNumber,
                          "{6F064DC8-61D0-4D37-81AE-AA9F660E260F}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Pedrotti Library",
                          versionNumber,
                          "{6A5C1507-1EE6-4E01-B31C-781A6FFA46A6}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Polimold Library",
                          versionNumber,
                          "{21455C1B-F2CF-4B7D-A239-EB1C25E87DFF}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling FCPK Library",
                          versionNumber,
                          "{9DB1763E-F11A-4E3C-B8C1-66D7C8D13A1C}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling Fibro Library",
                          versionNumber,
                          "{7D52CC0D-1693-4249-8EBB-A1AA0755837D}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );
      AddV7LibraryUpdate("ZalsaNia'Tooling PCS Library",
                          versionNumber,
                          "{94EB4E11-B671-4859-B62F-3B4C0F8388EB}",
                          UpdateType.Cad,
                          topExe_X64,
                          topExe_X86
                          );



      // CAM section for 7.12, with UpdateType.Cam throughout.
      AddV7Update("ZalsaNia'Cam Kernel",
                  versionNumber,
                  "{04A9A6D9-7729-40DE-81AC-ACFD22A87587}",
                  topExe_X64,
                  "{42656528-E805-4C01-8EC8-81D1C11EA49C}",
                  topExe_X86,
                  UpdateType.Cam);
      AddV7Update("ZalsaNia'Cam",
                  versionNumber,
                  "{CEF3E7E6-7EEE-43C1-BB11-8F60D7A88180}",
                  topExe_X64,
                  "{C8AF61BE-8171-4B0F-873B-E6417E4519D3}",
                  topExe_X86,
                  UpdateType.Cam);
      // This entry has the same trailing true as the 7.13 Post Processors Base entries.
      AddV7Update("ZalsaNia'Cam Post Processors Base",
                  versionNumber,
                  "{BB1D7C31-C991-4A14-99F9-5558E3928A57}",
                  topExe_X64,
                  "{C4EBDFD9-6D84-42DC-B523-F3070B0529A4}",
                  topExe_X86,
                  UpdateType.Cam,
                  true);
      AddV7Update("ZalsaNia'Cam CoroPlus",
                  versionNumber,
                  "{4F8EA395-0853-4D55-B8F2-70F8F49713D6}",
                  Platform.X86,
                  UpdateType.Cam,
                  topExe_X86);
      // Cam Libraries is the only CAM library in this list. The Equipments, NC Machines and
      // Machining Tools libraries have no 7.12 entry.
      AddV7LibraryUpdate("ZalsaNia'Cam Libraries",
                          versionNumber,
                          "{4CF9ECAE-8EB3-47E9-B863-431B7B855548}",
                          UpdateType.Cam,
                          topExe_X64,
                          topExe_X86
                          );

      AddV7Update("ZalsaNia'Wire",
                  versionNumber,
                  "{7FDF1BA9-B0FF-4E07-8902-5950D440C847}",
                  topExe_X64,
                  "{E3048791-BD44-4CCE-A59D-801A9C45CAE4}",
                  topExe_X86,
                  UpdateType.Cam);
      AddV7Update("ZalsaNia'Wire Post Processors Base",
                  versionNumber,
                  "{10D5DE39-9785-4E3B-BA1A-403204E86AC9}",
                  topExe_X64,
                  "{71FC6E82-5247-4E2F-B519-27FC4023B4E6}",
                  topExe_X86,
                  UpdateType.Cam,
                  true);
      AddV7LibraryUpdate("ZalsaNia'Wire Libraries",
                          versionNumber,
                          "{B5F38939-33D7-4F6B-87C6-5458F91A956E}",
                          UpdateType.Cam,
                          topExe_X64,
                          topExe_X86
                          );

      AddV7Update("ZalsaNia'SheetMetal",
                  versionNumber,
                  "{44DCE702-F50A-406E-9DAF-F8CFCA634B5D}",
                  topExe_X64,
                  "{638A61BF-7477-4B39-B35E-2B5C4683DA32}",
                  topExe_X86,
                  UpdateType.Cam);
      AddV7Update("ZalsaNia'SheetMetal Post Processors Base",
                  versionNumber,
                  "{17F0483B-1280-43C1-BFCA-4CC0D810BEF0}",
                  topExe_X64,
                  "{845F2580-76AA-4CD3-810F-C79F9C745B76}",
                  topExe_X86,
                  UpdateType.Cam,
                  true);
      AddV7LibraryUpdate("ZalsaNia'SheetMetal Libraries",
                          versionNumber,
                          "{26243AC9-BE82-40CA-B963-7A0A0CECEDE6}",
                          UpdateType.Cam,
                          topExe_X64,
                          topExe_X86
                          );

      AddV7Update("ZalsaNia'Interop",
                  versionNumber,
                  "{86B48B46-7901-405F-B683-EF3D579E62FB}",
                  topExe_X64,
                  "{916C3BFB-3FB9-44E8-8A75-9F3FC9EBAF00}",
                  topExe_X86,
                  UpdateType.Interop);
      // Audros PLM Link ends the core section of this list, and there is no WorkManager entry for
      // 7.12.
      AddV7Update("ZalsaNia'Audros PLM Link",
                  versionNumber,
                  "{F39482C4-61E8-4851-B823-72A678825AD5}",
                  Platform.X86,
                  UpdateType.Cad,
                  topExe_X86);

      //----------------------------------------------------------------------
      // PDM Server
      // ----------

      AddV7Update("ZalsaNia'Pdm Server",
                  versionNumber,
                  "{9C0A2F28-A40F-4A5E-8476-84C24FA6FF88}",
                  Platform.X64,
                  UpdateType.Cad,
                  new Executable[] {new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
                                          new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe") });

      // With versionNumber 12, the service names become "ZalsaNia'Pdm Server 7.12" and
      // "ZalsaNia'Pdm File Server 7.12". The concatenation adds no padding, so a single-digit
      // number such as 5 would give "7.5", not "7.05".
      AddV7Update("ZalsaNia'Pdm Server",
                  versionNumber,
                  "{D61DE707-4FA4-46F8-8258-4186C8D63C4E}",
                  Platform.X86,
                  UpdateType.Cad,
                  new Executable[] {new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
                                          new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + versionNumber.ToString()),
                                          new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe") });

      // Pdm Explorer keeps the same shape as in 7.13, with its own pair of codes.
      AddV7Update("ZalsaNia'Pdm Explorer",
                  versionNumber,
                  "{AFFB2D33-10C0-450D-8D90-64BCF4BD41AA}",
                  new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"),
                  "{CE680AF0-8623-4BBE-A597-8B3C4AAE6C5A}",
                  new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"),
                  UpdateType.Cad);

      // Registered for 64-bit only with a one-element array, as in 7.13.
      AddV7Update("ZalsaNia'Web Explorer Agent",
                  versionNumber,
                  "{43D2AA38-E05F-4EBA-831F-50D174647CA4}",
                  Platform.X64,
                  UpdateType.Cad,
                  new Executable[] {new Executable("ZalsaNia'Web Explorer Agent", "ZalsaNia.Web.Explorer.AgentService.exe")});
      AddV7Update("ZalsaNia'Viewer",
                  versionNumber,
                  "{5A1F380D-2A73-4CCD-BF32-FB015C38C0EB}",
                  new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
                  "{5CA0A322-8540-4780-A85C-5AFDC6E920B0}",
                  new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
                  UpdateType.Cad);

      // Viewer Pro again names ZalsaNia.Viewer.exe in both slots, the same executable as the
      // Viewer entry.
      AddV7Update("ZalsaNia'Viewer Pro",
                  versionNumber,
                  "{9593F4ED-EC3E-45A5-A665-CF76F8173F3A}",
                  new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
                  "{49A77E40-292E-4D79-A420-499AA2A370FE}",
                  new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
                  UpdateType.Cad);

      // Here Quote takes the two-code form with ZalsaNia.Quote.exe in both slots, whereas the 7.13
      // list gives it one 32-bit code.
      AddV7Update("ZalsaNia'Quote",
                  versionNumber,
                  "{DB7F7DB3-78B0-4D4C-9302-249D92EDBDDA}",
                  new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"),
                  "{9D7B42E1-FA44-4F28-B898-DD03521910C4}",
                  new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"),
                  UpdateType.Cad);

      AddV7Update("ZalsaNia'OpenPackage Creator",
                  versionNumber,
                  "{4C8CB77F-BF57-46B6-8397-ECA14B7D21EC}",
                  new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"),
                  "{3C40F4F6-A381-4E98-A713-322369C4F50E}",
                  new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"),
                  UpdateType.Cad);

      // The 7.12 texture block starts with the Textures Library. There is no Materials or
      // Unstamping Materials entry before it.
      AddV7LibraryUpdate("ZalsaNia Textures Library",
                  versionNumber,
                  "{EC8941D4-D8EA-45F5-B830-87E251631EE3}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Brick Textures Library",
                  versionNumber,
                  "{F1614534-7759-4CED-889D-B32005B3D038}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Concrete Textures Library",
                  versionNumber,
                  "{AA7145CA-686C-460B-BC2A-6B9E1AE2CE80}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Fabric Textures Library",
                  versionNumber,
                  "{D46D9F05-06C7-42DB-B8CB-897D75902E99}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Floor Textures Library",
                  versionNumber,
                  "{26D9AD31-C674-4BD7-B31E-3B11956BB932}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Industrial Textures Library",
                  versionNumber,
                  "{09ED729F-DDF9-4E4F-A8E9-8DF989FBD4A7}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Jewelry Textures Library",
                  versionNumber,
                  "{E241BF29-F936-4CE5-BF84-1F7924C8A8EA}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Jewelry Materials Library",
                  versionNumber,
                  "{FC8899C9-C0DF-4411-BFBD-433A54E5128A}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Stone Textures Library",
                  versionNumber,
                  "{02AC770A-A0CF-4190-8BA5-D116DE02744C}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Tile Textures Library",
                  versionNumber,
                  "{3CBDDE6A-05EA-497D-B204-F819C2777DE1}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      AddV7LibraryUpdate("ZalsaNia Wall Textures Library",
                  versionNumber,
                  "{A15E7BAB-E324-4AAE-A857-2ACEE4EE984D}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      // Wood Textures is the last library in this list; Leather Textures, Wurth, Forster and
      // Jansen have no 7.12 entry.
      AddV7LibraryUpdate("ZalsaNia Wood Textures Library",
                  versionNumber,
                  "{BDFDF144-F8EB-4C9E-BED0-0C496A0024F9}",
                  UpdateType.Cad,
                  topExe_X64,
                  topExe_X86
                  );

      // Check ends the 7.12 list, using the two-code form with both shared ZalsaNia executables,
      // as in 7.13.
      AddV7Update("ZalsaNia'Check",
                  versionNumber,
                  "{AE1B1FDA-7FC4-45CC-B7BC-EA5D5B266C3B}",
                  topExe_X64,
                  "{E48AEACC-AFB3-4414-82FC-259D58349C02}",
                  topExe_X86,
                  UpdateType.Cad);
    }
  }
}
