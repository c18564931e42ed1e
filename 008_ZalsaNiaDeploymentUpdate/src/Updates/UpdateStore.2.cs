/*
 * Builds the catalogue of self-update entries by appending one descriptor per installable
 * component and platform to the shared updates collection. AddV620Updates, AddV621Updates and
 * AddV622Updates each fix a minor number and register every component with its own installer
 * product code through AddV6Update overloads that create ZalsaNiaV6Update objects.
 * AddV6Updates(int) is the older builder for any minor: it registers entries with no product code,
 * usually as an X86/X64 pair. Every method here only appends. None of them checks for an existing
 * entry, so running one twice adds its entries again.
 */
using ZalsaNia.Deployment.TX;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Deployment.Update.Updates
{
  /// <summary>
  /// Store to manage all self-update informations for ZalsaNia.
  /// </summary>
  internal static partial class UpdateStore
  {

    #region Private static methods

    // Add V 6.20 updates.
    private static void AddV620Updates()
    {
      // Modified at each version minor digit change.
      int minor = 20;

      // Generic executables for generic Design, InteropSK, Cam updates.
      Executable[] executablesX64 = { new Executable("ZalsaNia", "top6" + minor.ToString() + ".exe", Platform.X64), new Executable("ZalsaNia", "top6" + minor.ToString() + "classic.exe", Platform.X64) };

      // Updates.
      AddV6Update("ZalsaNia'Design", minor, @"{A0013929-D443-4179-8237-4399C5F8040D}", Platform.X64, UpdateType.Cad, executablesX64);
      // The Interop entry reuses the shared X64 array and is typed UpdateType.Cad here, while
      // AddV6Updates registers its interop entries as UpdateType.Interop; the type comes only from
      // this argument, never from the name.
      AddV6Update("ZalsaNia'Interop Spatial Kernel", minor, @"{2B80D861-E893-4869-A279-206F07DE1FD3}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Design Libraries", minor, @"{56F37311-72BB-45AF-ADE5-74664876F35A}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Design Samples", minor, @"{D33F30A5-6DFE-45F6-B747-BB444EB2CDB0}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Planner", minor, @"{EC12EF26-4257-45C3-A51C-2B644C66E8A8}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Dec", minor, @"{B9BB49CE-FDC6-4E78-AA10-14F3CB02718A}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Fold", minor, @"{2AA02AE1-8D67-4FA8-B7D5-AD35D023A49A}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Tooling", minor, @"{53D27479-5C0A-43F2-A895-9024C68B25DA}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Progress", minor, @"{2E80069D-95AD-4585-B436-DB8EC17DD1F4}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wizard", minor, @"{4525DFCA-8696-4FB8-9899-B1B16490849C}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Lip", minor, @"{FD72F306-7356-4473-BB74-77C462E12FF2}", Platform.X64, UpdateType.Cad, executablesX64);
      // From this line the type argument switches to UpdateType.Cam for the kernel, tool, edit,
      // control, wire and sheet metal entries; all of them still point at the same two X64
      // executables.
      AddV6Update("ZalsaNia'Cam Kernel Zmi", minor, @"{433A2500-EB75-47F6-B8B0-ED4C6A3847C0}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Cam Kernel", minor, @"{72E60122-6EE9-4B84-BB7C-2D63B7221EDE}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Cam", minor, @"{404A719A-5099-4002-8909-2E524D850D11}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Tool Database", minor, @"{DD33F47D-87C4-4953-9E79-24A77AB272F8}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Tool", minor, @"{2E2730CA-39AE-49CD-84EF-0CB913006907}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Edit", minor, @"{4DB5C2C3-3073-4B79-ADE8-965F44AE5BCD}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Control", minor, @"{05FBE4B9-A553-49C6-A2BD-97842994FA43}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Wire", minor, @"{4F3D255E-2132-4EE3-B182-2109F751915C}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'SheetMetal", minor, @"{6458E0C4-5664-41EA-8CD5-34C291FDE904}", Platform.X64, UpdateType.Cam, executablesX64);
      // The wood entries go back to UpdateType.Cad, except the WoodCam entry at the end of the
      // block, which is typed Cam.
      AddV6Update("ZalsaNia'Wood", minor, @"{BC5D6281-A8A2-48C7-9495-CBEBD72C3541}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Libraries", minor, @"{BB755510-B97B-4C3C-8D76-BBDD817B4997}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Textures", minor, @"{627B4EA4-0322-40DC-B4C5-687B37D7B514}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Blum Hardware Library", minor, @"{D7141E63-3C0B-4F87-86FE-6BC801450243}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Hettich Hardware Library", minor, @"{6059275E-C30A-47A5-A7B1-C34F89080C0C}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'WoodCam", minor, @"{DDD47221-4C60-4178-BF62-D32CBA9528E3}", Platform.X64, UpdateType.Cam, executablesX64);

      // Generic executables for TopViewer updates.
      Executable[] executablesViewerX86 = { new Executable("ZalsaNia'Viewer", "topview.exe") };
      // Finder gets its own one-element array so that its entry names only topfinder.exe. These
      // Executable objects are built without the platform argument the X64 array passes.
      Executable[] executablesFinderX86 = { new Executable("ZalsaNia'Finder", "topfinder.exe") };
      // Viewer and Viewer Samples share one executable array, and both are registered for
      // Platform.X86 only, with no X64 counterpart.
      AddV6Update("ZalsaNia'Viewer", minor, @"{33237117-05AF-4FD6-94D2-20358622A90D}", Platform.X86, UpdateType.Cad, executablesViewerX86);
      AddV6Update("ZalsaNia'Viewer Samples", minor, @"{D0E71078-C973-41B6-B464-5A2401FF3687}", Platform.X86, UpdateType.Cad, executablesViewerX86);
      AddV6Update("ZalsaNia'Finder", minor, @"{37779F53-FF5A-46CA-8EAB-9711440BAD86}", Platform.X86, UpdateType.Cad, executablesFinderX86);

      // Ads is placed after the X86 block but is an X64 entry, so it reuses executablesX64, which
      // resolves to top620.exe and top620classic.exe for minor 20.
      AddV6Update("ZalsaNia'Ads", minor, @"{E42E90EB-B0CC-4D69-9288-CCA67C5EA402}", Platform.X64, UpdateType.Cad, executablesX64);
    }

    // Add V 6.21 updates.
    private static void AddV621Updates()
    {
      // Modified at each version minor digit change.
      int minor = 21;

      // Generic executables for generic Design, InteropSK, Cam updates.
      Executable[] executablesX64 = { new Executable("ZalsaNia", "top6" + minor.ToString() + ".exe", Platform.X64), new Executable("ZalsaNia", "top6" + minor.ToString() + "classic.exe", Platform.X64) };

      // Updates.
      AddV6Update("ZalsaNia'Design", minor, @"{B6DDB191-4188-4D18-9933-EF91D730922F}", Platform.X64, UpdateType.Cad, executablesX64);
      // The 6.21 list repeats the 6.20 component names. Each entry differs only in its product
      // code and minor, and here the executables become top621.exe and top621classic.exe.
      AddV6Update("ZalsaNia'Interop Spatial Kernel", minor, @"{32B1F6AC-B691-4929-B096-A02FFA15333E}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Design Libraries", minor, @"{0B50992F-61B6-4BE4-AD73-D9C15F64214A}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Design Samples", minor, @"{7491F716-77DD-41D5-88BD-186B780CE219}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Planner", minor, @"{DD366AB1-3CEB-437A-B26B-6C71ED3C8483}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Dec", minor, @"{2145CAA1-A2F7-4BC6-833F-E37EDF55C85B}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Fold", minor, @"{4E0611E2-8F5C-4FCE-A212-41B1BEDCB69B}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Tooling", minor, @"{06B3F714-BBD7-4DB0-AF48-ECFB03838B22}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Progress", minor, @"{9DEC0B9E-7E6D-426F-A1A3-846C45E51AAC}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wizard", minor, @"{C0E4092F-AF00-4A74-983E-CC8CC72BFAC4}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Lip", minor, @"{3DEA2403-15D4-446B-B3B3-8801EA2035A2}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Cam Kernel Zmi", minor, @"{5CA7F79E-C1D0-4D46-8913-9E675DC6F692}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Cam Kernel", minor, @"{A0C09FD1-6F4F-493F-A3B0-335E56D182C9}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Cam", minor, @"{FC883DDB-C2A1-4E54-9A94-4F387E3FD4E7}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Tool Database", minor, @"{D155410C-FAAB-4590-954C-CC4297232278}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Tool", minor, @"{D2ECFE59-74D5-479F-8A9C-948A47E115F9}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Edit", minor, @"{A1C5BC89-5300-4931-9E77-97A6729795A5}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Control", minor, @"{FD821388-5E0B-4511-B327-FA1C8DD303A5}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Wire", minor, @"{F65BF51C-75D0-4DFD-996A-D44239CE5777}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'SheetMetal", minor, @"{F88FB290-AA41-475A-9E00-7C82FA78E0F8}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Wood", minor, @"{2AA3CE35-ABDE-48CB-AB10-6337012881DE}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Libraries", minor, @"{023D3844-8A42-44C9-892C-43359AD13261}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Textures", minor, @"{761C923E-3238-45C9-9BAB-8FF8E7FAD058}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Blum Hardware Library", minor, @"{3AF8A53A-BB8F-40FD-A748-A38CD2DA14FA}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Hettich Hardware Library", minor, @"{0835A675-1870-44D7-BD0D-779E918D0DD1}", Platform.X64, UpdateType.Cad, executablesX64);
      // These five library entries first appear in the 6.21 list. They sit alongside the two older
      // hardware library entries rather than replacing them.
      AddV6Update("ZalsaNia'Wood HETTICH Library", minor, @"{5C3B64ED-8DF5-47CD-BCAD-E3E41F2B72BF}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood GRASS Library", minor, @"{C5A718C1-5B83-43E1-9A59-23749E9C83CF}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood OVVO Library", minor, @"{52290E23-B08E-4A37-BCF4-B4C1A76FD4F0}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood BLUM Library", minor, @"{3528F648-336D-4F59-B94E-FAECB7886900}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood HAFELE Library", minor, @"{044623C8-29B0-4DE5-9C4D-2578ABFD04F5}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'WoodCam", minor, @"{A01E3BCE-D152-4DBA-8CED-AA552049DBC4}", Platform.X64, UpdateType.Cam, executablesX64);

      // Generic executables for TopViewer updates.
      Executable[] executablesViewerX86 = { new Executable("ZalsaNia'Viewer", "topview.exe") };
      // As in 6.20, the X86 executables are built with the two-argument Executable constructor,
      // and Finder keeps a separate array from Viewer.
      Executable[] executablesFinderX86 = { new Executable("ZalsaNia'Finder", "topfinder.exe") };
      AddV6Update("ZalsaNia'Viewer", minor, @"{FE177DC9-4D7D-4E51-AED2-1F6334818FA7}", Platform.X86, UpdateType.Cad, executablesViewerX86);
      AddV6Update("ZalsaNia'Viewer Samples", minor, @"{D10E5DE3-6773-4468-80DC-A07AE5C5BF96}", Platform.X86, UpdateType.Cad, executablesViewerX86);
      AddV6Update("ZalsaNia'Finder", minor, @"{348D08FC-33D5-45CD-A007-8FC183BF2B94}", Platform.X86, UpdateType.Cad, executablesFinderX86);

      // Ads and Check both reuse the X64 array. Check is absent from the 6.20 list.
      AddV6Update("ZalsaNia'Ads", minor, @"{47A3C2F6-D973-42CF-A45E-407C2C8A499A}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Check", minor, @"{984AFE2D-4221-4032-9544-B1037E486F62}", Platform.X64, UpdateType.Cad, executablesX64);

      // Generic executables for TopID updates.
      Executable[] executablesIdX86 = { new Executable("TopID", "TopID.exe") };
      // TopID is registered only for X86 and uses its own array holding TopID.exe. That file name
      // does not contain the minor number, unlike the generic X64 names.
      AddV6Update("TopID", minor, @"{FCF4B2E1-6652-45D7-B404-8E56555506C4}", Platform.X86, UpdateType.Cad, executablesIdX86);
    }

    // Add V 6.22 updates.
    private static void AddV622Updates()
    {
      // Modified at each version minor digit change.
      int minor = 22;

      // Generic executables for generic Design, InteropSK, Cam updates.
      Executable[] executablesX64 = { new Executable("ZalsaNia", "top6" + minor.ToString() + ".exe", Platform.X64), new Executable("ZalsaNia", "top6" + minor.ToString() + "classic.exe", Platform.X64) };

      // Updates.
      AddV6Update("ZalsaNia'Design", minor, @"{30777956-6DBA-4B7A-AA29-CC7B072A1BAA}", Platform.X64, UpdateType.Cad, executablesX64);
      // The 6.22 list keeps the same shape with new product codes. Tooling and Progress are
      // appended before Dec and Fold here, so entries reach the collection in a different order
      // than in 6.21.
      AddV6Update("ZalsaNia'Interop Spatial Kernel", minor, @"{9B0DB79A-B7CF-4877-99E6-42E1DDBC8707}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Design Libraries", minor, @"{7FA2A3AD-57EC-4855-B5A0-9D4537A40E8A}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Design Samples", minor, @"{D7579921-C2DE-4F28-81D7-0669F00B7BD1}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Planner", minor, @"{A609A461-65C4-4144-81B1-4B0251498D86}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Tooling", minor, @"{75DAA55B-FE01-457D-A6A5-22E29C360574}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Progress", minor, @"{EDED5D50-8694-4FA0-9A30-E8EC8373BF31}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Dec", minor, @"{AD6EC830-DB5E-46E0-9CB5-43B81278EE6B}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Fold", minor, @"{EE375FE7-90B8-46B3-BD13-AB1C2FEB8C55}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wizard", minor, @"{7B678129-A2D5-48C1-9BEF-01659732630B}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Lip", minor, @"{40CC676C-987E-4518-9E54-AB657E9A2BB2}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Cam Kernel Zmi", minor, @"{EBAC144D-5069-466A-BE34-794D43584721}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Cam Kernel", minor, @"{EC689ABA-A6FC-4437-9EC4-81890A4F919A}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Cam", minor, @"{AE89E868-1A91-448C-A28F-84F3DEB61ED4}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Tool Database", minor, @"{6DE04CB7-25A2-4458-9C06-6BF7A9E20CA1}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Tool", minor, @"{FEB7B966-6B52-45B4-B7EF-38A45A4A81FF}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Edit", minor, @"{0E90BC97-58A7-4444-AFBC-5B17E2DCA561}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Control", minor, @"{8F8ED765-97B2-4782-B371-FA1B7AF0DEA1}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Wire", minor, @"{EB3BE7AA-093D-4F5A-AD4F-6066D6354596}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'SheetMetal", minor, @"{8DFD55CF-2FFC-45AA-A11E-4B651C051093}", Platform.X64, UpdateType.Cam, executablesX64);
      AddV6Update("ZalsaNia'Wood", minor, @"{C460F581-95D3-4519-B97A-5DDB255B62E2}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Libraries", minor, @"{B1063E6F-ABB5-4D43-8AD6-B5DAB86F570D}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Textures", minor, @"{BB96D0EE-C3C0-415A-8FAF-8EB7ACA79082}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Blum Hardware Library", minor, @"{77D19244-A22C-4B6E-AE51-52024544D4D7}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood Hettich Hardware Library", minor, @"{734473C6-CE11-44A6-A3D5-ED75C0B813EE}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood HETTICH Library", minor, @"{2765D3E6-0985-4715-A768-4BDD2A6BCD92}", Platform.X64, UpdateType.Cad, executablesX64);
      // The drawer library entry appears only in the 6.22 list. The other library entries carry
      // over from 6.21 with new codes.
      AddV6Update("ZalsaNia'Wood GRASS Drawer Library", minor, @"{79E7BB46-BCF7-4D72-8792-4E715689A83F}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood GRASS Library", minor, @"{97980C9F-6950-48AA-8A82-384AD66B178D}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood OVVO Library", minor, @"{B3FEF1FB-B7F5-4FC0-8C33-173E1118FC9F}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood BLUM Library", minor, @"{79BA2BCC-CBF1-4077-9C5C-13762A00BD5C}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Wood HAFELE Library", minor, @"{0D6373CD-1266-49F7-BFA7-3C2DD551E543}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'WoodCam", minor, @"{C5E4F3B8-93D3-484C-9AF0-D82A881B0E62}", Platform.X64, UpdateType.Cam, executablesX64);

      // Generic executables for TopViewer updates.
      Executable[] executablesViewerX86 = { new Executable("ZalsaNia'Viewer", "topview.exe") };
      // The viewer, finder, Ads, Check and TopID blocks match 6.21, with minor 22 and new product
      // codes.
      Executable[] executablesFinderX86 = { new Executable("ZalsaNia'Finder", "topfinder.exe") };
      AddV6Update("ZalsaNia'Viewer", minor, @"{F377EA43-48DC-47CE-91A3-233D6F9E5BA3}", Platform.X86, UpdateType.Cad, executablesViewerX86);
      AddV6Update("ZalsaNia'Viewer Samples", minor, @"{62C83EC6-64BF-48B6-9514-4922EA001A63}", Platform.X86, UpdateType.Cad, executablesViewerX86);
      AddV6Update("ZalsaNia'Finder", minor, @"{065C4F29-4FC8-43E3-8DFB-D8B21EF05720}", Platform.X86, UpdateType.Cad, executablesFinderX86);

      AddV6Update("ZalsaNia'Ads", minor, @"{EB8D5923-341E-45CB-8BE5-E366ECFAE1E5}", Platform.X64, UpdateType.Cad, executablesX64);
      AddV6Update("ZalsaNia'Check", minor, @"{EBBB8909-834B-4D30-8887-2BF3FB8DA88B}", Platform.X64, UpdateType.Cad, executablesX64);

      // Generic executables for TopID updates.
      Executable[] executablesIdX86 = { new Executable("TopID", "TopID.exe") };
      // This is the last entry of 6.22. Like every call in the three version methods, it has no
      // bool argument and so binds to the overload that leaves CanSkipUpdate unassigned.
      AddV6Update("TopID", minor, @"{AD61A059-206E-4694-B00B-696D9FBE8626}", Platform.X86, UpdateType.Cad, executablesIdX86);
    }

    /// <summary>
    /// This overload takes one product code and one executable per platform and forwards with
    /// inCanSkipUpdate false. Both resulting entries therefore get CanSkipUpdate explicitly set to
    /// false, rather than left at the class default.
    /// </summary>
    private static void AddV6Update(string inName, int inMinor, string inProductCodeX86, Executable inExecutableX86, string inProductCodeX64, Executable inExecutableX64, UpdateType inUpdateType)
    {
      // This call binds to the overload below because the argument list ends with a bool, not an
      // executable array.
      AddV6Update(inName, inMinor, inProductCodeX86, inExecutableX86, inProductCodeX64, inExecutableX64, inUpdateType, false);
    }

    /// <summary>
    /// The paired parameters are split into two separate ZalsaNiaV6Update entries with the same
    /// name, minor and type, one per platform, each carrying the skip flag.
    /// </summary>
    private static void AddV6Update(string inName, int inMinor, string inProductCodeX86, Executable inExecutableX86, string inProductCodeX64, Executable inExecutableX64, UpdateType inUpdateType, bool inCanSkipUpdate)
    {
      // Each platform's single executable is wrapped in a new one-element array. The X86 entry is
      // appended first, then the X64 entry.
      AddV6Update(inName, inMinor, inProductCodeX86, Platform.X86, inUpdateType, inCanSkipUpdate, new Executable[] { inExecutableX86 });
      // The X64 entry is appended after the X86 one, so a pair always occupies consecutive
      // positions in the collection, in that order.
      AddV6Update(inName, inMinor, inProductCodeX64, Platform.X64, inUpdateType, inCanSkipUpdate, new Executable[] { inExecutableX64 });
    }

    /// <summary>
    /// Registers one entry under a single installer product code and platform. CanSkipUpdate is not
    /// assigned here, so it keeps whatever default ZalsaNiaV6Update gives it.
    /// </summary>
    private static void AddV6Update(string inName, int inMinor, string inProductCode, Platform inPlatform, UpdateType inUpdateType, params Executable[] inExecutables)
    {
      // When a caller passes an existing Executable[] such as executablesX64, C# hands that same
      // array to the params parameter without wrapping it. Entries built in one version method
      // therefore all reference one array instance.
      updates.Add(new ZalsaNiaV6Update(inName, inProductCode, inPlatform, inMinor, inUpdateType, inExecutables));
    }

    /// <summary>
    /// This overload takes the flag between the type and the executables. It is reached only
    /// through the paired overload above, because the version methods never pass a bool.
    /// </summary>
    private static void AddV6Update(string inName, int inMinor, string inProductCode, Platform inPlatform, UpdateType inUpdateType, bool inCanSkipUpdate, params Executable[] inExecutables)
    {
      // The constructor arguments are in a different order from this method's parameters: the
      // product code and platform come before the minor.
      ZalsaNiaV6Update update = new ZalsaNiaV6Update(inName, inProductCode, inPlatform, inMinor, inUpdateType, inExecutables);
      updates.Add(update);
      // The flag is assigned after the entry is added to the collection rather than passed to the
      // constructor, since the constructor takes no skip argument.
      update.CanSkipUpdate = inCanSkipUpdate;
    }

    // Add V 6 updates for the given minor version.
    private static void AddV6Updates(int inMinor)
    {
      // Generic executables for generic Design, InteropSK, Cam updates.
      Executable[] executablesX86 = { new Executable("ZalsaNia", "top6" + inMinor.ToString() + ".exe", Platform.X86), new Executable("ZalsaNia", "top6" + inMinor.ToString() + "classic.exe", Platform.X86) };
      // For inMinor 11 both arrays name top611.exe and top611classic.exe and differ only in
      // platform. The number is not padded, so a minor of 9 would give top69.exe.
      Executable[] executablesX64 = { new Executable("ZalsaNia", "top6" + inMinor.ToString() + ".exe", Platform.X64), new Executable("ZalsaNia", "top6" + inMinor.ToString() + "classic.exe", Platform.X64) };

      // Updates.
      if ( inMinor == 11 )
      {
        // Add a warning message for ZalsaNia 6.11 update only.
        UpdateWarning updateWarning = new UpdateWarning(new Version("6.11.216.23"), Resources.Manager.GetString("Warning: Files saved with a 6.11.216 version won't be readable by a 6.11.208 version or a previous version."),
                                                        new Version("6.11.216.21"), Resources.Manager.GetString("It is strongly recommended to install this update."));
        // Minor 11 builds its main pair by hand instead of through the pair helper so that a
        // warning can be attached to each entry before it is added.
        BaseUpdate updateX86 = new ZalsaNiaInstallShieldUpdate("ZalsaNia", Platform.X86, inMinor, UpdateType.Cad, executablesX86);
        // The same UpdateWarning instance is added to both the X86 and the X64 entry, so both
        // carry identical versions and messages.
        updateX86.UpdateWarnings.Add(updateWarning);
        updates.Add(updateX86);
        BaseUpdate updateX64 = new ZalsaNiaInstallShieldUpdate("ZalsaNia", Platform.X64, inMinor, UpdateType.Cad, executablesX64);
        updateX64.UpdateWarnings.Add(updateWarning);
        // Here the X64 entry is also appended right after the X86 one, matching the order the pair
        // helper produces.
        updates.Add(updateX64);
      }
      else
      {
        // Every minor other than 11 registers the main entry pair through the helper and attaches
        // no warning.
        AddV6Update("ZalsaNia", inMinor, UpdateType.Cad, executablesX86, executablesX64);
      }
      // The interop entry name depends on the minor. A minor of 15 registers the older interop
      // name, while 16 and above register the spatial kernel name; both use UpdateType.Interop.
      if ( inMinor >= 16 )
      {
        AddV6Update("ZalsaNia'Interop Spatial Kernel", inMinor, UpdateType.Interop, executablesX86, executablesX64);
      }
      else
      {
        AddV6Update("ZalsaNia'Interop Catia V5", inMinor, UpdateType.Interop, executablesX86, executablesX64);
      }
      // Cam, the library, texture and planner entries below are registered for both platforms with
      // the shared generic arrays, whatever the minor.
      AddV6Update("ZalsaNia'Cam", inMinor, UpdateType.Cam, executablesX86, executablesX64);
      AddV6Update("ZalsaNia'Wood Blum Hardware Library", inMinor, UpdateType.Cad, executablesX86, executablesX64);
      AddV6Update("ZalsaNia'Wood Libraries", inMinor, UpdateType.Cad, executablesX86, executablesX64);
      AddV6Update("ZalsaNia'Wood Textures", inMinor, UpdateType.Cad, executablesX86, executablesX64);
      AddV6Update("ZalsaNia'Planner", inMinor, UpdateType.Cad, executablesX86, executablesX64);

      // Specific executables for TopViewer updates.
      Executable[] executablesViewerX86 = { new Executable("ZalsaNia'Viewer", "topview.exe", Platform.X86) };
      // Viewer and Finder are added directly instead of through the pair helper because they have
      // no X64 build; the helper would add an X64 entry as well.
      updates.Add(new ZalsaNiaInstallShieldUpdate("ZalsaNia'Viewer", Platform.X86, inMinor, UpdateType.Cad, executablesViewerX86));

      // Unlike the version methods, these X86 executables pass Platform.X86 to the Executable
      // constructor explicitly.
      Executable[] executablesFinderX86 = { new Executable("ZalsaNia'Finder", "topfinder.exe", Platform.X86) };
      updates.Add(new ZalsaNiaInstallShieldUpdate("ZalsaNia'Finder", Platform.X86, inMinor, UpdateType.Cad, executablesFinderX86));

      // Helps is the last entry appended for any minor and reuses the generic executable arrays of
      // the main application.
      AddV6Update("ZalsaNia'Helps", inMinor, UpdateType.Cad, executablesX86, executablesX64);
    }

    /// <summary>
    /// This pair helper registers entries with no product code. It always appends two entries with
    /// the same name, minor and type, the X86 one first and then the X64 one.
    /// </summary>
    private static void AddV6Update(string inName, int inMinor, UpdateType inUpdateType, Executable[] inExecutablesX86, Executable[] inExecutablesX64)
    {
      // Each array is passed through as given. Every pair created in one AddV6Updates call
      // therefore shares the executablesX86 and executablesX64 arrays built at the start of that
      // call.
      updates.Add(new ZalsaNiaInstallShieldUpdate(inName, Platform.X86, inMinor, inUpdateType, inExecutablesX86));
      updates.Add(new ZalsaNiaInstallShieldUpdate(inName, Platform.X64, inMinor, inUpdateType, inExecutablesX64));
    }

    #endregion

  }

}
