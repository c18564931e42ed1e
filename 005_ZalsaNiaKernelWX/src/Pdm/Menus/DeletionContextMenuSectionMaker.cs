/*
 * Declares the deletion context menu section as a single, lazily made instance. The first read of
 * SectionName or LocalizedSectionName calls Declare, which creates the instance and adds it to
 * ContextMenuSectionMakerStore, so the store holds the section before its name is used.
 */
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
  public class DeletionContextMenuSectionMaker : ContextMenuSectionMaker
  {
    private static DeletionContextMenuSectionMaker declaredSection;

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
      declaredSection = new DeletionContextMenuSectionMaker ();
      ContextMenuSectionMakerStore.AddContextMenuSectionMaker (declaredSection);
    }

    public DeletionContextMenuSectionMaker () : base ()
    {
    }

    public override bool IsTextVisible
    {
      get { return false;  }
    }

    /// <summary>
    /// Priority 9, just between the latest-version section's 8 and the copy, cut and paste
    /// section's 10.
    /// </summary>
    public override int Priority
    {
      get { return 9; }
    }

  }
}
