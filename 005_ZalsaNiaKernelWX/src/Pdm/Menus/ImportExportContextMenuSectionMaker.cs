/*
 * Declares the import and export context menu section as one lazily made instance. Reading either
 * name property first calls Declare when none exists, which builds the instance and registers it
 * with ContextMenuSectionMakerStore, and the name is then taken from it.
 */
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
  public class ImportExportContextMenuSectionMaker : ContextMenuSectionMaker
  {
    private static ImportExportContextMenuSectionMaker declaredSection;

    public static string SectionName
    {
      get
      {
        if (declaredSection == null)
          Declare ();

        return declaredSection.Name;
      }
    }

    public static string LocalizedSectionName
    {
      get
      {
        if (declaredSection == null)
          Declare ();

        return declaredSection.LocalizedName;
      }
    }

    internal static void Declare ()
    {
      declaredSection = new ImportExportContextMenuSectionMaker ();
      ContextMenuSectionMakerStore.AddContextMenuSectionMaker (declaredSection);
    }

    public ImportExportContextMenuSectionMaker () : base ()
    {
    }

    public override bool IsTextVisible
    {
      get { return false;  }
    }

    /// <summary>
    /// Priority 11, one above the copy, cut and paste section's 10.
    /// </summary>
    public override int Priority
    {
      get { return 11; }
    }
  }
}
