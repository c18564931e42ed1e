/*
 * Registers update descriptions in the static updates list shared across this partial class: one
 * ERP update per call for major version 5, and fixed sets for minor releases 23, 24 and 25 of
 * version 6. AddErpV5Updates builds a single ZalsaNiaInstallShieldUpdate and adds it to the list
 * directly, choosing the executable file name from the minor number it is given. AddV623Updates,
 * AddV624Updates and AddV625Updates pass hard-coded rows of product name, minor number, braced
 * GUID string, platform, update type and executables to AddV6Update. Most rows within one release
 * share a single 64-bit executable array, while the viewer, finder and TopID rows build their own
 * 32-bit arrays. The updates field must already hold a list before AddErpV5Updates runs, because
 * that method calls Add on it without a check.
 */
using System;
using System.Collections.Generic;

using ZalsaNia.Deployment.TX;

namespace ZalsaNia.Deployment.Update.Updates
{
  /// <summary>
  /// Static class responsible for storing all the Update classes.
  /// </summary>
  static partial class UpdateStore
  {
    /// <summary>
    /// Collection that AddErpV5Updates appends to with Add, so it must be assigned before that
    /// method is called or the call throws a NullReferenceException; entries are appended in call
    /// order.
    /// </summary>
    private static BaseUpdateList updates;
    /// <summary>
    /// FTP server list and the current and old default server entries; the methods in this file
    /// neither read nor assign these fields.
    /// </summary>
    private static List<FtpServer> ftpServers;
    private static FtpServer defaultFtpServer;
    private static FtpServer oldDefaultFtpServer;

    /// <summary>
    /// Adds one ERP update for version 5.inMinor on the 32-bit platform, with a single executable
    /// whose name depends on inMinor. It is not guarded against duplicates, so calling it twice
    /// with the same minor adds two entries.
    /// </summary>
    private static void AddErpV5Updates (int inMinor)
    {
      // Set by exactly one branch of the following if/else, so it is always assigned before the
      // Executable is built.
      string aExecutableName;
      // From minor 11 upward the minor number is appended to the base name, e.g. 11 gives
      // "TsERPV511.exe" and 12 gives "TsERPV512.exe"; any smaller value, including zero or a
      // negative number, falls to the fixed name.
      if (inMinor >= 11)
      {
        aExecutableName = "TsERPV5" + inMinor.ToString () + ".exe";
      }
      else
      {
        // Every minor below 11 shares this one file name, so the name alone does not distinguish
        // those releases.
        aExecutableName = "TsERPV5.exe";
      }

      // Uses the three-argument Executable constructor with an explicit W32 platform, matching the
      // platform passed to the update on the next lines.
      Executable aExe = new Executable ("ZalsaNia'Erp", aExecutableName, Platform.W32);
      // Set before the executable is wrapped in the update, so the update holds an executable that
      // already has IsVersionRelevant turned off.
      aExe.IsVersionRelevant = false;
      // Major version 5 is passed as a literal and only inMinor varies; the executable array holds
      // this single entry.
      updates.Add (new ZalsaNiaInstallShieldUpdate ("ZalsaNia'Erp", Platform.W32, 5, inMinor, UpdateType.Erp, new Executable[] { aExe }));
    }

    /// <summary>
    /// Registers the 41 version-6 update rows for minor 25: 11 Cad rows, 9 Cam rows, 15 Wood rows
    /// (WoodCam is the one Cam row among them), then Viewer, Viewer Samples, Finder, Ads, Check and
    /// TopID. Row order here is the order of the AddV6Update calls.
    /// </summary>
    private static void AddV625Updates ()
    {
      // Used both as the minor version argument of every AddV6Update call below and inside the
      // executable name, so both stay in step when this value changes.
      int aMinor = 25;
      // One array built once and passed as the same instance to every call below that names aExes;
      // its single entry is "top625.exe" on W64 (the string "top6" followed by 25).
      Executable[] aExes = new Executable[]
        {
          new Executable ("ZalsaNia", "top6" + aMinor.ToString () + ".exe", Platform.W64),
        };

      // These 11 rows are W64 and UpdateType.Cad, each with its own braced GUID string and the
      // shared aExes array.
      AddV6Update ("ZalsaNia'Design", aMinor, "{41A56902-BDF5-43D1-A78B-5ACCC2BEB4E6}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Interop Spatial Kernel", aMinor, "{65EEA51A-9F5C-42D8-9B7F-9C22310FEA28}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Design Libraries", aMinor, "{F74CA651-36CE-470E-8D95-5926C095D601}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Design Samples", aMinor, "{0FFB7846-1D34-47DE-9BCE-43B1CC8854BD}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Planner", aMinor, "{CC9D0D0A-7259-4AF1-B416-3DF86FD928FF}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Tooling", aMinor, "{D909B030-21B7-4448-8918-F3D79353B86A}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Progress", aMinor, "{ECF34A92-6323-48A8-AB46-4AB902686258}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Dec", aMinor, "{560A48DF-E524-49E4-8844-0217D757803B}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Fold", aMinor, "{CCB117AF-F030-46DA-903F-4F66781996B8}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wizard", aMinor, "{D72B1B7A-7ADB-4839-8D95-0A05D337C558}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Lip", aMinor, "{7961D53C-CE51-4CFA-895C-A4FE180766B3}", Platform.W64, UpdateType.Cad, aExes);

      // These 9 rows switch to UpdateType.Cam while keeping W64 and the shared aExes array.
      AddV6Update ("ZalsaNia'Cam Kernel Zmi", aMinor, "{A8243CA5-C756-4F86-84DA-63C5801F2B61}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Cam Kernel", aMinor, "{6DD80DBC-DB98-434C-9062-81786EB56F80}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Cam", aMinor, "{59095508-512B-40F2-89B4-45B750AA7C33}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Tool Database", aMinor, "{101715A9-763C-49EA-919B-370033129AFF}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Tool", aMinor, "{7843AA10-6478-4953-82B5-8D5A4D394EC3}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Edit", aMinor, "{A25E1A63-6A94-4AD3-883F-4BA926B538F5}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Control", aMinor, "{A6ABD056-8173-48FC-814D-90805036C6E8}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Wire", aMinor, "{B6562F61-07E4-4B13-9906-1D069C01EF6B}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'SheetMetal", aMinor, "{C2E09F36-4420-4C82-9796-2A9513A48F17}", Platform.W64, UpdateType.Cam, aExes);

      // Wood rows are UpdateType.Cad except the final WoodCam row, which is UpdateType.Cam; all
      // use W64 and aExes.
      AddV6Update ("ZalsaNia'Wood", aMinor, "{095F31D6-AF74-4C40-9D34-61D7212EC889}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Libraries", aMinor, "{2289A3A2-8D48-4E24-AC47-F3C90E5424C1}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Textures", aMinor, "{4A57C1ED-95BC-4AF2-8DA5-C66E449BEDC6}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Blum Hardware Library", aMinor, "{CAD94487-F2E7-4285-B714-7E063563F5F0}", Platform.W64, UpdateType.Cad, aExes);
      // The BLUM MERIVOBOX row sits between the Blum Hardware and Hettich Hardware rows in the 24
      // and 25 lists; the 23 list has no such row.
      AddV6Update ("ZalsaNia'Wood BLUM MERIVOBOX Library", aMinor, "{363BC5BC-2D1C-475E-A4AA-BAE6C4D951C8}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Hettich Hardware Library", aMinor, "{9B6145DB-C2CF-4967-8975-3BCC2C8BBB89}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood HETTICH Library", aMinor, "{55B89E87-841A-4CCE-918C-89E688D1908D}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood HETTICH Drawer Library", aMinor, "{0299C2EC-3001-4892-B440-BCB3BE935DF6}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood GRASS Drawer Library", aMinor, "{CCE3C9EA-CF72-4472-A3C6-80A15F0F7155}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood GRASS Library", aMinor, "{E387ED16-2E18-419F-8729-2C41DB910D8C}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood OVVO Library", aMinor, "{24F46D77-7AA4-4D3C-8DB9-C7969B39EC26}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood BLUM Library", aMinor, "{04BCCCC3-4C47-4C2B-8B26-41153196081E}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood HAFELE Library", aMinor, "{093CA04B-546F-4626-9A53-2D9FFA4562E2}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood MSA_FRANCE Library", aMinor, "{B5C78AA5-6B91-4673-87FE-32A5631C48F0}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'WoodCam", aMinor, "{B0A1D0C5-F33E-4A50-AF38-F9B1DBC88FC5}", Platform.W64, UpdateType.Cam, aExes);

      // The viewer row is W32 rather than W64 and gets a fresh one-element array built with the
      // two-argument Executable constructor, so no platform is passed for the executable itself.
      AddV6Update (
                  "ZalsaNia'Viewer",
                  aMinor,
                  "{CCDD8596-EF54-4958-A164-EF7FD99DD18B}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("ZalsaNia'Viewer", "topview.exe"),
                  });

      // The samples row names the same topview.exe as the viewer row above, but through a separate
      // array instance.
      AddV6Update (
                  "ZalsaNia'Viewer Samples",
                  aMinor,
                  "{C33C4A4E-D749-486D-8C01-FFFF5E345EC5}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("ZalsaNia'Viewer", "topview.exe"),
                  });

      // The finder row follows the viewer pattern: W32, Cad, and its own array holding
      // topfinder.exe.
      AddV6Update (
                  "ZalsaNia'Finder",
                  aMinor,
                  "{ED73298E-2625-4738-AAA5-A14BD320A928}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("ZalsaNia'Finder", "topfinder.exe"),
                  });
      // Ads and Check return to W64 and the shared aExes array.
      AddV6Update ("ZalsaNia'Ads", aMinor, "{B8D1054E-126C-4E2A-BEB3-2C6E13038FAB}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Check", aMinor, "{C1D7470F-9964-45D7-9555-60C85BCE7C2F}", Platform.W64, UpdateType.Cad, aExes);

      // The TopID row is W32 with its own array holding TopID.exe under the product name "TopID",
      // which has no "ZalsaNia'" prefix.
      AddV6Update (
                  "TopID",
                  aMinor,
                  "{6A4252EE-07C5-4728-A0CF-D9AE2E81E123}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("TopID", "TopID.exe"),
                  });
    }

    /// <summary>
    /// Registers the version-6 rows for minor 24 in the same order and with the same names,
    /// platforms and update types as the minor-25 method. Only the braced GUID strings and the
    /// minor number differ, which gives 41 rows here as well.
    /// </summary>
    private static void AddV624Updates ()
    {
      // Feeds both the minor argument and the executable name, so the shared executable below is
      // "top624.exe".
      int aMinor = 24;
      // Shared by reference among the W64 rows of this method only; the other release methods
      // build their own arrays.
      Executable[] aExes = new Executable[]
        {
          new Executable ("ZalsaNia", "top6" + aMinor.ToString () + ".exe", Platform.W64),
        };

      // Cad rows for minor 24; each GUID string belongs to one product and release and is not
      // reused from the minor-25 list.
      AddV6Update ("ZalsaNia'Design", aMinor, "{FE9B3C63-C342-4065-841B-4AF1DA450529}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Interop Spatial Kernel", aMinor, "{BC14C54A-ED03-4EBE-89B5-6715BC023EC7}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Design Libraries", aMinor, "{26F0BE0C-00CC-4C79-8176-5FE9BBF10DD1}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Design Samples", aMinor, "{228969DD-F28A-4E92-97BC-5B9288DBB7E3}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Planner", aMinor, "{77D5339D-AC0D-47C0-8220-BF3D867F8928}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Tooling", aMinor, "{08442F04-A23C-4EF0-8BA3-652102C56483}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Progress", aMinor, "{05F5BE59-0358-4B68-BB00-B50A43C5AA97}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Dec", aMinor, "{F142D3FA-BD10-49D5-919E-47EDD2109CB7}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Fold", aMinor, "{D61E731F-1152-44A4-B983-78CAACCC882E}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wizard", aMinor, "{29986157-BF05-4C1A-858E-1E2A6269AFF6}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Lip", aMinor, "{81B909D5-B9FF-42B3-93BC-0D3C09879CEB}", Platform.W64, UpdateType.Cad, aExes);

      AddV6Update ("ZalsaNia'Cam Kernel Zmi", aMinor, "{BB54688E-AF1A-4648-BE32-3E3B17645FDC}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Cam Kernel", aMinor, "{6BBFFB69-533D-40A3-8EDE-3CB212DC1626}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Cam", aMinor, "{A271463D-9EAE-4C8E-83AA-A32C0DD93E82}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Tool Database", aMinor, "{D2AFF4D6-EA3C-4622-9510-E19EA1953AF1}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Tool", aMinor, "{93A3496A-77DA-466D-A67F-4F51FFF7D17D}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Edit", aMinor, "{1615C99F-0DA2-474E-8933-21437FBA1015}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Control", aMinor, "{9F849C8D-C575-4E92-8E3B-B9F132823A5E}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Wire", aMinor, "{2320AB8E-910A-4D20-AF22-05C56ACBE548}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'SheetMetal", aMinor, "{510AB3AF-89A8-481E-A245-67F4DD835229}", Platform.W64, UpdateType.Cam, aExes);

      AddV6Update ("ZalsaNia'Wood", aMinor, "{40758579-92A9-4DB2-AC14-8AA33C918EBF}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Libraries", aMinor, "{11F32DD7-9445-4E72-AABB-4D7533E4711E}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Textures", aMinor, "{8336EB8A-F150-4CE0-8AF4-5EF64304AECC}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Blum Hardware Library", aMinor, "{085D1214-EC9D-4447-A85C-8CF6780268D3}", Platform.W64, UpdateType.Cad, aExes);
      // The MERIVOBOX row is present for minor 24, keeping this Wood group at 15 rows like minor
      // 25.
      AddV6Update ("ZalsaNia'Wood BLUM MERIVOBOX Library", aMinor, "{921376B2-0101-4745-A2AA-B1AF64F1658F}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Hettich Hardware Library", aMinor, "{BC1BAC8A-DF3D-4B68-8A88-4343740931E7}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood HETTICH Library", aMinor, "{AAA5858D-F96B-4177-95AC-07E0C960365A}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood HETTICH Drawer Library", aMinor, "{273C5E05-0082-4C63-BFFD-2B294C81C6DE}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood GRASS Drawer Library", aMinor, "{E7A82817-A24D-4B71-B900-3AE7F22F738D}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood GRASS Library", aMinor, "{ED843359-A0B6-40C2-B4A4-0C0972ED7226}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood OVVO Library", aMinor, "{B2F4CEB1-A587-4DAA-92A6-13035C098371}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood BLUM Library", aMinor, "{3D8FE8F1-D149-42CE-9054-1A10177498BE}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood HAFELE Library", aMinor, "{2D186DFF-6D92-42EE-B71A-17E8AAA88C90}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood MSA_FRANCE Library", aMinor, "{04112541-F9A4-4404-AA84-57A956C9A3A9}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'WoodCam", aMinor, "{C5C6F974-B698-4B2D-9EEE-0EFB95FC4F26}", Platform.W64, UpdateType.Cam, aExes);

      // As in the minor-25 list, the viewer, viewer samples, finder and TopID rows are W32 with
      // separately built arrays instead of aExes.
      AddV6Update (
                  "ZalsaNia'Viewer",
                  aMinor,
                  "{4AB7281C-698E-4582-8F86-2369E2808995}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("ZalsaNia'Viewer", "topview.exe"),
                  });

      AddV6Update (
                  "ZalsaNia'Viewer Samples",
                  aMinor,
                  "{9C39D1AF-4847-4F13-ACD7-E3ED06ABBE3D}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("ZalsaNia'Viewer", "topview.exe"),
                  });

      AddV6Update (
                  "ZalsaNia'Finder",
                  aMinor,
                  "{618ADEBC-21A5-4317-AB92-4F46D2B023E0}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("ZalsaNia'Finder", "topfinder.exe"),
                  });
      // Ads and Check use W64 and the shared top624.exe array.
      AddV6Update ("ZalsaNia'Ads", aMinor, "{D71FFE7B-EA05-4F02-84D9-E241BDDD0818}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Check", aMinor, "{7D4B2A5C-C80F-48A6-A406-00949DE47388}", Platform.W64, UpdateType.Cad, aExes);

      // TopID row for minor 24, again a W32 entry with its own TopID.exe array.
      AddV6Update (
                  "TopID",
                  aMinor,
                  "{B6A6B311-AE4C-41EF-B178-D3B0ED469DE7}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("TopID", "TopID.exe"),
                  });
    }

    /// <summary>
    /// Registers the version-6 rows for minor 23 in the same pattern as the 24 and 25 methods. Its
    /// Wood group has 14 rows instead of 15, so this method adds 40 rows in total.
    /// </summary>
    private static void AddV623Updates ()
    {
      // Gives "top623.exe" as the shared executable name and 23 as the minor argument of every
      // call.
      int aMinor = 23;
      // One array instance reused by every W64 row of minor 23.
      Executable[] aExes = new Executable[]
        {
          new Executable ("ZalsaNia", "top6" + aMinor.ToString () + ".exe", Platform.W64),
        };

      AddV6Update ("ZalsaNia'Design", aMinor, "{012CCA36-2740-417D-9BEC-D45DD6F9DD79}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Interop Spatial Kernel", aMinor, "{771877FE-B423-465B-A014-8EB78CD2710D}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Design Libraries", aMinor, "{6FFD248A-87AC-468C-AD3F-A2E6AA27F6CC}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Design Samples", aMinor, "{D7E02909-2F4D-4FB4-AC74-187C0BF7A242}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Planner", aMinor, "{3F2A0B89-C59A-4D1E-8E83-94E355D1A3FF}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Tooling", aMinor, "{4909DCDF-08C8-4905-975D-8F8F20BC3E8B}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Progress", aMinor, "{5A803E98-4CF9-4A34-B2B9-40EF04AE8E3D}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Dec", aMinor, "{5734DF5B-F04B-4F39-AD5C-7990AFFEF592}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Fold", aMinor, "{BB5CA8F7-84F6-4772-AAFA-AFCD5F341830}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wizard", aMinor, "{67EB258F-B439-4334-8568-BD9057EAF42D}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Lip", aMinor, "{B767926E-FB52-4611-808F-B166144D7887}", Platform.W64, UpdateType.Cad, aExes);

      AddV6Update ("ZalsaNia'Cam Kernel Zmi", aMinor, "{21726F23-E87A-4229-82EC-FBBC4A737E2E}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Cam Kernel", aMinor, "{9FBAE104-6066-4744-931C-FB52DDC950CC}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Cam", aMinor, "{2B54BDDD-48B1-4A0C-84D5-D1B96077EBDD}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Tool Database", aMinor, "{3385F6B7-F73B-4995-9594-88A802C6E241}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Tool", aMinor, "{F010D93E-DEE8-4AFF-A1DE-3BF6E3F8849B}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Edit", aMinor, "{AFACD19A-1F29-48C5-B7B7-DDD362D6FDD8}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Control", aMinor, "{F53A4F11-1294-4715-BCCD-4CF2DD95ECC1}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'Wire", aMinor, "{915227FF-F061-4083-8B4B-4CD52751D203}", Platform.W64, UpdateType.Cam, aExes);
      AddV6Update ("ZalsaNia'SheetMetal", aMinor, "{AFC8EA53-E830-4C2E-A44B-ABAEF26240E9}", Platform.W64, UpdateType.Cam, aExes);

      // Wood group for minor 23; it runs straight from Blum Hardware Library to Hettich Hardware
      // Library with no MERIVOBOX row between them.
      AddV6Update ("ZalsaNia'Wood", aMinor, "{D62D0E48-FC0C-44B7-9D20-4F32EC89B71B}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Libraries", aMinor, "{328511E9-E46E-4389-A930-C73C0D2A9E51}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Textures", aMinor, "{4FEF588B-46AA-4E68-ADC5-6E2E7E5545C9}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Blum Hardware Library", aMinor, "{2FC8AB25-9199-47E5-81B7-3ED88236629A}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood Hettich Hardware Library", aMinor, "{DB373579-2AF2-4B3F-8E7D-D5424244B978}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood HETTICH Library", aMinor, "{EFBA1E31-633D-4E58-AAA7-06C8B89B4AE5}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood HETTICH Drawer Library", aMinor, "{F16C0742-B882-4E01-A230-051D42B9F19D}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood GRASS Drawer Library", aMinor, "{8CE21ED7-B4A1-4B98-969D-723D9D1440FF}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood GRASS Library", aMinor, "{F80D44FD-F611-4D82-AA1E-EA42A11FCE3E}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood OVVO Library", aMinor, "{68D1C608-4221-4FEB-AFF8-62786086599C}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood BLUM Library", aMinor, "{02806E83-6E6D-4403-9361-A43A7BF786C9}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood HAFELE Library", aMinor, "{8C55C894-A606-4C81-9D98-3341002E8D7C}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Wood MSA_FRANCE Library", aMinor, "{7F14B22B-C5E8-43EB-AE36-96898A8EE247}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'WoodCam", aMinor, "{C7CC0F5C-FA91-437E-B192-77923640428C}", Platform.W64, UpdateType.Cam, aExes);

      // Viewer row for minor 23, W32 with its own topview.exe array.
      AddV6Update (
                  "ZalsaNia'Viewer",
                  aMinor,
                  "{D21959D9-F07D-43CE-B0DE-89401C30C199}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("ZalsaNia'Viewer", "topview.exe"),
                  });

      AddV6Update (
                  "ZalsaNia'Viewer Samples",
                  aMinor,
                  "{6B5BD4D3-7FA2-4B7A-96D9-9BB713C7D6FF}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("ZalsaNia'Viewer", "topview.exe"),
                  });

      AddV6Update (
                  "ZalsaNia'Finder",
                  aMinor,
                  "{3CFEC2B5-3706-43A9-9968-E6D4FAE13CE5}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("ZalsaNia'Finder", "topfinder.exe"),
                  });
      // Ads and Check keep W64 and the shared top623.exe array.
      AddV6Update ("ZalsaNia'Ads", aMinor, "{973B683A-8C62-4E17-8830-73A1B8BC6EFE}", Platform.W64, UpdateType.Cad, aExes);
      AddV6Update ("ZalsaNia'Check", aMinor, "{5E8B90C3-AFFB-4309-B094-CB04C6B00535}", Platform.W64, UpdateType.Cad, aExes);

      // Last row for minor 23, the W32 TopID entry with its own TopID.exe array.
      AddV6Update (
                  "TopID",
                  aMinor,
                  "{49869C6C-758E-462B-8AAF-0A51B4A0FCD2}",
                  Platform.W32,
                  UpdateType.Cad,
                  new Executable[]
                  {
                    new Executable ("TopID", "TopID.exe"),
                  });
    }
  }
}
