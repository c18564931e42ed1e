/*
 * Defines the update entries for minor release 7.17 as one long, fixed sequence of AddV7Update
 * calls. Each call passes a display name, the minor number v, a brace-wrapped GUID-format
 * identifier, a platform and an UpdateType, and then one or more Executable descriptions. Most
 * entries pass the same X64 ZalsaNia.exe description, built once near the top; only a few
 * applications and services build their own. The calls are grouped under headings (Design, Cam,
 * Interop, Erp, Pdm, Viewer, Quote and a second Design part), but each entry's UpdateType
 * argument, not its heading, sets its category.
 */
#pragma warning disable CS0105
#pragma warning restore CS0105
using ZalsaNia.Deployment.TX;

#pragma warning disable CS1591

#pragma warning restore CS1591

namespace ZalsaNia.Deployment.Update.Updates
{
  /// <summary>
  ///  This static class is used to get access to all ZalsaNia updates.
  /// </summary>
  internal static partial class UpdateStore
  {
    /// <summary>
    /// Adds every 7.17 entry by calling AddV7Update once per product, with no branching or loops,
    /// so the entries are added in exactly the order written. The Design entry also lists a Pdm
    /// Server executable, but its third argument is "ZalsaNia'Local Pdm Server 7." + v. That
    /// differs from the "ZalsaNia'Pdm Server 7." + v string that the standalone Pdm Server entry
    /// further down passes for the same ZalsaNia.Pdm.ServerService.exe.
    /// </summary>
    private static void AddV717Updates()
    {
      // Minor release number, used for every entry and to build versioned service names. For
      // example, "ZalsaNia'Erp Server 7." + v gives "ZalsaNia'Erp Server 7.17". Changing it
      // renames those services too.
      int v = 17;

      Executable zalsaNiaExe = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X86);
      // This single X64 description of ZalsaNia.exe is passed as the executable argument of most
      // entries below. A change here therefore reaches every entry that uses it.
      Executable zalsaNiaX64Exe = new Executable("ZalsaNia", "ZalsaNia.exe", Platform.X64);

      // ZalsaNia.Design

      AddV7Update("ZalsaNia'Design", v, @"{FC63D2BB-6EF0-4330-9B89-61304E670F6F}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia", "ZalsaNia.exe"),
        new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Local Pdm Server 7." + v.ToString()),
        new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe", true));

      // Like every entry before the ShopFloor block ends, this one is tagged UpdateType.Cad and
      // lists only the shared X64 executable. The identifier string is the only value that
      // separates one such entry from another.
      AddV7Update("ZalsaNia'Interop Spatial Kernel", v, @"{6E9FD1FE-08EA-4907-B60F-34A44364E026}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // Some identifiers have the @ verbatim prefix and some do not; since none of them contains a
      // backslash, both forms give the same string.
      AddV7Update("ZalsaNia'Diagnostics", v, "{C7E54A41-5301-4014-A9B9-F31EBA181716}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Diagnostics", "ZalsaNia.Diagnostics.exe"));

      // This general Design Libraries entry is followed by a run of individual library entries.
      // Each of them repeats this exact shape and differs only in its display name and identifier.
      AddV7Update("ZalsaNia'Design Libraries", v, @"{DE0DB2D1-831C-4B6A-AD0A-CACB80672311}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Design Vanel Library", v, @"{3776935F-8C1E-4233-889D-55B13E5108BF}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Wurth Library", v, @"{56EAD85A-D0ED-42B7-B039-829E6783BB71}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Forster Library", v, @"{EDF22D76-69E2-4D71-894B-89AC7D14433A}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Jansen Library", v, @"{8E6136AA-7177-476F-82DA-9905BFC0EAB7}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Building Library", v, @"{C218470B-5FAD-4501-A0A6-FDA8284EA4B1}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Rp Technik Library", v, @"{D0190752-BE97-476F-B653-C9517A48905D}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia IFC Libraries", v, @"{DB0ED96C-8D9C-462F-90D1-2612A34E2898}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia ABB Robots Library", v, @"{3A25A5B1-B4C8-40CF-BECC-1D5AFDD9EF75}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Fanuc Robots Library", v, @"{063AD236-E297-402A-9B5D-2E6B2F91600D}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Kuka Robots Library", v, @"{F74EEEC7-946E-40A1-924C-C4DCD54B878D}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Staubli Robots Library", v, @"{3C5E337B-101C-4422-B98B-81E4C3C56FB6}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Universal Robots Robots Library", v, @"{09680A49-2035-4942-8E17-13C4B2209AB5}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // The environment, rendering-material and decorative-component library entries stay in the
      // Cad category and use the same shared executable as the component libraries above them.
      AddV7Update("ZalsaNia HDRI HAVEN Environments Library", v, @"{70B65017-E3E3-43EC-AF93-CC299A0DE0DC}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Rendering Materials Library", v, @"{64B03CB7-EE7B-4CD2-80AB-C4A71459446B}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia - Decorative Components Library", v, @"{CD351674-CF12-49D0-A8D5-697CAE69F9D6}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia JK Technic Library", v, @"{34ACBB1D-DF09-4836-AF32-E36AA3A9D2A6}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Locinox Library", v, @"{ACC9905D-6A7E-4F06-AF3D-B8BF32B322A6}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // The Steel Templates entry has the same shape as the library entries, so nothing in this
      // call alone sets it apart from them.
      AddV7Update("ZalsaNia'Steel Templates", v, @"{0C77EE8C-06C0-440F-ABB2-27E1FFADB1FF}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // The Tooling kernel and the main Tooling entry come before the Tooling library entries.
      // Each Tooling library entry after them is again just a name and an identifier over the
      // shared X64 executable.
      AddV7Update("ZalsaNia'Tooling Kernel", v, @"{B0C6CE60-E5E3-4DDE-8F3D-89530F9705AB}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling", v, @"{6CB472B1-011B-43B5-A339-B2C511807B91}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling Meusburger Library", v, @"{6ED3CC96-9943-4057-89EE-8133B0A374A3}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling Hasco Library", v, @"{48A7958B-725E-4734-8212-5CC71CCFABA3}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling DME Inch Library", v, @"{9E8D07A7-FB36-4D8F-A2EC-95237C2C2500}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling Rabourdin Library", v, @"{336C8F77-2C9F-4A8F-A006-EAE30C68B49A}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling Progressive Library", v, @"{021EBD20-04BE-4CE7-B80B-5D2FD14C1C10}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling Futaba Library", v, @"{3911A13B-16B7-4470-9E6E-BB46DCFD3B52}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling Misumi Library", v, @"{3282E10F-FBDF-4624-8BFF-15FDFFAD72BE}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling Pedrotti Library", v, @"{BBEBC9D7-097E-4271-9C90-C18E10724BA4}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling Polimold Library", v, @"{A5396932-0A5F-4316-80ED-CB720EEA1E07}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling FCPK Library", v, @"{643019DE-93D4-4E3C-9374-6E1C1DE4775E}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling Fibro Library", v, @"{15F0D30E-D0FC-47B3-93BD-7E30A3DCE43D}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling PCS Library", v, @"{C7BB2EE0-FCCB-41B7-B6F2-0F61386DBC40}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling MDL Library", v, @"{4B730C16-0136-4262-AD06-2A7C5995842D}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Tooling DME Europe Library", v, @"{0928B227-CA05-4C81-897C-D62382EACFAD}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // The Bending and Wood entries keep the Cad category; the machining side of Wood is listed
      // separately as WoodCam under the Cam heading.
      AddV7Update("ZalsaNia'Bending", v, "{9036CAF8-0268-4A5F-B615-B4AE9132071E}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Wood", v, "{0E93DBDF-C3C8-4A85-9C93-E4FCB953819D}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Wood Cabinets Library", v, "{4613A059-79D9-4B4E-ABE3-2FC9A9CD61D0}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);


      // Lists two executables of its own instead of the shared one. The second carries the extra
      // true argument that the other server admin executables in this method also pass. Unlike the
      // Pdm and Erp server executables, the first has no third string argument, so no name is
      // built from v here.
      AddV7Update("ZalsaNia'ShopFloor Server", v, @"{905DBCB2-313B-4F93-BC9A-A2B07EF47AED}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'ShopFloor Server", "ZalsaNia.ShopFloor.ServerService.exe"),
        new Executable("ZalsaNia'ShoFloor Server Admin", "ZalsaNia.ShopFloor.ServerServiceAdmin.exe", true));

      // The ShopFloor client and NC editor entries each name their own executable, so they do not
      // depend on the shared ZalsaNia.exe description.
      AddV7Update("ZalsaNia'ShopFloor Client", v, @"{DD37B4E7-7AF0-4F00-ADA1-4114726CF4F7}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'ShopFloor", "ZalsaNia.ShopFloor.Client.exe"));

      AddV7Update("ZalsaNia'ShopFloor NcEditor", v, @"{94E580B0-7BD6-478D-A155-04F5D56AA5B0}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'ShopFloor NcEditor", "ZalsaNia.ShopFloor.NcEditor.exe"));

      // The ShopFloor tool templates library goes back to the shared X64 executable and is the
      // last entry tagged Cad before the Cam heading.
      AddV7Update("ZalsaNia'ShopFloor Tool Templates Library", v, @"{0E85B736-E7B8-4101-84AB-C0F27CCD93D3}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);


      // ZalsaNia.Cam

      AddV7Update("ZalsaNia'Cam Kernel", v, @"{527A4F2B-54AC-4153-B6FB-D4A29A8F6A90}",
       Platform.X64, UpdateType.Cam,
       zalsaNiaX64Exe);

      // From the Cam Kernel entry through the Cam Operator entry, every call passes
      // UpdateType.Cam.
      AddV7Update("ZalsaNia'Cam", v, @"{08C40574-B891-46C6-91B5-0160BC5C5EAE}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      // The trailing true follows the executable as an argument of AddV7Update itself. Because a
      // bool cannot be an Executable, this call must bind to an overload whose last parameter
      // accepts it. Only the three Post Processors Base entries pass it.
      AddV7Update("ZalsaNia'Cam Post Processors Base", v, @"{B26F2627-CAFE-4479-86CF-E983C3CD3747}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe, true);

      AddV7Update("ZalsaNia'Cam Simul", v, @"{E4DC358F-1F8B-497A-AC20-945D14E6AD00}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Cam Libraries", v, @"{BE0D7BDB-982D-4E2E-91BA-2852C2BC8D25}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Cam Equipments Library", v, @"{ED3A673C-A7F6-4F68-9485-BE67B416085A}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Cam NC Machines Library", v, @"{A16769F0-F628-4C85-A439-76831C21553B}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Cam Machining Tools Library", v, @"{B7092798-2A83-411C-A2B8-7CAE6D8485CF}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Cam Machining Additional Standard Templates", v, @"{948744D8-F800-4D39-B510-6F22BAB418AB}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      // These NC robot library entries have identifiers and names of their own, separate from the
      // robot library entries tagged Cad in the Design group.
      AddV7Update("ZalsaNia NC Robots Staubli Library", v, @"{54797F7B-DBCA-42FA-9579-4F5EE469845C}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia NC Robots ABB Library", v, @"{3E42B674-E817-46C0-A971-CEC51C37406D}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia NC Robots Fanuc Library", v, @"{5B67BB32-A911-4FD8-A72B-60FAE22251D4}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia NC Robots Universal Robots Library", v, @"{894A11F0-C649-486F-B617-EF13513681EB}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      // Another Cam-category library entry over the shared executable; only the name and
      // identifier are specific to it.
      AddV7Update("ZalsaNia Machining Lang Technik Library", v, @"{AB9FD456-7A0B-4024-9780-2E23516199C0}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      // The Wire product repeats the Cam pattern: a main entry, a Post Processors Base entry with
      // the trailing true, then a libraries entry.
      AddV7Update("ZalsaNia'Wire", v, "{19D6AC81-552B-42C2-BA9A-7E726A4EABC8}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      // Second of the three calls that use the overload with the trailing bool.
      AddV7Update("ZalsaNia'Wire Post Processors Base", v, @"{D2EA8E69-06B1-4647-862D-FAD05C6344FB}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe, true);

      AddV7Update("ZalsaNia'Wire Libraries", v, @"{A5FE8952-A5B6-468A-BA2E-1B2AC6FAC78D}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      // SheetMetal follows the same three-step pattern as Cam and Wire, with its post processor
      // entry again passing true.
      AddV7Update("ZalsaNia'Cam SheetMetal", v, @"{5F28813A-26BF-4582-B35C-CEA4DD56A677}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Cam SheetMetal Post Processors Base", v, @"{EE854B84-598C-4C04-9349-9AEA00178068}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe, true);

      AddV7Update("ZalsaNia'Cam SheetMetal Libraries", v, @"{E0AC222F-3C0C-421D-9C48-62A82B05E11C}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      // WoodCam is the Cam-category counterpart to the Wood entry tagged Cad earlier. The four
      // wood machining library entries that follow are also tagged Cam.
      AddV7Update("ZalsaNia'WoodCam", v, "{E46545C3-A993-46D1-94A0-2CD9C1F638B6}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Wood Machining Library", v, @"{D09C8148-9F14-42A5-B966-017590E04B35}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Wood Equipments Library", v, @"{3727A70E-1C2E-4952-89BB-A961C96B7D92}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Wood NC Machines Library", v, @"{C782D0C7-A4B4-40C8-88DF-48F809515903}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Wood Machining Tools Library", v, @"{2F884EF2-2082-4CD5-A3EE-A3867DF11171}",
        Platform.X64, UpdateType.Cam,
        zalsaNiaX64Exe);

      // The last Cam entry, and the only one in that group with its own executable,
      // ZalsaNia.Cam.NC.Operator.exe.
      AddV7Update("ZalsaNia'Cam Operator", v, @"{6B0E0468-888A-471F-A03F-1D0888388DC5}",
        Platform.X64, UpdateType.Cam,
        new Executable("ZalsaNia'Cam Operator", "ZalsaNia.Cam.NC.Operator.exe"));

      // ZalsaNia.Interop

      AddV7Update("ZalsaNia'Interop", v, @"{47F25AA0-6E26-4A64-8C8C-4072F6C492EF}",
        Platform.X64, UpdateType.Interop,
        zalsaNiaX64Exe);

      // Under this heading only the ZalsaNia'Interop entry passes UpdateType.Interop. The PLM link
      // entries, this one included, pass UpdateType.Cad.
      AddV7Update("ZalsaNia'Audros PLM Link", v, @"{39D34DF8-25E3-4501-A08E-A5FDD1A99703}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Generic PLM Link", v, @"{8BDF7766-7648-4F1D-B17B-BADE56F91358}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // The kernel entry and the Tc11 and Tc12 entries each get their own identifier, so each
      // variant is a separate entry over the same shared executable.
      AddV7Update("ZalsaNia'Teamcenter PLM Link Kernel", v, @"{E6C26999-311A-4D27-9AB0-FAE1EC0979C3}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Teamcenter PLM Link Tc11", v, @"{EEF7E71D-2FC3-4CD8-9A32-AE9782BF51CC}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia'Teamcenter PLM Link Tc12", v, @"{9BC33F49-0FD1-434F-A0AF-BD551A076DFB}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // ZalsaNia.Erp

      AddV7Update("ZalsaNia'Erp Gateway", v, @"{0DA72812-43D3-40A3-95A8-50BBCACED6AE}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // In the Erp group, the first six entries pass UpdateType.Cad; UpdateType.Erp starts only at
      // the Erp Server entry.
      AddV7Update("ZalsaNia'WorkManager", v, @"{9060BE34-EF2E-4960-988E-FA25488EA298}",
       Platform.X64, UpdateType.Cad,
       zalsaNiaX64Exe);

      // PartCosting and the three Inspection entries each list one executable of their own rather
      // than the shared ZalsaNia.exe.
      AddV7Update("ZalsaNia'PartCosting", v, @"{F05CA646-3D7C-457B-98EC-D72B6588C95B}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'PartCosting", "ZalsaNia.PartCosting.exe"));

      AddV7Update("ZalsaNia'Inspection", v, @"{F3E11A52-B217-48F4-8769-F71A305F5944}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Inspection", "ZalsaNia.Inspection.exe"));

      AddV7Update("ZalsaNia'Inspection Controller", v, "{9F9609F3-586E-41E3-A0DA-09DE50CD9122}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Inspection Controller", "ZalsaNia.Inspection.Controller.exe"));

      AddV7Update("ZalsaNia'Inspection Analyst", v, "{6E69DD0C-1399-4308-B211-9625D9B12752}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Inspection Analyst", "ZalsaNia.Inspection.Analyst.exe"));

      // Three executables for one entry. The service executable gets a name built from v, the
      // lock-management executable gets neither a name nor a flag, and the management executable
      // carries true like the other admin executables.
      AddV7Update("ZalsaNia'Erp Server", v, @"{329C520C-71CD-4224-9D19-C239F7ED3E83}",
        Platform.X64, UpdateType.Erp,
        new Executable("ZalsaNia'Erp Server", "ZalsaNia.Erp.ServerService.exe", "ZalsaNia'Erp Server 7." + v.ToString()),
        new Executable("ZalsaNia'Erp Server Lock Management", "ZalsaNia.Erp.LockServiceAdmin.exe"),
        new Executable("ZalsaNia'Erp Server Management", "ZalsaNia.Erp.ServerServiceAdmin.exe", true));

      // This Erp Quote entry is separate from the ZalsaNia'Quote entry further down, which has a
      // different name, identifier, executable and UpdateType.
      AddV7Update("ZalsaNia'Erp Quote", v, @"{C940D8B4-2DA5-4275-ABC9-2CFE45BA30B2}",
        Platform.X64, UpdateType.Erp,
        new Executable("ZalsaNia'Erp Quote", "ZalsaNia.Erp.Quote.exe"));

      AddV7Update("ZalsaNia'Erp CostDesigner", v, @"{041DC780-41F3-4251-B1B0-4923F6DF18B1}",
        Platform.X64, UpdateType.Erp,
        new Executable("ZalsaNia'Erp CostDesigner", "ZalsaNia.Erp.CostDesigner.exe"));

      // ZalsaNia.Pdm

      AddV7Update("ZalsaNia'Pdm Server", v, @"{53F16DDA-7CA5-4E68-B396-19A6C8BD88B9}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Pdm Server", "ZalsaNia.Pdm.ServerService.exe", "ZalsaNia'Pdm Server 7." + v.ToString()),
        new Executable("ZalsaNia'Pdm Server Admin", "ZalsaNia.Pdm.ServerServiceAdmin.exe", true));

      // Uses an overload with no Platform argument. It takes two identifiers, each followed by its
      // own Executable, and puts UpdateType last. Both executables here are built with identical
      // arguments.
      AddV7Update("ZalsaNia'Pdm Explorer", v,
        @"{FBADB9EC-3B38-4F48-A747-24CD53B6AFEE}",
        new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"),
        @"{F729E91C-4C0C-4A9F-B5A6-54A349488222}",
        new Executable("ZalsaNia'Pdm Explorer", "ZalsaNia.Pdm.Explorer.exe"),
        UpdateType.Cad);

      // The cast passes a null typed as Executable[], which chooses the overload that takes an
      // Executable array. If that parameter is a params array, the method receives a null array
      // rather than an array holding one null element.
      AddV7Update("ZalsaNia'Pdm Web Explorer", v, @"{8171C689-79C8-4316-9FB2-382004A5F613}",
        Platform.X64, UpdateType.Cad,
        (Executable[])null);

      // ZalsaNia.Viewer

      AddV7Update("ZalsaNia'Viewer", v,
        @"{DB96DDAB-4CDC-489F-822F-EA149A5FFAAB}",
        new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
        @"{E4DF5C6D-7272-43BA-8779-95AB9E66FA9F}",
        new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"),
        UpdateType.Cad);

      // Viewer Pro has its own identifier but lists the same ZalsaNia.Viewer.exe as the plain
      // Viewer entries.
      AddV7Update("ZalsaNia'Viewer Pro", v, @"{2BD8D19F-D960-4176-B161-D48C8851C53E}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Viewer", "ZalsaNia.Viewer.exe"));

      // ZalsaNia.Quote

      AddV7Update("ZalsaNia'Quote", v, @"{BA63B736-AFA7-40C8-92E1-9F491F36E5F3}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'Quote", "ZalsaNia.Quote.exe"));


      // ZalsaNia.Design (part 2)

      AddV7Update("ZalsaNia Materials Library", v, "{AEDF6EF2-ECFE-4C21-A440-96C7E89FC5A0}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // The materials and textures entries in this second Design part are all tagged Cad over the
      // shared executable, like the library entries in the first part.
      AddV7Update("ZalsaNia Unstamping Materials Library", v, "{CDFF12AA-A671-46F2-AC68-D79518C2AD7E}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // From here through the leather textures entry, each texture library entry differs only in
      // its display name and identifier.
      AddV7Update("ZalsaNia Textures Library", v, @"{AC3B7013-3107-4B1C-B70F-DA1DB30DA0CB}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Brick Textures Library", v, @"{26026881-972C-4919-84FD-39D79D09A753}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Concrete Textures Library", v, @"{24CE0C06-358E-4517-A99F-52C11292C867}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Fabric Textures Library", v, @"{A3A1A1F4-809A-4157-87BE-AFFEB6931543}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Floor Textures Library", v, @"{EDC21945-408C-4566-9A59-E07F7E831910}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Industrial Textures Library", v, @"{1AB4D444-CB7E-43A4-ADBE-419C5B713238}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Jewelry Textures Library", v, @"{437FDAB6-121E-4D07-BA45-FA4E5585ED90}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // The jewelry materials entry sits among the texture entries but has the same shape as them.
      AddV7Update("ZalsaNia Jewelry Materials Library", v, @"{B9C2C94A-91CD-4A29-A9C4-170D7C7DEEB1}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Stone Textures Library", v, @"{FFA104A3-94E2-44BA-8AB6-29918F1C6240}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Tile Textures Library", v, @"{62571402-C0D4-4C29-912C-D4413971A4DD}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Wall Textures Library", v, @"{D9D8AAD4-C893-4716-9B5F-EFD231E1810C}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Wood Textures Library", v, @"{DD862379-F3E5-4E77-BB0E-CEF324A31D1C}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      AddV7Update("ZalsaNia Leather Textures Library", v, @"{87AF335D-C0CB-4A48-A784-56C920BC87F0}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

      // ZalsaNia'ID lists its own executable, ZalsaNia.ID.exe, while the Check entry after it uses
      // the shared one.
      AddV7Update("ZalsaNia'ID", v, @"{70AE4329-2184-4995-9F1F-A97D7A67F5BD}",
        Platform.X64, UpdateType.Cad,
        new Executable("ZalsaNia'ID", "ZalsaNia.ID.exe"));

      // This is the last entry. The method returns nothing, so its whole effect is the sequence of
      // AddV7Update calls above.
      AddV7Update("ZalsaNia'Check", v, @"{AB61F897-FC79-4CF4-B0F2-CE5921BE0992}",
        Platform.X64, UpdateType.Cad,
        zalsaNiaX64Exe);

    }

  }
}
