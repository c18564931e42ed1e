/*
 * Maps each named color and each UI role to a lookup in ThemeManager.CurrentTheme through
 * GetColor, passing a string key and a default Color. Nothing is cached: every property access
 * reads the current theme again, which is what lets the Brushes getters pick up a theme change by
 * reassigning their brush colors on each use. The first group keys the basic palette as "color_"
 * plus the lowercase name, with named colors as defaults. The second group keys UI roles such as
 * titles, dialogs, ribbon headers and active items, with explicit component defaults. Property
 * names and keys do not always match, so theme entries must use the key strings exactly as written
 * here.
 */
using System.Collections.Concurrent;
using ZalsaNia.Kernel.SX.Drawing;

namespace ZalsaNia.Kernel.WX.Drawing
{
  /// <summary>
  /// Expose predefined colors as theme colors.
  /// </summary>
  public static class Colors
  {
    /// <summary>
    /// Resolved on each access; two consecutive reads can differ if CurrentTheme is switched
    /// between them.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color White => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_white", Color.White);

    public static ZalsaNia.Kernel.SX.Drawing.Color Gray => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_gray", Color.Gray);

    public static ZalsaNia.Kernel.SX.Drawing.Color Black => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_black", Color.Black);

    public static ZalsaNia.Kernel.SX.Drawing.Color Pink => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_pink", Color.Pink);

    public static ZalsaNia.Kernel.SX.Drawing.Color Red => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_red", Color.Red);

    public static ZalsaNia.Kernel.SX.Drawing.Color Orange => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_orange", Color.Orange);

    public static ZalsaNia.Kernel.SX.Drawing.Color Yellow => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_yellow", Color.Yellow);

    public static ZalsaNia.Kernel.SX.Drawing.Color Green => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_green", Color.Green);

    public static ZalsaNia.Kernel.SX.Drawing.Color Cyan => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_cyan", Color.Cyan);

    public static ZalsaNia.Kernel.SX.Drawing.Color Blue => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_blue", Color.Blue);

    public static ZalsaNia.Kernel.SX.Drawing.Color Violet => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_violet", Color.Violet);

    public static ZalsaNia.Kernel.SX.Drawing.Color Magenta => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_magenta", Color.Magenta);

    /// <summary>
    /// Compound names are lowercased and joined with no separator in the key, so LightYellow is
    /// looked up as color_lightyellow.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color LightYellow => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_lightyellow", Color.LightYellow);

    public static ZalsaNia.Kernel.SX.Drawing.Color LightGreen => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_lightgreen", Color.LightGreen);

    public static ZalsaNia.Kernel.SX.Drawing.Color LightBlue => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_lightblue", Color.LightBlue);

    public static ZalsaNia.Kernel.SX.Drawing.Color LightGray => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_lightgray", Color.LightGray);

    public static ZalsaNia.Kernel.SX.Drawing.Color DarkGreen => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_darkgreen", Color.DarkGreen);

    public static ZalsaNia.Kernel.SX.Drawing.Color DarkCyan => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_darkcyan", Color.DarkCyan);

    public static ZalsaNia.Kernel.SX.Drawing.Color DarkBlue => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_darkblue", Color.DarkBlue);

    public static ZalsaNia.Kernel.SX.Drawing.Color DarkGray => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_darkgray", Color.DarkGray);

    /// <summary>
    /// From here on the default is written as System.Drawing.Color rather than the kernel Color
    /// used above, so GetColor receives it through an overload or a conversion. The type of the
    /// default is the only difference from the preceding properties.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color YellowGreen => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_yellowgreen", System.Drawing.Color.YellowGreen);

    public static ZalsaNia.Kernel.SX.Drawing.Color RoyalBlue => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_royalblue", System.Drawing.Color.RoyalBlue);

    public static ZalsaNia.Kernel.SX.Drawing.Color OrangeRed => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_orangered", System.Drawing.Color.OrangeRed);

    public static ZalsaNia.Kernel.SX.Drawing.Color DarkOrange => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_darkorange", System.Drawing.Color.DarkOrange);

    public static ZalsaNia.Kernel.SX.Drawing.Color WhiteSmoke => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_whitesmoke", System.Drawing.Color.WhiteSmoke);

    public static ZalsaNia.Kernel.SX.Drawing.Color MediumVioletRed => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_mediumvioletred", System.Drawing.Color.MediumVioletRed);

    /// <summary>
    /// Last basic palette entry. Brushes keeps one cached brush for each property from White
    /// through here, 27 in all.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color DeepSkyBlue => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("color_deepskyblue", System.Drawing.Color.DeepSkyBlue);

    /// <summary>
    /// Gets the color of titles' border.
    /// </summary>    
    public static ZalsaNia.Kernel.SX.Drawing.Color TitleBorderColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_title_border", new Color(60, 60, 70));

    /// <summary>
    /// Gets the top color of the title.
    /// </summary>    
    public static ZalsaNia.Kernel.SX.Drawing.Color TitleTopColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_title_top", new Color(70, 70, 80));

    /// <summary>
    /// Gets the bottom color of the title.
    /// </summary>    
    public static ZalsaNia.Kernel.SX.Drawing.Color TitleBottomColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_title_bottom", new Color(30, 30, 40));

    /// <summary>
    /// Gets the text color of the title.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color TitleTextColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_title_text", Color.White);

    /// <summary>
    /// Gets the color of the border of a rectangular window.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color ViewBorderColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_viewborder", new Color(95, 95, 105));

    /// <summary>
    /// Gets the color of the top of the tab header near the main tab.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color RibbonContextTopColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("ribbon_tabheader_top", new Color(250, 250, 250));

    /// <summary>
    /// Gets the background color of the bottom of the tab header near the main tab.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color RibbonContextBottomColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("ribbon_tabheader_bottom", new Color(248, 248, 255));

    /// <summary>
    /// Gets the color of the middle of the title.
    /// </summary>  
    public static ZalsaNia.Kernel.SX.Drawing.Color MiddleColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_greybase", new Color(228, 228, 235));

    /// <summary>
    /// Shares its default with ViewBorderColor but uses its own key, so a theme can set link and
    /// view-border colors independently.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color LinkColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_link", new Color(95, 95, 105));

    /// <summary>
    /// Top and bottom dialog colors are separate keys with different defaults, so a theme can
    /// override one without the other.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color GraphicDialogTopColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_graphicdialogtop", new Color(226, 232, 244));

    public static ZalsaNia.Kernel.SX.Drawing.Color GraphicDialogBottomColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_graphicdialogbottom", new Color(185, 193, 216));

    /// <summary>
    /// The dialog group pairs normal and disabled variants under parallel keys: global_dialog_back
    /// with global_dialog_disabledback, and global_dialog_text with global_dialog_disabledtext.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color DialogBackColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_dialog_back", new Color(246, 246, 250));

    public static ZalsaNia.Kernel.SX.Drawing.Color DialogDisabledBackColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_dialog_disabledback", new Color(211, 211, 211));

    public static ZalsaNia.Kernel.SX.Drawing.Color DialogTextColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_dialog_text", new Color(0, 0, 0));

    public static ZalsaNia.Kernel.SX.Drawing.Color DialogDisabledTextColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_dialog_disabledtext", new Color(128, 128, 128));

    public static ZalsaNia.Kernel.SX.Drawing.Color DialogSelectedTextColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_dialog_selectedtext", new Color(255, 255, 255));

    /// <summary>
    /// Separate from ViewBorderColor and TitleBorderColor: each border role reads its own key.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color DialogBorderColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_dialog_border", new Color(200, 200, 200));

    /// <summary>
    /// Keys in this pair start with systemcolors_ instead of global_, so theme entries for them
    /// must use that prefix.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color ActiveTopColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("systemcolors_activetop", new Color(255, 217, 187));

    public static ZalsaNia.Kernel.SX.Drawing.Color ActiveBottomColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("systemcolors_activebottom", new Color(253, 175, 95));

    /// <summary>
    /// The defaults match ActiveTopColor and ActiveBottomColor, but the keys differ, so a theme can
    /// give the tree view its own active colors.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color TreeViewActiveTopColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_treeview_activetop", new Color(255, 217, 187));

    public static ZalsaNia.Kernel.SX.Drawing.Color TreeViewActiveBottomColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_treeview_activebottom", new Color(253, 175, 95));

    /// <summary>
    /// Reads the same key, global_greybase, with the same default as MiddleColor, so both
    /// properties return the same value for a given theme. The key spells grey while the property
    /// spells Gray.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color GrayBaseColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_greybase", new Color(228, 228, 235));

    /// <summary>
    /// The active-item trio shares the global_activeitembackground_ prefix, with _top, _bottom and
    /// _border suffixes.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color ActiveItemBackgroundTop => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_activeitembackground_top", new Color(221, 235, 252));

    public static ZalsaNia.Kernel.SX.Drawing.Color ActiveItemBackgroundBottom => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_activeitembackground_bottom", new Color(181, 207, 240));

    public static ZalsaNia.Kernel.SX.Drawing.Color ActiveItemBackgroundBorder => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_activeitembackground_border", new Color(125, 162, 206));

    /// <summary>
    /// Edit-control colors are keyed apart from the dialog colors even where defaults coincide.
    /// ControlEditForegroundColor and DialogTextColor have the same default but separate keys.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color ControlEditBackgroundColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_controledit_background", new Color(255, 255, 255));

    public static ZalsaNia.Kernel.SX.Drawing.Color ControlEditForegroundColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_controledit_foreground", new Color(0, 0, 0));

    /// <summary>
    /// Its default equals ControlEditForegroundColor's, whereas DialogSelectedTextColor's default
    /// equals ControlEditBackgroundColor's. Changing any one of these keys affects only its own
    /// property.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Drawing.Color ControlEditSelectedTextColor => ZalsaNia.Kernel.SX.Drawing.ThemeManager.CurrentTheme.GetColor("global_controledit_selectedtext", new Color(0, 0, 0));
  }
}
