/*
 * Builds the lists of update entries for the 7.11, 7.10 and 7.9 releases, one static method per
 * release, inside the static partial class UpdateStore. Each method sets its minor number in a
 * local and creates an X64 and an X86 Executable for the main program. It then makes a flat run of
 * AddV7Update and AddV7LibraryUpdate calls, one per product or library. Each call passes a product
 * name, the minor number, brace-wrapped GUID strings, an UpdateType and the Executable objects for
 * that entry. The methods read no fields and hand everything over through those calls. The
 * releases differ in which products they list, in every GUID but one pair, and in the minor
 * number.
 */
using System;
using ZalsaNia.Deployment.TX;

namespace ZalsaNia.Deployment.Update.Updates
{
  internal static partial class UpdateStore
  {
    #region V7.11 Updates

    /// <summary>
    /// Lists the 7.11 entries using three call shapes. The first is one GUID with an explicit
    /// Platform, followed by any number of Executables. The second is two GUIDs, each followed by
    /// its own Executable. The third is AddV7LibraryUpdate, which takes one GUID and puts both
    /// lookups after the UpdateType. The method takes no input and creates new Executable objects
    /// each time it runs.
    /// </summary>
    static void AddV711Updates()
    {
      // The minor number of the release. It is passed to every entry and appended to "7." in the
      // service names below, so 11 gives "ZalsaNia'Pdm Server 7.11". Changing it renames every
      // service this method refers to.
      int movePdmServicesToPdmClientInstall = 11;

      // Unlike the Executables created inside single calls below, these two take a Platform
      // argument. The same two instances go to most entries in this method, so a change to either
      // constructor reaches every entry that receives it.
      Executable lookupZalsaNia64Executable = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);
      // This differs from the X64 lookup above only in its Platform argument. Both use the same
      // name and file name.
      Executable lookupZalsaNia86Executable = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);

      // Unlike 7.10 and 7.9, Design in 7.11 registers each platform separately. Each one lists the
      // main program and the Pdm server executables, because this package also carries a Pdm
      // server. Its service name uses "ZalsaNia'Local Pdm Server", not the "ZalsaNia'Pdm Server"
      // name used by the standalone server entry further down. Keep both names if either is
      // edited.
      AddV7Update("ZalsaNia'Design", movePdmServicesToPdmClientInstall, "{0810F846-6CF6-4930-A9D1-DF58266C603D}", Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia", "ZalsaNia.exe"),
        new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Local Pdm Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe")
      );
      // This is the X86 twin of the call above, with the same name, minor number and three
      // Executables, but with its own GUID and Platform.X86. Its Executables are built without a
      // Platform argument, so the only platform given for this entry is the one passed to the
      // call.
      AddV7Update("ZalsaNia'Design", movePdmServicesToPdmClientInstall, "{33A73448-F78B-4600-A186-E366C77C151D}", Platform.X86, UpdateType.Cad,
        new Executable("ZalsaNia", "ZalsaNia.exe"),
        new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Local Pdm Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe")
      );

      // This is the first two-GUID entry. The first GUID goes with the X64 lookup and the second
      // with the X86 lookup, and every two-GUID call here that uses the lookups keeps that order.
      // Swapping the arguments would pair each GUID with the other platform's Executable. This
      // kernel is typed Cad. Only the entries named "ZalsaNia'Interop" use UpdateType.Interop.
      AddV7Update("ZalsaNia'Interop Spatial Kernel", movePdmServicesToPdmClientInstall, "{48C6013D-DF0F-46AF-82CF-CF63EBF7F276}", lookupZalsaNia64Executable, "{12EA0C9C-C815-4FD1-B4E4-9C8B1A90C132}", lookupZalsaNia86Executable, UpdateType.Cad);
      // A library entry passes a single GUID before the UpdateType and both lookups after it. One
      // GUID therefore serves both platforms, unlike the two-GUID product entries around it.
      AddV7LibraryUpdate("ZalsaNia'Design Libraries", movePdmServicesToPdmClientInstall, "{CD734440-99E6-4970-9A01-59A601EDF416}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // This library appears only in the 7.11 list. Neither 7.10 nor 7.9 has an entry with this
      // name.
      AddV7LibraryUpdate("ZalsaNia'Design Vanel Library", movePdmServicesToPdmClientInstall, "{167C5BB5-8164-41BC-B247-AFD31DDCF286}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // The 7.10 list also has an entry with this name, but the 7.9 list has none. Both use the
      // two-GUID shape with the shared lookups.
      AddV7Update("ZalsaNia'Tooling Kernel", movePdmServicesToPdmClientInstall, "{79FF55CE-CC84-4F53-97DA-7671C107AD3E}", lookupZalsaNia64Executable, "{665E3B11-EF33-4C31-9CFB-2B53A8B3377A}", lookupZalsaNia86Executable, UpdateType.Cad);
      // Both 7.11 and 7.9 have a single entry with this name. 7.10 lists two separate tooling
      // products in its place.
      AddV7Update("ZalsaNia'Tooling", movePdmServicesToPdmClientInstall, "{615F7129-A40F-4480-AE14-41575A026B7A}", lookupZalsaNia64Executable, "{BDF6B0E0-A41A-4361-BC32-99E82FCAA55D}", lookupZalsaNia86Executable, UpdateType.Cad);
      // In 7.11 the tooling libraries are split into one package per supplier. 7.10 and 7.9
      // register a single "ZalsaNia'Tooling Libraries" package instead.
      AddV7LibraryUpdate("ZalsaNia'Tooling Meusburger Library", movePdmServicesToPdmClientInstall, "{51D68E72-D95C-4ACF-9939-A1118415D483}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // Each supplier library repeats one form: a name, one GUID, Cad and both lookups. A new
      // supplier entry needs only a new name and GUID in this form.
      AddV7LibraryUpdate("ZalsaNia'Tooling Hasco Library", movePdmServicesToPdmClientInstall, "{FE0A78F7-88C3-4AA7-A4C6-D08068039CB4}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia'Tooling DME Inch Library", movePdmServicesToPdmClientInstall, "{860A4563-944A-4079-BF4D-2BCC4829D6D7}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia'Tooling Rabourdin Library", movePdmServicesToPdmClientInstall, "{B3AC27D2-D32F-4CE2-A211-9BA3C728102E}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // All nine supplier libraries sit together between the tooling product and the Cam group.
      // None of them appears in the 7.10 or 7.9 lists.
      AddV7LibraryUpdate("ZalsaNia'Tooling Progressive Library", movePdmServicesToPdmClientInstall, "{FAB7CE7A-B362-4C0B-8AB5-46231AAB6CE3}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia'Tooling Futaba Library", movePdmServicesToPdmClientInstall, "{77DB5311-9C42-4796-8CD7-D226A44FCC75}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia'Tooling Misumi Library", movePdmServicesToPdmClientInstall, "{A3F146A6-FDF1-4BD6-B747-D5A9FADE853F}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia'Tooling Pedrotti Library", movePdmServicesToPdmClientInstall, "{1EDB0B13-7B95-40B6-8223-3C05518D6CEC}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // This is the last supplier library. Its GUID, like each one above, appears only once in
      // this file.
      AddV7LibraryUpdate("ZalsaNia'Tooling Polimold Library", movePdmServicesToPdmClientInstall, "{78845F8A-94C4-49D2-AAAC-F64261880D28}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // The Cam group starts here. The Cam, Wire and SheetMetal products and their libraries all
      // pass UpdateType.Cam, while every other entry in this method passes Cad or Interop.
      AddV7Update("ZalsaNia'Cam Kernel", movePdmServicesToPdmClientInstall, "{D939E039-FA2E-4ED7-B5C5-7AB968417C25}", lookupZalsaNia64Executable, "{1388B0D8-0F51-498C-B688-8F5D5C4D30C3}", lookupZalsaNia86Executable, UpdateType.Cam);
      // This uses the same two-GUID shape as the kernel above, with the X64 lookup first.
      AddV7Update("ZalsaNia'Cam", movePdmServicesToPdmClientInstall, "{579E4DCE-74B5-4E23-9931-7DE2CAE054A7}", lookupZalsaNia64Executable, "{AB8C7D5F-03B8-4BE2-9FCC-270AFBB48F79}", lookupZalsaNia86Executable, UpdateType.Cam);
      // Only the post-processor base entries pass a trailing true after the UpdateType, and every
      // other call in all three methods leaves it out. The call does not name the parameter, so
      // match it against the AddV7Update signature before using this form elsewhere.
      AddV7Update("ZalsaNia'Cam Post Processors Base", movePdmServicesToPdmClientInstall, "{BB10C240-E599-47F3-AB15-BF82156A5D43}", lookupZalsaNia64Executable, "{8021286A-2C54-4033-80D9-E15E963AF6AE}", lookupZalsaNia86Executable, UpdateType.Cam, true);
      // This is the Cam library entry, typed Cam like its product, with one GUID for both lookups.
      AddV7LibraryUpdate("ZalsaNia'Cam Libraries", movePdmServicesToPdmClientInstall, "{9F28C057-E6AB-4E2C-85A4-60E2A7876764}", UpdateType.Cam, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // The Wire group repeats the Cam group's three-part pattern: a product, a post-processor
      // base with the trailing true, and a library.
      AddV7Update("ZalsaNia'Wire", movePdmServicesToPdmClientInstall, "{9C65C894-EF28-4719-A278-BD86A81F1D7E}", lookupZalsaNia64Executable, "{EF8DA8A4-57C5-443F-A646-C795E4A375F2}", lookupZalsaNia86Executable, UpdateType.Cam);
      // This passes the trailing true, as the Cam post-processor base entry above does.
      AddV7Update("ZalsaNia'Wire Post Processors Base", movePdmServicesToPdmClientInstall, "{3B724767-464E-4103-A61E-408420687CD9}", lookupZalsaNia64Executable, "{50AD8B85-1684-4A96-881F-604E5BE9F8B6}", lookupZalsaNia86Executable, UpdateType.Cam, true);
      // The Wire library uses UpdateType.Cam, matching its product.
      AddV7LibraryUpdate("ZalsaNia'Wire Libraries", movePdmServicesToPdmClientInstall, "{CF8E9AF8-E05E-4F89-8AC9-7398565C3B85}", UpdateType.Cam, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // The SheetMetal product, its post-processor base and its library appear only in 7.11. Their
      // shapes and UpdateType match the Wire group above.
      AddV7Update("ZalsaNia'SheetMetal", movePdmServicesToPdmClientInstall, "{4EB1E7B0-695B-41F3-A7A9-D64818CB5658}", lookupZalsaNia64Executable, "{4E40BF2F-4F2B-411F-9E11-3064857CB288}", lookupZalsaNia86Executable, UpdateType.Cam);
      // This passes the trailing true, like the other post-processor base entries.
      AddV7Update("ZalsaNia'SheetMetal Post Processors Base", movePdmServicesToPdmClientInstall, "{04282268-B7C9-47EA-BB8A-A5AE92BF6CA9}", lookupZalsaNia64Executable, "{503F0674-CDDC-409F-97FD-C56DD66AAF34}", lookupZalsaNia86Executable, UpdateType.Cam, true);
      // This library is typed Cam, like the SheetMetal product.
      AddV7LibraryUpdate("ZalsaNia'SheetMetal Libraries", movePdmServicesToPdmClientInstall, "{04C1609C-97FD-4471-99DB-57D9B653512C}", UpdateType.Cam, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // This is the one entry in the method typed UpdateType.Interop, and it pairs both lookups
      // with their GUIDs.
      AddV7Update("ZalsaNia'Interop", movePdmServicesToPdmClientInstall, "{2A97CA70-6120-422D-8678-5F481686541E}", lookupZalsaNia64Executable, "{C7165EAA-525C-4E4A-9A2A-019C584EFD03}", lookupZalsaNia86Executable, UpdateType.Interop);
      // This uses the single-GUID, explicit-Platform shape with Platform.X86 and passes the shared
      // X86 lookup as its only Executable. No X64 entry with this name is made in this method.
      AddV7Update("ZalsaNia'Audros PLM Link", movePdmServicesToPdmClientInstall, "{107C943A-9499-4EC9-99D7-06A61D10388F}", Platform.X86, UpdateType.Cad,
        lookupZalsaNia86Executable
      );

      // The standalone Pdm server stops both server services and both admin tools. For 11, the
      // service names become "ZalsaNia'Pdm Server 7.11" and "ZalsaNia'Pdm File Server 7.11". The
      // admin tools are given without a service name.
      AddV7Update("ZalsaNia'Pdm Server", movePdmServicesToPdmClientInstall, "{3B7121AE-1E08-468B-A742-A827464340E6}", Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
        new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
      );
      // This is the X86 counterpart of the standalone server entry above, with the same four
      // Executables and the same service-name strings. Edit both calls together so the two
      // platforms keep matching service names.
      AddV7Update("ZalsaNia'Pdm Server", movePdmServicesToPdmClientInstall, "{7265C99F-F1AD-4D80-82A9-1FF5D9E93212}", Platform.X86, UpdateType.Cad,
        new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
        new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
      );

      // Each platform gets its own Executable instance here rather than the shared lookup pair.
      // That pair is tied to ZalsaNia.exe, while this entry must stop the explorer program itself.
      AddV7Update("ZalsaNia'Pdm Explorer", movePdmServicesToPdmClientInstall, "{3BFD1287-F2AC-4B20-A4E0-4A2C6B5E24CB}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), "{1611E057-BF4F-4921-89AF-270E3D811107}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), UpdateType.Cad);
      // Like the Explorer entry above, each platform gets its own Executable built with identical
      // arguments and no Platform argument. This host appears only in the 7.11 list.
      AddV7Update("ZalsaNia'Pdm Client Automating Host", movePdmServicesToPdmClientInstall, "{A743A6C8-9BA7-41DE-B56C-C55C6D5B3CE0}", new Executable("ZalsaNia'Pdm Client Automating Host", "ZalsaNia.Pdm.Client.Automating.Host.exe"), "{4AAA50EB-0B24-46BB-BBAA-CD9379524679}", new Executable("ZalsaNia'Pdm Client Automating Host", "ZalsaNia.Pdm.Client.Automating.Host.exe"), UpdateType.Cad);

      // Only an X64 entry is made for this agent. Its Executable gets just a name and file,
      // without the third string that the Pdm server services pass, even though the file name ends
      // in AgentService.exe.
      AddV7Update("ZalsaNia'Web Explorer Agent", movePdmServicesToPdmClientInstall, "{6A7A458B-C8E9-4145-B419-076A3033DDA8}", Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Web Explorer Agent", "ZalsaNia.Web.Explorer.AgentService.exe")
      );

      // Viewer, Quote and OpenPackage Creator each stop their own program instead of the main one.
      // These tools can run without ZalsaNia.exe.
      AddV7Update("ZalsaNia'Viewer", movePdmServicesToPdmClientInstall, "{C732A20B-A312-4BD0-B013-20DF108C01B9}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), "{7AD4D639-A29A-48F8-80BE-6BCB91746688}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), UpdateType.Cad);

      // This uses the same two-GUID shape as the Viewer entry, with a separate Executable for each
      // platform that names the quote program.
      AddV7Update("ZalsaNia'Quote", movePdmServicesToPdmClientInstall, "{44437DBE-0FF4-494A-9C8C-FDEEB3AA0B77}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), "{52E8D4B8-B574-436F-8674-1ED2217B7929}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), UpdateType.Cad);

      // This GUID pair is the same in the 7.11, 7.10 and 7.9 lists, while the entries around it
      // change GUIDs between releases. Editing these strings in one method leaves the other two
      // methods unchanged.
      AddV7Update("ZalsaNia'OpenPackage Creator", movePdmServicesToPdmClientInstall, "{4C8CB77F-BF57-46B6-8397-ECA14B7D21EC}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"), "{3C40F4F6-A381-4E98-A713-322369C4F50E}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"), UpdateType.Cad);

      // The texture and material libraries follow: twelve entries, all Cad, each with one GUID and
      // both lookups. The same twelve names appear in the same order in 7.10 and 7.9, each with
      // different GUIDs there.
      AddV7LibraryUpdate("ZalsaNia Textures Library", movePdmServicesToPdmClientInstall, "{30DA7C13-5AE7-471C-82FE-8C460CD112D4}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Brick Textures Library", movePdmServicesToPdmClientInstall, "{72B0B096-8318-423D-8382-FB08D778FC6A}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Concrete Textures Library", movePdmServicesToPdmClientInstall, "{6AA111C8-03D9-4F53-BB98-1DFD7F36E996}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // This has the same form as its neighbours. Only the name and GUID set it apart.
      AddV7LibraryUpdate("ZalsaNia Fabric Textures Library", movePdmServicesToPdmClientInstall, "{DC41344A-D032-4D9C-A5FE-DAFD2AE9BE76}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Floor Textures Library", movePdmServicesToPdmClientInstall, "{84BAEC91-4D77-437E-9ECC-B4BA53E21A2A}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Industrial Textures Library", movePdmServicesToPdmClientInstall, "{334E53F2-0AED-47FC-8ABE-6FF4C4A4A35F}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Jewelry Textures Library", movePdmServicesToPdmClientInstall, "{E7917A4D-41F9-44B2-8411-648C4BC34EF1}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // This is the only one of the twelve named a materials library. It takes the same form as
      // the texture libraries.
      AddV7LibraryUpdate("ZalsaNia Jewelry Materials Library", movePdmServicesToPdmClientInstall, "{15A2BC72-6921-49AE-91EE-2787044E0855}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Stone Textures Library", movePdmServicesToPdmClientInstall, "{B6C22D83-C7BF-45F8-A672-C2A36E555EE5}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Tile Textures Library", movePdmServicesToPdmClientInstall, "{55EAF85A-EACB-4CC0-A164-9DAEB289C3EB}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Wall Textures Library", movePdmServicesToPdmClientInstall, "{63DFD049-C613-4669-B744-0346D71FD219}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // This is the last of the twelve texture and material libraries in this method.
      AddV7LibraryUpdate("ZalsaNia Wood Textures Library", movePdmServicesToPdmClientInstall, "{B071CE9F-879D-4023-93F7-F81EB7F59EB8}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // This entry comes last in all three methods and always uses the two-GUID shape with the
      // shared lookups.
      AddV7Update("ZalsaNia'Check", movePdmServicesToPdmClientInstall, "{F607884C-4B06-4195-BF76-45765A772081}", lookupZalsaNia64Executable, "{DD4230DF-FF92-4D45-AFC4-5D85D45937E2}", lookupZalsaNia86Executable, UpdateType.Cad);
    }

    #endregion V7.11 Updates
    #region V7.10 Updates

    /// <summary>
    /// Lists the 7.10 entries with the same call shapes as the 7.11 method. Here, though, Design
    /// uses the two-GUID form with the shared lookups, so its calls name no Pdm server Executables
    /// and no local server service.
    /// </summary>
    static void AddV710Updates()
    {
      // Every call and both service-name strings in this method use this value. It is joined to
      // "7." as text, so 10 becomes "7.10".
      int movePdmServicesToPdmClientInstall = 10;

      // This method creates its own pair of lookups, separate from the pairs in the other two
      // methods. No Executable instance is shared across methods.
      Executable lookupZalsaNia64Executable = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);
      // This is the X86 lookup for this method, differing from the X64 one only in Platform.
      Executable lookupZalsaNia86Executable = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);

      // In 7.10, Design is one two-GUID call with the shared lookups, whereas 7.11 makes one call
      // per platform.
      AddV7Update("ZalsaNia'Design", movePdmServicesToPdmClientInstall, "{0A5A0F2B-AF7E-432D-B118-CE12A407349A}", lookupZalsaNia64Executable, "{7C54BD26-B04C-4CED-9323-9EE315D3137F}", lookupZalsaNia86Executable, UpdateType.Cad);
      // 7.10 has a single Design library entry and no second design library.
      AddV7LibraryUpdate("ZalsaNia'Design Libraries", movePdmServicesToPdmClientInstall, "{F8D58A23-409A-4274-9D53-52A0C53C266E}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      AddV7Update("ZalsaNia'Tooling Kernel", movePdmServicesToPdmClientInstall, "{248C2261-15C2-4E07-84D8-75409D007E51}", lookupZalsaNia64Executable, "{51CC0A24-8BEF-46AE-A788-4A12CD4E38EE}", lookupZalsaNia86Executable, UpdateType.Cad);
      // This and the next entry appear only in the 7.10 list. Both use the two-GUID shape and Cad.
      AddV7Update("ZalsaNia'Tooling Mold", movePdmServicesToPdmClientInstall, "{8777B492-C99F-4D10-9C51-1F845B67DDF0}", lookupZalsaNia64Executable, "{2E3643C8-1156-4FFA-A8A9-90808A920DD7}", lookupZalsaNia86Executable, UpdateType.Cad);
      AddV7Update("ZalsaNia'Tooling Progress", movePdmServicesToPdmClientInstall, "{9D682EE1-D456-48CE-9048-26FC60FC86DE}", lookupZalsaNia64Executable, "{3990750A-F3BC-4A0D-8210-34A15BE75DE6}", lookupZalsaNia86Executable, UpdateType.Cad);
      // This single library entry uses the same one-GUID shape as the other libraries.
      AddV7LibraryUpdate("ZalsaNia'Tooling Libraries", movePdmServicesToPdmClientInstall, "{AB46E420-8EAC-4125-B3FE-CC581B84030A}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // The Cam group matches the 7.11 one apart from its GUIDs and the missing SheetMetal
      // entries.
      AddV7Update("ZalsaNia'Cam Kernel", movePdmServicesToPdmClientInstall, "{DF7A8129-183B-466F-85A8-22AA933751BD}", lookupZalsaNia64Executable, "{7BC9BCD9-2943-48E3-98B4-E88211286F1C}", lookupZalsaNia86Executable, UpdateType.Cam);
      AddV7Update("ZalsaNia'Cam", movePdmServicesToPdmClientInstall, "{989B3D57-8FFC-4ADB-8907-A88110D9B4D9}", lookupZalsaNia64Executable, "{EE21B4FB-218B-4EE3-8031-1DB3EE85D651}", lookupZalsaNia86Executable, UpdateType.Cam);
      // This is one of the post-processor base entries that pass the trailing true.
      AddV7Update("ZalsaNia'Cam Post Processors Base", movePdmServicesToPdmClientInstall, "{E246EA77-E0C5-439D-92F5-B49C0A4D0EF4}", lookupZalsaNia64Executable, "{7985E4D1-FE63-433F-98D4-D13829F12633}", lookupZalsaNia86Executable, UpdateType.Cam, true);

      // This is the Cam library, typed Cam, with one GUID for both lookups.
      AddV7LibraryUpdate("ZalsaNia'Cam Libraries", movePdmServicesToPdmClientInstall, "{8954EC43-2125-4FB1-ADF2-60B07043BCEC}", UpdateType.Cam, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // The Wire product, its post-processor base and its library follow the same pattern as in
      // 7.11.
      AddV7Update("ZalsaNia'Wire", movePdmServicesToPdmClientInstall, "{731E7227-A221-4E0A-94DB-F8A21CE31543}", lookupZalsaNia64Executable, "{C4220BFE-8F62-4643-9855-C5F2FA75BB70}", lookupZalsaNia86Executable, UpdateType.Cam);
      // This passes the trailing true, matching the Cam post-processor base entry above.
      AddV7Update("ZalsaNia'Wire Post Processors Base", movePdmServicesToPdmClientInstall, "{BA47D5C3-D41C-4BFF-86ED-B73A2A0C6148}", lookupZalsaNia64Executable, "{3C633DD1-EA7A-4453-8BC6-0ECB7ADF9202}", lookupZalsaNia86Executable, UpdateType.Cam, true);
      // The Wire library is typed Cam.
      AddV7LibraryUpdate("ZalsaNia'Wire Libraries", movePdmServicesToPdmClientInstall, "{0770F64B-607E-4759-9460-8699ABA52447}", UpdateType.Cam, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // This is the only entry in this method typed UpdateType.Interop.
      AddV7Update("ZalsaNia'Interop", movePdmServicesToPdmClientInstall, "{141FAFE3-217A-424B-8FFC-76DF9B8F22FB}", lookupZalsaNia64Executable, "{257E7975-D094-464F-BB0D-CE9F0C2FB856}", lookupZalsaNia86Executable, UpdateType.Interop);

      // For 10, this builds "ZalsaNia'Pdm Server 7.10" and "ZalsaNia'Pdm File Server 7.10". These
      // must match the installed service names for that release.
      AddV7Update("ZalsaNia'Pdm Server", movePdmServicesToPdmClientInstall, "{F812FB25-BBB8-4F94-9C23-9B92EDC0D1B6}", Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
        new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
      );
      // This is the X86 twin of the server entry above. Keep its four Executables and service-name
      // strings in step with the X64 call.
      AddV7Update("ZalsaNia'Pdm Server", movePdmServicesToPdmClientInstall, "{5580C12B-14DC-440F-B695-8C0091781911}", Platform.X86, UpdateType.Cad,
        new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
        new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
      );

      // This has the same form as the 7.11 Explorer entry, with its own GUIDs. This list has no
      // automating host entry.
      AddV7Update("ZalsaNia'Pdm Explorer", movePdmServicesToPdmClientInstall, "{342482AF-A852-43D3-AA6A-B3BF57C7CFD6}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), "{4C72F290-4E84-4094-96BF-6D126EA9F4A9}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), UpdateType.Cad);

      // Viewer, Viewer Pro, Quote and OpenPackage Creator each create per-platform Executables for
      // their own program, not for the main one.
      AddV7Update("ZalsaNia'Viewer", movePdmServicesToPdmClientInstall, "{F0567280-5A99-4019-A6D6-892C4C5C1878}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), "{C545738C-FDA5-4BDA-B851-C61A5FB2FCF3}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), UpdateType.Cad);
      // This entry stops the same viewer executable, under the same name, as the plain Viewer
      // entry above. Only the product name and GUIDs differ. It appears only in the 7.10 list.
      AddV7Update("ZalsaNia'Viewer Pro", movePdmServicesToPdmClientInstall, "{FE2610F3-F6EA-4192-9161-427714455CDD}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), "{C70E355C-072E-4DC1-BF53-5C4E19F5E68A}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), UpdateType.Cad);

      // This has the same shape as the Viewer entries, naming the quote program for both
      // platforms.
      AddV7Update("ZalsaNia'Quote", movePdmServicesToPdmClientInstall, "{D8AC1B72-C552-4E99-825E-63057C34805A}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), "{DB646B37-B445-4AB7-9313-87AD541360C3}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), UpdateType.Cad);

      // This GUID pair is the same as in the 7.11 and 7.9 OpenPackage Creator entries.
      AddV7Update("ZalsaNia'OpenPackage Creator", movePdmServicesToPdmClientInstall, "{4C8CB77F-BF57-46B6-8397-ECA14B7D21EC}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"), "{3C40F4F6-A381-4E98-A713-322369C4F50E}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"), UpdateType.Cad);


      // These are the same twelve texture and material library names as in 7.11, in the same
      // order, each with its own 7.10 GUID.
      AddV7LibraryUpdate("ZalsaNia Textures Library", movePdmServicesToPdmClientInstall, "{A8CA9880-3F47-41F6-B413-A712FDF1C982}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Brick Textures Library", movePdmServicesToPdmClientInstall, "{54E6AA61-BF40-42F2-8C4A-17C2EEE5376E}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Concrete Textures Library", movePdmServicesToPdmClientInstall, "{471759BC-BA9D-4210-ABE1-18FD02BDE8FF}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Fabric Textures Library", movePdmServicesToPdmClientInstall, "{B661720C-35EC-4C45-AEA4-28F483104141}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Floor Textures Library", movePdmServicesToPdmClientInstall, "{361E09F7-1755-41D4-BED0-6E5790EC7F1D}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Industrial Textures Library", movePdmServicesToPdmClientInstall, "{7F1B854B-6D9A-4FA8-A2C2-0A7A90CD890A}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // This has the same one-GUID library form as its neighbours, typed Cad.
      AddV7LibraryUpdate("ZalsaNia Jewelry Textures Library", movePdmServicesToPdmClientInstall, "{F93431A5-5A5D-4205-8AB8-861C86A3EEB2}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Jewelry Materials Library", movePdmServicesToPdmClientInstall, "{941135F2-D23A-4665-95A3-69283F4ACE4B}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Stone Textures Library", movePdmServicesToPdmClientInstall, "{F3AB2710-1807-468E-9775-E8CEC3916AC9}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Tile Textures Library", movePdmServicesToPdmClientInstall, "{EAFF6FC7-1F2D-468C-9F39-0BDB6CE0BE85}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Wall Textures Library", movePdmServicesToPdmClientInstall, "{992D34BC-1430-4FBA-AA99-7BE60E5BDCF0}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // This is the last of the twelve libraries in this method.
      AddV7LibraryUpdate("ZalsaNia Wood Textures Library", movePdmServicesToPdmClientInstall, "{CCA9C1DF-2221-4DC5-8520-1987F6937854}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // The final entry uses the two-GUID shape with the shared lookups.
      AddV7Update("ZalsaNia'Check", movePdmServicesToPdmClientInstall, "{6F039FA7-72A8-418B-9492-A9E0016BEE26}", lookupZalsaNia64Executable, "{B5859CAB-EFB3-45B1-91A0-76C28BCD65F6}", lookupZalsaNia86Executable, UpdateType.Cad);
    }

    #endregion V7.10 Updates
    #region V7.9 Updates

    /// <summary>
    /// Lists the 7.9 entries with the same call shapes. Compared with the later lists, it has no
    /// kernel entry for tooling, no supplier libraries, no SheetMetal and no agent or host entries.
    /// It is the only list with the Electrode and Microprotol entries.
    /// </summary>
    static void AddV79Updates()
    {
      // This value is joined to "7." as text, so 9 becomes "7.9" in the service names below.
      int movePdmServicesToPdmClientInstall = 9;

      // This method builds its own X64 lookup, used by most entries here.
      Executable lookupZalsaNia64Executable = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);
      // This is the X86 lookup, paired after the X64 one in every two-GUID call here that uses the
      // lookups.
      Executable lookupZalsaNia86Executable = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);

      // As in 7.10, Design is a single two-GUID call with the shared lookups.
      AddV7Update("ZalsaNia'Design", movePdmServicesToPdmClientInstall, "{6503380B-401D-47DF-B3E4-3B6D7756E6EE}", lookupZalsaNia64Executable, "{2E83F7EF-C956-4EE1-9E63-FF7D0F586A41}", lookupZalsaNia86Executable, UpdateType.Cad);
      // This is the Design library entry, with one GUID for both lookups.
      AddV7LibraryUpdate("ZalsaNia'Design Libraries", movePdmServicesToPdmClientInstall, "{BFCB40F8-E688-4A7C-B3E0-6DC784796CB3}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // 7.9 has one tooling product and no tooling kernel entry.
      AddV7Update("ZalsaNia'Tooling", movePdmServicesToPdmClientInstall, "{E542472B-A0B3-4209-8AED-36881CAD2719}", lookupZalsaNia64Executable, "{92B669AA-4910-4BAD-B6B5-A13E30042A98}", lookupZalsaNia86Executable, UpdateType.Cad);
      // This tooling library uses the same one-GUID shape as the 7.10 one, with a different GUID.
      AddV7LibraryUpdate("ZalsaNia'Tooling Libraries", movePdmServicesToPdmClientInstall, "{7C16C233-E971-473A-9E85-3E6E6D0D31D4}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // This entry appears only in the 7.9 list. It uses the two-GUID shape and Cad.
      AddV7Update("ZalsaNia'Electrode", movePdmServicesToPdmClientInstall, "{E55D1517-340D-400D-9A2F-BABD52E6F153}", lookupZalsaNia64Executable, "{660B968B-A492-40E2-9FEF-52499C0730F0}", lookupZalsaNia86Executable, UpdateType.Cad);

      // The Cam group here is the same as in 7.10 apart from its GUIDs.
      AddV7Update("ZalsaNia'Cam Kernel", movePdmServicesToPdmClientInstall, "{CD2493B8-7858-4EB4-AFE8-BCFA4693A475}", lookupZalsaNia64Executable, "{A6AC2F6C-2548-47C8-8694-2C3567F2D353}", lookupZalsaNia86Executable, UpdateType.Cam);
      AddV7Update("ZalsaNia'Cam", movePdmServicesToPdmClientInstall, "{178E168F-B9E0-4A50-B2AA-9AF77EC1B177}", lookupZalsaNia64Executable, "{CC47A404-403E-498E-AE61-92EA3CC719D6}", lookupZalsaNia86Executable, UpdateType.Cam);
      // This passes the trailing true, like the other post-processor base entries.
      AddV7Update("ZalsaNia'Cam Post Processors Base", movePdmServicesToPdmClientInstall, "{4B7696A8-9490-42EB-BB5B-4366E4ED278C}", lookupZalsaNia64Executable, "{EA8FB7CC-FE5F-486F-A441-A75F2BEFD52D}", lookupZalsaNia86Executable, UpdateType.Cam, true);

      // This is the Cam library, typed Cam.
      AddV7LibraryUpdate("ZalsaNia'Cam Libraries", movePdmServicesToPdmClientInstall, "{AF24CCD6-65A8-40D9-8B6E-EC910C8447CA}", UpdateType.Cam, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // The Wire group follows the same product, post-processor base and library pattern.
      AddV7Update("ZalsaNia'Wire", movePdmServicesToPdmClientInstall, "{1659A386-8BB7-425A-BE10-7EEBAC1E7AA4}", lookupZalsaNia64Executable, "{2EF68305-E44B-4A6B-ABD8-8FF8ED44A806}", lookupZalsaNia86Executable, UpdateType.Cam);
      // This passes the trailing true.
      AddV7Update("ZalsaNia'Wire Post Processors Base", movePdmServicesToPdmClientInstall, "{11797CFF-C5D9-4A38-826E-7630B6D3004B}", lookupZalsaNia64Executable, "{B7239BB7-F1FD-41A0-9C7E-F4F0E4AB79F8}", lookupZalsaNia86Executable, UpdateType.Cam, true);
      // The Wire library is typed Cam.
      AddV7LibraryUpdate("ZalsaNia'Wire Libraries", movePdmServicesToPdmClientInstall, "{BD352BD1-532A-4964-8DAA-81E33D266BC9}", UpdateType.Cam, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // This is the only entry in this method typed UpdateType.Interop.
      AddV7Update("ZalsaNia'Interop", movePdmServicesToPdmClientInstall, "{D8E6867F-AC73-4ED9-89CC-ADDD36EF0656}", lookupZalsaNia64Executable, "{00384266-B533-447D-BFA3-EC736E9B9F8A}", lookupZalsaNia86Executable, UpdateType.Interop);

      // For 9, this builds "ZalsaNia'Pdm Server 7.9" and "ZalsaNia'Pdm File Server 7.9".
      AddV7Update("ZalsaNia'Pdm Server", movePdmServicesToPdmClientInstall, "{B2C93A1A-7C9C-4BE4-92F2-61CFC527195D}", Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
        new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
      );
      // This is the X86 twin of the server entry above. Its service-name strings must stay equal
      // to the X64 call's.
      AddV7Update("ZalsaNia'Pdm Server", movePdmServicesToPdmClientInstall, "{884E888F-4E73-4376-8685-0CD409A01F31}", Platform.X86, UpdateType.Cad,
        new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe"),
        new Executable("ZalsaNia'Pdm File Server", "ZalsaNia.Pdm.FileServerService.exe", "ZalsaNia'Pdm File Server 7." + movePdmServicesToPdmClientInstall.ToString()),
        new Executable("ZalsaNia'Pdm File Server Admin", "ZalsaNia.Pdm.FileServerServiceAdmin.exe")
      );

      // This has the same form as the later Explorer entries: per-platform Executables with
      // identical arguments.
      AddV7Update("ZalsaNia'Pdm Explorer", movePdmServicesToPdmClientInstall, "{3104B3C9-1351-430E-BFA6-C3255F0D4815}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), "{62B216CC-E2EA-4043-B070-7BDDF524DABB}", new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"), UpdateType.Cad);

      // This list has a Viewer entry but no Viewer Pro entry.
      AddV7Update("ZalsaNia'Viewer", movePdmServicesToPdmClientInstall, "{14FA4944-0114-44EA-883C-54C1796A6DD7}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), "{56968AB6-4C20-418C-95B4-C94637D44808}", new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"), UpdateType.Cad);

      // This has the same shape as Viewer, naming the quote program for both platforms.
      AddV7Update("ZalsaNia'Quote", movePdmServicesToPdmClientInstall, "{A89196E5-C35F-435D-B719-72AD75E87B60}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), "{A93BF31D-6AEC-40A4-84C3-915EC5739AB4}", new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"), UpdateType.Cad);

      // This is the same GUID pair as the OpenPackage Creator entries in 7.10 and 7.11.
      AddV7Update("ZalsaNia'OpenPackage Creator", movePdmServicesToPdmClientInstall, "{4C8CB77F-BF57-46B6-8397-ECA14B7D21EC}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"), "{3C40F4F6-A381-4E98-A713-322369C4F50E}", new Executable("ZalsaNia'OpenPackage Creator", "ZalsaNia.Kernel.TX.OpenPackageCreator.exe"), UpdateType.Cad);


      // These are the same twelve texture and material library names as in the later releases,
      // each with its own 7.9 GUID.
      AddV7LibraryUpdate("ZalsaNia Textures Library", movePdmServicesToPdmClientInstall, "{1306764E-B9BA-4CB2-8E65-69363CD4BDA8}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Brick Textures Library", movePdmServicesToPdmClientInstall, "{3FFFAFC2-1050-468E-B801-7707C41DF424}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Concrete Textures Library", movePdmServicesToPdmClientInstall, "{C7923318-1CB2-4282-BC72-066F77C483E8}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Fabric Textures Library", movePdmServicesToPdmClientInstall, "{D29A5615-337F-4A3F-B2A5-2D889966C1BD}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Floor Textures Library", movePdmServicesToPdmClientInstall, "{6EA5D4C0-A4FA-41C3-B9ED-8A5990055A27}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Industrial Textures Library", movePdmServicesToPdmClientInstall, "{D2C114A5-277F-4F4B-A6BB-C8B43C4B2E41}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // This has the same form as its neighbours; only the name and GUID differ.
      AddV7LibraryUpdate("ZalsaNia Jewelry Textures Library", movePdmServicesToPdmClientInstall, "{4A5D6546-FF8E-4131-B1D9-A47956CE06B0}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Jewelry Materials Library", movePdmServicesToPdmClientInstall, "{64DC20DA-5CF7-418F-8841-4907B0C55F09}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Stone Textures Library", movePdmServicesToPdmClientInstall, "{732E438A-F1C1-4265-B41D-3C26A1BE5D9F}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Tile Textures Library", movePdmServicesToPdmClientInstall, "{5F81033A-8C11-49C5-832F-6F26DF967A31}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      AddV7LibraryUpdate("ZalsaNia Wall Textures Library", movePdmServicesToPdmClientInstall, "{6DED83BD-7D14-467F-9267-AFA5567E5249}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);
      // This is the last of the twelve libraries in this method.
      AddV7LibraryUpdate("ZalsaNia Wood Textures Library", movePdmServicesToPdmClientInstall, "{76849138-8441-48CC-94AE-EF8110F0F2F3}", UpdateType.Cad, lookupZalsaNia64Executable, lookupZalsaNia86Executable);

      // This entry appears only in the 7.9 list. It uses the two-GUID shape with the shared
      // lookups and Cad.
      AddV7Update("ZalsaNia'Microprotol", movePdmServicesToPdmClientInstall, "{2E8BCE17-0F49-4149-BA2F-2CF838D338FB}", lookupZalsaNia64Executable, "{50BEA1A4-0A91-4667-AD55-4E2C17E554FD}", lookupZalsaNia86Executable, UpdateType.Cad);

      // As in the other two methods, this is the last entry, using the two-GUID shape.
      AddV7Update("ZalsaNia'Check", movePdmServicesToPdmClientInstall, "{87D06A1A-C59B-4D02-BCFF-6B93971F3142}", lookupZalsaNia64Executable, "{4DDC342F-D4E0-49CA-B460-DE4545DA1980}", lookupZalsaNia86Executable, UpdateType.Cad);
    }

    #endregion V7.9 Updates
  }
}
