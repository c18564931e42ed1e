/*
 * Declares the others context menu section as one instance made on demand. The first read of
 * either name property calls Declare, which builds the instance and registers it with
 * ContextMenuSectionMakerStore, and the name comes from that instance.
 */
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
  public class OthersContextMenuSectionMaker : ContextMenuSectionMaker
  {
    private static OthersContextMenuSectionMaker declaredSection;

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
      declaredSection = new OthersContextMenuSectionMaker ();
      ContextMenuSectionMakerStore.AddContextMenuSectionMaker (declaredSection);
    }

    public OthersContextMenuSectionMaker () : base ()
    {
    }

    public override bool IsTextVisible
    {
      get { return false;  }
    }

    /// <summary>
    /// Priority 100, far above every other value among these sections.
    /// </summary>
    public override int Priority
    {
      get { return 100; }
    }
  }
}
