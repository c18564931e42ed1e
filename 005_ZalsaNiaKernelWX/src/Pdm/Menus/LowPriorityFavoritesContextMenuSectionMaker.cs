/*
 * Declares the low-priority favorites context menu section as a lazily created single instance.
 * The first read of SectionName or LocalizedSectionName runs Declare, which creates the instance
 * and registers it with ContextMenuSectionMakerStore before the name is returned.
 */
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
  public class LowPriorityFavoritesContextMenuSectionMaker : ContextMenuSectionMaker
  {
    private static LowPriorityFavoritesContextMenuSectionMaker declaredSection;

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
      declaredSection = new LowPriorityFavoritesContextMenuSectionMaker ();
      ContextMenuSectionMakerStore.AddContextMenuSectionMaker (declaredSection);
    }

    public LowPriorityFavoritesContextMenuSectionMaker () : base ()
    {
    }

    public override bool IsTextVisible
    {
      get { return false;  }
    }

    /// <summary>
    /// Priority 3, above the favorites section's 1 and below the add-item and properties sections'
    /// 4; its text is reported as not visible.
    /// </summary>
    public override int Priority
    {
      get { return 3; }
    }
  }
}
