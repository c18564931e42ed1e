/*
 * Shared docking helpers: button and button-image sizes chosen from the Windows display scale and
 * cached, an icon strip loaded once at type initialisation, close and collapse button factories
 * using both, and control removal wrapped in the RemovingControl flag.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Docking
{
  internal static class Tools
  {
    private static ImageList imageList;
    private static Size buttonImageSize;
    private static Size buttonSize;

    internal static bool RemovingControl { get; set; }

    internal static ImageList ImageList => Tools.imageList;

    internal static Size ButtonImageSize
    {
      get
      {
        // Empty means not yet computed, so this runs once: a scale of 1.25 gives 14 pixels, 1.75
        // gives 21, 2.5 gives 28, 3.0 or more 42.
        if (Tools.buttonImageSize.IsEmpty)
        {
          double windowsScaleFactor = DpiHelper.WindowsScaleFactor;
          if (windowsScaleFactor < 1.5)
            Tools.buttonImageSize = new Size(14, 14);
          else if (windowsScaleFactor < 2.0)
            Tools.buttonImageSize = new Size(21, 21);
          else if (windowsScaleFactor < 3.0)
            Tools.buttonImageSize = new Size(28, 28);
          else
            Tools.buttonImageSize = new Size(42, 42);
        }
        return Tools.buttonImageSize;
      }
    }

    internal static Size ButtonSize
    {
      get
      {
        // Each button is 9/7 of its image size (14 gives 18, 42 gives 54); any other width also
        // gets 54.
        if (Tools.buttonSize.IsEmpty)
        {
          switch (Tools.ButtonImageSize.Width)
          {
            case 14:
              Tools.buttonSize = new Size(18, 18);
              break;
            case 21:
              Tools.buttonSize = new Size(27, 27);
              break;
            case 28:
              Tools.buttonSize = new Size(36, 36);
              break;
            case 42:
              Tools.buttonSize = new Size(54, 54);
              break;
            default:
              Tools.buttonSize = new Size(54, 54);
              break;
          }
        }
        return Tools.buttonSize;
      }
    }

    /// <summary>
    /// Resetting the sizes first makes the ButtonImageSize call below compute them, so the icons
    /// load at the scaled size.
    /// </summary>
    static Tools()
    {
      Tools.buttonImageSize = Size.Empty;
      Tools.buttonSize = Size.Empty;
      Tools.imageList = ZalsaNia.Kernel.WX.Controls.Tools.LoadIconStrip(typeof (Tools), "Images.ico", Tools.ButtonImageSize.Width, Tools.ButtonImageSize.Height, 3);
    }

    public static void RemoveControl(Control inParent, Control inControl)
    {
      if (inParent == null || inControl == null)
        return;
      // RemovingControl is set around the removal; a NullReferenceException from Remove is
      // swallowed.
      Tools.RemovingControl = true;
      try
      {
        inParent.Controls.Remove(inControl);
      }
      catch (NullReferenceException)
      {
      }
      Tools.RemovingControl = false;
    }

    public static void RemoveControlAt(Control inParent, int inIndex)
    {
      // A null parent or an out-of-range index is ignored rather than thrown.
      if (inParent == null || inIndex < 0 || inIndex >= inParent.Controls.Count)
        return;
      Tools.RemoveControl(inParent, inParent.Controls[inIndex]);
    }

    public static void RemoveAllChildren(Control control)
    {
      if (control == null || control.Controls.Count == 0)
        return;
      Tools.RemovingControl = true;
      control.Controls.Clear();
      Tools.RemovingControl = false;
    }

    public static IconButton CreateCloseButton()
    {
      // Image index 0 is the value of ImageIndex.Close; the tooltip comes from the resource
      // manager.
      IconButton closeButton = new IconButton(Tools.imageList, 0, 0);
      closeButton.Size = Tools.ButtonSize;
      closeButton.ToolTipText = ZalsaNia.Kernel.WX.Resources.Manager.GetString("Close");
      return closeButton;
    }

    public static IconButton CreateCollapseButton()
    {
      // Index 1 is the value of ImageIndex.AutoHide.
      IconButton collapseButton = new IconButton(Tools.imageList, 1, 1);
      collapseButton.Size = Tools.ButtonSize;
      collapseButton.ToolTipText = ZalsaNia.Kernel.WX.Resources.Manager.GetString("Collapse");
      return collapseButton;
    }

    internal enum ImageIndex
    {
      Close,
      AutoHide,
      AutoShow,
    }
  }
}
