/*
 * Declares the properties context menu section as one instance created on first use. Either name
 * property runs Declare when no instance exists; Declare builds it and registers it with
 * ContextMenuSectionMakerStore, then the requested name is read from it.
 */
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
  public class PropertiesContextMenuSectionMaker : ContextMenuSectionMaker
  {
    private static PropertiesContextMenuSectionMaker declaredSection;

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
      declaredSection = new PropertiesContextMenuSectionMaker ();
      ContextMenuSectionMakerStore.AddContextMenuSectionMaker (declaredSection);
    }

    public PropertiesContextMenuSectionMaker () : base ()
    {
    }

    public override bool IsTextVisible
    {
      get { return false;  }
    }

    /// <summary>
    /// Priority 4, the same value the add-item section returns; the section's text is reported as
    /// not visible.
    /// </summary>
    public override int Priority
    {
      get { return 4; }
    }
  }
}
