using System.Collections.Generic;
using System.Resources;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;

namespace ZalsaNia.Kernel.WX.Drawing
{
	/// <summary>
	/// This class corresponds to the graphic application original colors
	/// </summary>
	internal class ThemeColors : ZalsaNia.Kernel.SX.Drawing.ThemeColors
	{
		/// <summary>
		/// Creates a new ThemeColors
		/// </summary>
		public ThemeColors()
		{
		}
		
		/// <summary>
		/// Gets the original color actions
		/// </summary>
		public override IEnumerable<ColorAction> ColorActions 
		{
			// The getter is an iterator, so nothing below runs until a caller enumerates it. Each
			// new enumeration rebuilds every action and calls `TranslateColor` again. A caller
			// that stops early never sees the later, higher-version actions. Entries are grouped
			// by ascending version tag, and several later entries name keys that exist only
			// because of an earlier add or rename, so the yield order carries meaning.
			get 
			{
				// Every `AddColor` call takes a version tag, a key, the `TranslateColor` result
				// for that same key, and two `Color` values. In the `color_` palette block both
				// colors are identical, so the entry looks the same under either slot. For
				// example, `color_white` uses (0xFF,0xFF,0xFF) = (255,255,255) twice.
				yield return AddColor(new Version(7, 18, 100, 0), "color_white", TranslateColor(resourceManager, "color_white"), new Color(0xFF, 0xFF, 0xFF), new Color(0xFF, 0xFF, 0xFF));
				yield return AddColor(new Version(7, 18, 100, 0), "color_lightgray", TranslateColor(resourceManager, "color_lightgray"), new Color(0xC0, 0xC0, 0xC0), new Color(0xC0, 0xC0, 0xC0));
				yield return AddColor(new Version(7, 18, 100, 0), "color_gray", TranslateColor(resourceManager, "color_gray"), new Color(0x80, 0x80, 0x80), new Color(0x80, 0x80, 0x80));
				yield return AddColor(new Version(7, 18, 100, 0), "color_darkgray", TranslateColor(resourceManager, "color_darkgray"), new Color(0x60, 0x60, 0x60), new Color(0x60, 0x60, 0x60));
				yield return AddColor(new Version(7, 18, 100, 0), "color_black", TranslateColor(resourceManager, "color_black"), new Color(0, 0, 0), new Color(0, 0, 0));
				// The pink, orange, light and violet shades mix 0xFF with 0x80 (128). `color_pink`
				// is (255,128,128) in both slots.
				yield return AddColor(new Version(7, 18, 100, 0), "color_pink", TranslateColor(resourceManager, "color_pink"), new Color(0xFF, 0x80, 0x80), new Color(0xFF, 0x80, 0x80));
				yield return AddColor(new Version(7, 18, 100, 0), "color_red", TranslateColor(resourceManager, "color_red"), new Color(0xFF, 0, 0), new Color(0xFF, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "color_orange", TranslateColor(resourceManager, "color_orange"), new Color(0xFF, 0x80, 0), new Color(0xFF, 0x80, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "color_lightyellow", TranslateColor(resourceManager, "color_lightyellow"), new Color(0xFF, 0xFF, 0x80), new Color(0xFF, 0xFF, 0x80));
				yield return AddColor(new Version(7, 18, 100, 0), "color_yellow", TranslateColor(resourceManager, "color_yellow"), new Color(0xFF, 0xFF, 0), new Color(0xFF, 0xFF, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "color_lightgreen", TranslateColor(resourceManager, "color_lightgreen"), new Color(0x80, 0xFF, 0x80), new Color(0x80, 0xFF, 0x80));
				yield return AddColor(new Version(7, 18, 100, 0), "color_green", TranslateColor(resourceManager, "color_green"), new Color(0, 0xFF, 0), new Color(0, 0xFF, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "color_darkgreen", TranslateColor(resourceManager, "color_darkgreen"), new Color(0, 0x80, 0), new Color(0, 0x80, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "color_cyan", TranslateColor(resourceManager, "color_cyan"), new Color(0, 0xFF, 0xFF), new Color(0, 0xFF, 0xFF));
				yield return AddColor(new Version(7, 18, 100, 0), "color_darkcyan", TranslateColor(resourceManager, "color_darkcyan"), new Color(0, 0x80, 0x80), new Color(0, 0x80, 0x80));
				yield return AddColor(new Version(7, 18, 100, 0), "color_lightblue", TranslateColor(resourceManager, "color_lightblue"), new Color(0x80, 0x80, 0xFF), new Color(0x80, 0x80, 0xFF));
				yield return AddColor(new Version(7, 18, 100, 0), "color_blue", TranslateColor(resourceManager, "color_blue"), new Color(0, 0, 0xFF), new Color(0, 0, 0xFF));
				yield return AddColor(new Version(7, 18, 100, 0), "color_darkblue", TranslateColor(resourceManager, "color_darkblue"), new Color(0, 0, 0x80), new Color(0, 0, 0x80));
				yield return AddColor(new Version(7, 18, 100, 0), "color_violet", TranslateColor(resourceManager, "color_violet"), new Color(0xFF, 0x80, 0xFF), new Color(0xFF, 0x80, 0xFF));
				yield return AddColor(new Version(7, 18, 100, 0), "color_magenta", TranslateColor(resourceManager, "color_magenta"), new Color(0xFF, 0, 0xFF), new Color(0xFF, 0, 0xFF));
				yield return AddColor(new Version(7, 18, 100, 0), "color_yellowgreen", TranslateColor(resourceManager, "color_yellowgreen"), new Color(0x9A, 0xCD, 0x32), new Color(0x9A, 0xCD, 0x32));
				
				// From here on the two colors of an entry usually differ. `global_greybase` pairs
				// a pale (228,228,235) with a near-black (27,27,20), so code that picks one slot
				// over the other gets a very different look for the same key.
				yield return AddColor(new Version(7, 18, 100, 0), "global_greybase", TranslateColor(resourceManager, "global_greybase"), new Color(228, 228, 235), new Color(27, 27, 20));
				yield return AddColor(new Version(7, 18, 100, 0), "global_viewborder", TranslateColor(resourceManager, "global_viewborder"), new Color(95, 95, 105), new Color(160, 160, 150));
				yield return AddColor(new Version(7, 18, 100, 0), "global_dialog_back", TranslateColor(resourceManager, "global_dialog_back"), new Color(0xF6, 0xF6, 0xFA), new Color(24, 24, 24));
				yield return AddColor(new Version(7, 18, 100, 0), "global_dialog_text", TranslateColor(resourceManager, "global_dialog_text"), new Color(0, 0, 0), new Color(220, 220, 220));
				yield return AddColor(new Version(7, 18, 100, 0), "global_dialog_border", TranslateColor(resourceManager, "global_dialog_border"), new Color(200, 200, 200), new Color(55, 55, 55));
				yield return AddColor(new Version(7, 18, 100, 0), "global_title_text", TranslateColor(resourceManager, "global_title_text"), new Color(255, 255, 255), new Color(0xDC, 0xDC, 0xDC));
				yield return AddColor(new Version(7, 18, 100, 0), "global_graphicdialogtop", TranslateColor(resourceManager, "global_graphicdialogtop"), new Color(0xE2, 0xE8, 0xF4), new Color(0x46, 0x3E, 0x27));
				yield return AddColor(new Version(7, 18, 100, 0), "global_graphicdialogbottom", TranslateColor(resourceManager, "global_graphicdialogbottom"), new Color(0xB9, 0xC1, 0xD8), new Color(0x1D, 0x17, 0x0B));
				yield return AddColor(new Version(7, 18, 100, 0), "global_title_border", TranslateColor(resourceManager, "global_title_border"), new Color(0x3C, 0x3C, 0x46), new Color(0x3C, 0x3C, 0x46));
				yield return AddColor(new Version(7, 18, 100, 0), "global_title_top", TranslateColor(resourceManager, "global_title_top"), new Color(0x46, 0x46, 0x50), new Color(0x3D, 0x3D, 0x3D));
				yield return AddColor(new Version(7, 18, 100, 0), "global_title_bottom", TranslateColor(resourceManager, "global_title_bottom"), new Color(0x1E, 0x1E, 0x28), new Color(0x3D, 0x3D, 0x3D));
				yield return AddColor(new Version(7, 18, 100, 0), "global_activeitembackground_top", TranslateColor(resourceManager, "global_activeitembackground_top"), new Color(0xF6, 0xF6, 0xFA), new Color(0x4A, 0x30, 0x0F));
				yield return AddColor(new Version(7, 18, 100, 0), "global_activeitembackground_bottom", TranslateColor(resourceManager, "global_activeitembackground_bottom"), new Color(0xDD, 0xEB, 0xFC), new Color(0x22, 0x14, 0x03));
				yield return AddColor(new Version(7, 18, 100, 0), "global_activeitembackground_border", TranslateColor(resourceManager, "global_activeitembackground_border"), new Color(0x7D, 0xA2, 0xCE), new Color(0x82, 0x5D, 0x31));
				// `global_link` pairs pure blue with a lighter (150,150,255) in the second slot.
				// No later action touches this key.
				yield return AddColor(new Version(7, 18, 100, 0), "global_link", TranslateColor(resourceManager, "global_link"), new Color(0, 0, 255), new Color(150, 150, 255));

				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_activetop", TranslateColor(resourceManager, "systemcolors_activetop"), new Color(0xFF, 0xD9, 0xBB), new Color(0x47, 0x72, 0xB3));
				// `systemcolors_activebottom` follows the same path as `activetop`. Its first
				// color (0xFD,0xAF,0x5F) = (253,175,95) matches the `ActiveBottomColor` migration
				// defaults.
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_activebottom", TranslateColor(resourceManager, "systemcolors_activebottom"), new Color(0xFD, 0xAF, 0x5F), new Color(0x47, 0x72, 0xB3));
				// The two document-background keys start at (0x4A,0x65,0x97) = (74,101,151) and
				// (0xE7,0xE4,0xE4) = (231,228,228). These are the same values `MigrateColors`
				// compares against, and both second colors move to (61,61,61) at 7.18.299.0.
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_documentbackgroundtop", TranslateColor(resourceManager, "systemcolors_documentbackgroundtop"), new Color(0x4A, 0x65, 0x97), new Color(0x35, 0x35, 0x35));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_documentbackgroundbottom", TranslateColor(resourceManager, "systemcolors_documentbackgroundbottom"), new Color(0xE7, 0xE4, 0xE4), new Color(0x35, 0x35, 0x35));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_picking", TranslateColor(resourceManager, "systemcolors_picking"), new Color(0xFF, 0, 0), new Color(0xFF, 0xFF, 0));
				// `systemcolors_hoverhandle` starts with the same two colors as the original
				// `picking` entry, in swapped slots: yellow first, red second.
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_hoverhandle", TranslateColor(resourceManager, "systemcolors_hoverhandle"), new Color(0xFF, 0xFF, 0), new Color(0xFF, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_echoarrow", TranslateColor(resourceManager, "systemcolors_selection_echoarrow"), new Color(255, 0, 0), new Color(255, 0, 0));
				// The ten `selection_` entries come in plain/active pairs, and from `second` on
				// both slots hold the same color. The first colors match the migration defaults,
				// e.g. `selection_first` 0x96,0xFF,0xFF = 150,255,255 and `firstactive`
				// 0,0x8C,0x8C = 0,140,140.
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_first", TranslateColor(resourceManager, "systemcolors_selection_first"), new Color(0x96, 0xFF, 0xFF), new Color(0xA7, 0xE4, 0xD8));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_firstactive", TranslateColor(resourceManager, "systemcolors_selection_firstactive"), new Color(0, 0x8C, 0x8C), new Color(0x4E, 0xC9, 0xB0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_second", TranslateColor(resourceManager, "systemcolors_selection_second"), new Color(0xFF, 0x96, 0xFF), new Color(0xFF, 0x96, 0xFF));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_secondactive", TranslateColor(resourceManager, "systemcolors_selection_secondactive"), new Color(0xA2, 0, 0xA2), new Color(0xA2, 0, 0xA2));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_third", TranslateColor(resourceManager, "systemcolors_selection_third"), new Color(0x96, 0xFF, 0x96), new Color(0x96, 0xFF, 0x96));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_thirdactive", TranslateColor(resourceManager, "systemcolors_selection_thirdactive"), new Color(0, 0x8E, 0), new Color(0, 0x8E, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_fourth", TranslateColor(resourceManager, "systemcolors_selection_fourth"), new Color(0xFF, 0x96, 0x96), new Color(0xFF, 0x96, 0x96));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_fourthactive", TranslateColor(resourceManager, "systemcolors_selection_fourthactive"), new Color(0xC4, 0x1E, 0xC1), new Color(0xC4, 0x1E, 0xC1));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_fifth", TranslateColor(resourceManager, "systemcolors_selection_fifth"), new Color(0xFF, 0xFF, 0x96), new Color(0xFF, 0xFF, 0x96));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_selection_fifthactive", TranslateColor(resourceManager, "systemcolors_selection_fifthactive"), new Color(0x69, 0x69, 0x34), new Color(0x69, 0x69, 0x34));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_preview", TranslateColor(resourceManager, "systemcolors_preview"), new Color(0xFF, 0x80, 0), new Color(0xFF, 0x80, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_secondpreview", TranslateColor(resourceManager, "systemcolors_secondpreview"), new Color(0xFF, 0xFF, 0), new Color(0xFF, 0xFF, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_invalidpreview", TranslateColor(resourceManager, "systemcolors_invalidpreview"), new Color(0xFF, 0, 0), new Color(0xFF, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_warning", TranslateColor(resourceManager, "systemcolors_warning"), new Color(0xBB, 0xBB, 0), new Color(0xBB, 0xBB, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_error", TranslateColor(resourceManager, "systemcolors_error"), new Color(0xFF, 0, 0), new Color(0xFF, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_compass_xdirection", TranslateColor(resourceManager, "systemcolors_compass_xdirection"), new Color(0xFF, 0, 0), new Color(0xE9, 0x37, 0x51));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_compass_ydirection", TranslateColor(resourceManager, "systemcolors_compass_ydirection"), new Color(0, 0xFF, 0), new Color(0x70, 0xA4, 0x1C));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_compass_zdirection", TranslateColor(resourceManager, "systemcolors_compass_zdirection"), new Color(0, 0, 0xFF), new Color(0x2D, 0x8A, 0xF2));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_compass_anchor", TranslateColor(resourceManager, "systemcolors_compass_anchor"), new Color(0xFF, 0x80, 0), new Color(0xFF, 0x80, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_compass_plane", TranslateColor(resourceManager, "systemcolors_compass_plane"), new Color(0xC0, 0xC0, 0xC0), new Color(0xC0, 0xC0, 0xC0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_frame_xdirection", TranslateColor(resourceManager, "systemcolors_frame_xdirection"), new Color(0xFF, 0, 0), new Color(0xFF, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_frame_ydirection", TranslateColor(resourceManager, "systemcolors_frame_ydirection"), new Color(0, 0xFF, 0), new Color(0, 0xFF, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_frame_zdirection", TranslateColor(resourceManager, "systemcolors_frame_zdirection"), new Color(0, 0, 0xFF), new Color(0, 0, 0xFF));
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_frame_anchor", TranslateColor(resourceManager, "systemcolors_frame_anchor"), new Color(0xFF, 0x80, 0), new Color(0xFF, 0x80, 0));
				// `systemcolors_frame_plane` is the one frame entry whose slots differ here, black
				// / (0xC0,0xC0,0xC0). No later action changes it.
				yield return AddColor(new Version(7, 18, 100, 0), "systemcolors_frame_plane", TranslateColor(resourceManager, "systemcolors_frame_plane"), new Color(0, 0, 0), new Color(0xC0, 0xC0, 0xC0));
				
				yield return AddColor(new Version(7, 18, 100, 0), "ribbon_background", TranslateColor(resourceManager, "ribbon_background"), new Color(255, 255, 255), new Color(24, 24, 24));
				yield return AddColor(new Version(7, 18, 100, 0), "ribbon_foreground", TranslateColor(resourceManager, "ribbon_foreground"), new Color(0, 0, 0), new Color(219, 219, 219));
				yield return AddColor(new Version(7, 18, 100, 0), "ribbon_borders", TranslateColor(resourceManager, "ribbon_borders"), new Color(175, 175, 180), new Color(24, 24, 24));
				yield return AddColor(new Version(7, 18, 100, 0), "ribbon_selected", TranslateColor(resourceManager, "ribbon_selected"), new Color(255, 255, 255), new Color(255, 128, 128));
				yield return AddColor(new Version(7, 18, 100, 0), "ribbon_toolstrip_background", TranslateColor(resourceManager, "ribbon_toolstrip_background"), new Color(250, 250, 255), new Color(24, 24, 24));
				yield return AddColor(new Version(7, 18, 100, 0), "ribbon_active", TranslateColor(resourceManager, "ribbon_active"), new Color(255, 255, 255), new Color(48, 48, 48));
				yield return AddColor(new Version(7, 18, 100, 0), "global_ribboncontexttop", TranslateColor(resourceManager, "global_ribboncontexttop"), new Color(0xEE, 0xEE, 0xF0), new Color(0x1F, 0x1F, 0x1F));
				yield return AddColor(new Version(7, 18, 100, 0), "docking_tabcontrol_text_active", TranslateColor(resourceManager, "docking_tabcontrol_text_active"), new Color(0, 0, 0), new Color(250, 250, 250));
				yield return AddColor(new Version(7, 18, 100, 0), "docking_tabcontrol_text_inactive", TranslateColor(resourceManager, "docking_tabcontrol_text_inactive"), new Color(0x1E, 0x1E, 0x1E), new Color(0xDC, 0xDC, 0xDC));

				yield return AddColor(new Version(7, 18, 100, 0), "panel_background", TranslateColor(resourceManager, "panel_background"), new Color(0xF6, 0xF6, 0xFA), new Color(0x1F, 0x1F, 0x1F));
				yield return AddColor(new Version(7, 18, 100, 0), "panel_foreground", TranslateColor(resourceManager, "panel_foreground"), new Color(0, 0, 0), new Color(0xdc, 0xDC, 0xDC));

				yield return AddColor(new Version(7, 18, 100, 0), "tabcontrol_active_up", TranslateColor(resourceManager, "tabcontrol_active_up"), new Color(0xEB, 0xF7, 0xFE), new Color(17, 87, 0x7F));
				yield return AddColor(new Version(7, 18, 100, 0), "tabcontrol_active_down", TranslateColor(resourceManager, "tabcontrol_active_down"), new Color(0x9F, 0xD1, 0xED), new Color(3, 42, 0x3F));
				// `tabcontrol_active_border` mixes decimal and hex in one value. The second color
				// (43,110,0xC9) is (43,110,201).
				yield return AddColor(new Version(7, 18, 100, 0), "tabcontrol_active_border", TranslateColor(resourceManager, "tabcontrol_active_border"), new Color(43, 110, 160), new Color(43, 110, 0xC9));
				yield return AddColor(new Version(7, 18, 100, 0), "tabcontrol_up", TranslateColor(resourceManager, "tabcontrol_up"), new Color(0xFC, 0xFC, 0xFC), new Color(38, 38, 38));
				yield return AddColor(new Version(7, 18, 100, 0), "tabcontrol_down", TranslateColor(resourceManager, "tabcontrol_down"), new Color(0xD9, 0xD9, 0xD9), new Color(61, 61, 61));
				yield return AddColor(new Version(7, 18, 100, 0), "tabcontrol_border", TranslateColor(resourceManager, "tabcontrol_border"), new Color(137, 140, 149), new Color(61, 61, 61));
				yield return AddColor(new Version(7, 18, 100, 0), "tabcontrol_disabledup", TranslateColor(resourceManager, "tabcontrol_disabledup"), new Color(222, 222, 222), new Color(58, 58, 58));
				yield return AddColor(new Version(7, 18, 100, 0), "tabcontrol_disableddown", TranslateColor(resourceManager, "tabcontrol_disableddown"), new Color(197, 197, 197), new Color(61, 61, 61));
				yield return AddColor(new Version(7, 18, 100, 0), "tabcontrol_disabledborder", TranslateColor(resourceManager, "tabcontrol_disabledborder"), new Color(137, 140, 149), new Color(61, 61, 61));

				yield return AddColor(new Version(7, 18, 100, 0), "startpage_backtext", TranslateColor(resourceManager, "startpage_backtext"), new Color(255, 255, 255), new Color(0xDC, 0xDC, 0xDC));
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_backtop", TranslateColor(resourceManager, "startpage_backtop"), new Color(0x5a, 0x5a, 0x64), new Color(0, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_backbottom", TranslateColor(resourceManager, "startpage_backbottom"), new Color(0x3C, 0x3C, 0x46), new Color(0, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_top", TranslateColor(resourceManager, "startpage_top"), new Color(0xFA, 0xFA, 0xFF), new Color(0x1F, 0x1f, 0x1f));
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_bottom", TranslateColor(resourceManager, "startpage_bottom"), new Color(0xCD, 0xCD, 0xD2), new Color(0x1F, 0x1f, 0x1f));
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_linktext", TranslateColor(resourceManager, "startpage_linktext"), new Color(0x1E, 0x1E, 0x28), new Color(0xDC, 0xDC, 0xDC));
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_linktexthot", TranslateColor(resourceManager, "startpage_linktexthot"), new Color(255, 0, 0), new Color(0, 128, 255));
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_titletext", TranslateColor(resourceManager, "startpage_titletext"), new Color(255, 255, 255), new Color(0xDC, 0xDC, 0xDC));
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_documents_top", TranslateColor(resourceManager, "startpage_documents_top"), new Color(0xFA, 0xFA, 0xFA), new Color(0x1F, 0x1F, 0x1F));
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_documents_bottom", TranslateColor(resourceManager, "startpage_documents_bottom"), new Color(0xF0, 0xF0, 0xF0), new Color(0x1F, 0x1F, 0x1F));
				// The two `startpage_selected` colors share the second value (0x60,0x60,0x60) =
				// (96,96,96), and no later action touches them.
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_selected1", TranslateColor(resourceManager, "startpage_selected1"), new Color(0xE3, 0xF2, 0xFF), new Color(0x60, 0x60, 0x60));
				yield return AddColor(new Version(7, 18, 100, 0), "startpage_selected2", TranslateColor(resourceManager, "startpage_selected2"), new Color(0xAD, 0xBD, 0xF0), new Color(0x60, 0x60, 0x60));
				
				yield return AddColor(new Version(7, 18, 100, 0), "graph_backtop", TranslateColor(resourceManager, "graph_backtop"), new Color(255, 255, 255), new Color(0x2C, 0x2C, 0x2C));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_backbottom", TranslateColor(resourceManager, "graph_backbottom"), new Color(211, 211, 211), new Color(0, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_link", TranslateColor(resourceManager, "graph_link"), new Color(0, 0, 0), new Color(255, 255, 255));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_hoverlink", TranslateColor(resourceManager, "graph_hoverlink"), new Color(255, 0, 0), new Color(255, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_hotlink", TranslateColor(resourceManager, "graph_hotlink"), new Color(255, 0, 0), new Color(255, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_input_handle", TranslateColor(resourceManager, "graph_input_handle"), new Color(0, 0, 0), new Color(255, 255, 255));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_input_hothandle", TranslateColor(resourceManager, "graph_input_hothandle"), new Color(255, 0, 0), new Color(255, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_input_text", TranslateColor(resourceManager, "graph_input_text"), new Color(0, 0, 0), new Color(0xDC, 0xDC, 0xDC));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_input_hottext", TranslateColor(resourceManager, "graph_input_hottext"), new Color(255, 0, 0), new Color(255, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_output_handle", TranslateColor(resourceManager, "graph_output_handle"), new Color(0, 0, 0), new Color(255, 255, 255));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_output_hothandle", TranslateColor(resourceManager, "graph_output_hothandle"), new Color(255, 0, 0), new Color(255, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_output_text", TranslateColor(resourceManager, "graph_output_text"), new Color(0, 0, 0), new Color(0xDC, 0xDC, 0xDC));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_output_hottext", TranslateColor(resourceManager, "graph_output_hottext"), new Color(255, 0, 0), new Color(255, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_handleback", TranslateColor(resourceManager, "graph_handleback"), new Color(255, 255, 255), new Color(0, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_node_backtop", TranslateColor(resourceManager, "graph_node_backtop"), new Color(190, 190, 190), new Color(65, 65, 65));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_node_backbottom", TranslateColor(resourceManager, "graph_node_backbottom"), new Color(190, 190, 190), new Color(65, 65, 65));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_node_border", TranslateColor(resourceManager, "graph_node_border"), new Color(0, 0, 0), new Color(255, 255, 255));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_node_hotborder", TranslateColor(resourceManager, "graph_node_hotborder"), new Color(255, 0, 0), new Color(255, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_node_selectedborder", TranslateColor(resourceManager, "graph_node_selectedborder"), new Color(0, 0, 255), new Color(0, 0, 255));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_node_title", TranslateColor(resourceManager, "graph_node_title"), new Color(0, 0, 0), new Color(0xDC, 0xDC, 0xDC));
				yield return AddColor(new Version(7, 18, 100, 0), "graph_node_value", TranslateColor(resourceManager, "graph_node_value"), new Color(0, 0, 0), new Color(0xDC, 0xDC, 0xDC));

				// The `license_` entries are never modified, removed or renamed after this
				// baseline. `license_disabled` is the only one with identical slots.
				yield return AddColor(new Version(7, 18, 100, 0), "license_valid", TranslateColor(resourceManager, "license_valid"), new Color(0, 0, 255), new Color(0x96, 0x96, 0xFF));
				yield return AddColor(new Version(7, 18, 100, 0), "license_warning", TranslateColor(resourceManager, "license_warning"), new Color(255, 100, 0), new Color(255, 100, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "license_error", TranslateColor(resourceManager, "license_error"), new Color(255, 0, 0), new Color(255, 0x96, 0x96));
				yield return AddColor(new Version(7, 18, 100, 0), "license_disabled", TranslateColor(resourceManager, "license_disabled"), new Color(0x80, 0x80, 0x80), new Color(0x80, 0x80, 0x80));
				yield return AddColor(new Version(7, 18, 100, 0), "license_commuted", TranslateColor(resourceManager, "license_commuted"), new Color(0, 255, 0), new Color(0x96, 255, 0x96));

				// `schedule_background` is white / (0x1F,0x1F,0x1F) here and becomes white /
				// (10,10,10) at 7.18.299.0.
				yield return AddColor(new Version(7, 18, 100, 0), "schedule_background", TranslateColor(resourceManager, "schedule_background"), new Color(0xFF, 0xFF, 0xFF), new Color(0x1F, 0x1F, 0x1F));

				// The `designcolors_` first colors here are the same values whose config entries
				// `MigrateColors` reads. For example, `underconstrained` (255,0,255) is compared
				// against `Color.Magenta` there, and `unconstrainable` (0xBB,0xBB,0) = (187,187,0)
				// against `new Color(187, 187, 0)`.
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraintlevels_underconstrained", TranslateColor(resourceManager, "designcolors_constraintlevels_underconstrained"), new Color(255, 0, 255), new Color(255, 0, 255));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraintlevels_fullyconstrained", TranslateColor(resourceManager, "designcolors_constraintlevels_fullyconstrained"), new Color(0, 0, 255), new Color(0, 0, 255));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraintlevels_overconstrained", TranslateColor(resourceManager, "designcolors_constraintlevels_overconstrained"), new Color(255, 0, 0), new Color(255, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraintlevels_preconstrained", TranslateColor(resourceManager, "designcolors_constraintlevels_preconstrained"), new Color(0, 0, 0), new Color(0, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraintlevels_unconstrainable", TranslateColor(resourceManager, "designcolors_constraintlevels_unconstrainable"), new Color(0xBB, 0xBB, 0), new Color(0xBB, 0xBB, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraintlevels_fixed", TranslateColor(resourceManager, "designcolors_constraintlevels_fixed"), new Color(0x50, 0x50, 0x50), new Color(0x50, 0x50, 0x50));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraints_validdimension", TranslateColor(resourceManager, "designcolors_constraints_validdimension"), new Color(0, 0, 0), new Color(0, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraints_redundantdimension", TranslateColor(resourceManager, "designcolors_constraints_redundantdimension"), new Color(0xBB, 0xBB, 0), new Color(0xBB, 0xBB, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraints_invaliddimension", TranslateColor(resourceManager, "designcolors_constraints_invaliddimension"), new Color(255, 0, 0), new Color(255, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraints_validrelation", TranslateColor(resourceManager, "designcolors_constraints_validrelation"), new Color(0, 0, 0), new Color(0, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_constraints_invalidrelation", TranslateColor(resourceManager, "designcolors_constraints_invalidrelation"), new Color(255, 0, 0), new Color(255, 0, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_sheetmetal_lateralfaces", TranslateColor(resourceManager, "designcolors_sheetmetal_lateralfaces"), new Color(255, 255, 0), new Color(255, 255, 0));
				yield return AddColor(new Version(7, 18, 100, 0), "designcolors_dimensions_forcedvalue", TranslateColor(resourceManager, "designcolors_dimensions_forcedvalue"), new Color(255, 255, 0x80), new Color(255, 255, 0x80));

				yield return AddColor(new Version(7, 18, 102, 0), "global_ribboncontextbottom", TranslateColor(resourceManager, "global_ribboncontextbottom"), new Color(200, 200, 207), new Color(31, 31, 31));
				yield return AddColor(new Version(7, 18, 102, 0), "ribbon_background_right", TranslateColor(resourceManager, "ribbon_background_right"), new Color(228, 228, 235), new Color(24, 24, 24));
				yield return RenameColor(new Version(7, 18, 102, 0), "ribbon_background", "ribbon_background_left", TranslateColor(resourceManager, "ribbon_background_left"));
				yield return AddColor(new Version(7, 18, 102, 0), "global_contextmenumargin_left", TranslateColor(resourceManager, "global_contextmenumargin_left"), new Color(228, 228, 235), new Color(24, 24, 24));
				yield return AddColor(new Version(7, 18, 102, 0), "global_contextmenumargin_right", TranslateColor(resourceManager, "global_contextmenumargin_right"), new Color(185, 193, 216), new Color(24, 24, 24));
				yield return AddColor(new Version(7, 18, 102, 0), "docking_tabcontrol_top", TranslateColor(resourceManager, "docking_tabcontrol_top"), new Color(226, 231, 243), new Color(61, 61, 61));
				yield return AddColor(new Version(7, 18, 102, 0), "docking_tabcontrol_bottom", TranslateColor(resourceManager, "docking_tabcontrol_bottom"), new Color(252, 253, 253), new Color(61, 61, 61));
				// The hot-tab gradient keys have (0,128,255) as their second color. It becomes
				// (0,128,215) at 7.18.302.0.
				yield return AddColor(new Version(7, 18, 102, 0), "docking_tabcontrol_hot_top", TranslateColor(resourceManager, "docking_tabcontrol_hot_top"), new Color(252, 253, 253), new Color(0, 128, 255));
				yield return AddColor(new Version(7, 18, 102, 0), "docking_tabcontrol_hot_bottom", TranslateColor(resourceManager, "docking_tabcontrol_hot_bottom"), new Color(226, 231, 243), new Color(0, 128, 255));

				yield return RenameColor(new Version(7, 18, 107, 0), "global_ribboncontexttop", "ribbon_tabheader_top", TranslateColor(resourceManager, "ribbon_tabheader_top"));
				yield return RenameColor(new Version(7, 18, 107, 0), "global_ribboncontextbottom", "ribbon_tabheader_bottom", TranslateColor(resourceManager, "ribbon_tabheader_bottom"));
				yield return AddColor(new Version(7, 18, 107, 0), "startpage_selected_border", TranslateColor(resourceManager, "startpage_selected_border"), new Color(0x7D, 0xA2, 0xCE), new Color(0x7D, 0xA2, 0xCE));
				yield return AddColor(new Version(7, 18, 107, 0), "startpage_title_top", TranslateColor(resourceManager, "startpage_title_top"), new Color(0x46, 0x46, 0x50), new Color(0x46, 0x46, 0x50));
				yield return AddColor(new Version(7, 18, 107, 0), "startpage_title_bottom", TranslateColor(resourceManager, "startpage_title_bottom"), new Color(0x1E, 0x1E, 0x28), new Color(0x46, 0x46, 0x50));
				// `RemoveColor` takes only a version and a key. This key is not added anywhere in
				// this sequence.
				yield return RemoveColor(new Version(7, 18, 107, 0), "docking_tabcontrol_active");
				// `docking_tabcontrol_active_background` is white in both slots and no later
				// action changes it.
				yield return AddColor(new Version(7, 18, 107, 0), "docking_tabcontrol_active_background", TranslateColor(resourceManager, "docking_tabcontrol_active_background"), new Color(255, 255, 255), new Color(255, 255, 255));
				yield return RenameColor(new Version(7, 18, 107, 0), "docking_tabcontrol_top", "docking_tabcontrol_inactive_top", TranslateColor(resourceManager, "docking_tabcontrol_inactive_top"));
				yield return RenameColor(new Version(7, 18, 107, 0), "docking_tabcontrol_bottom", "docking_tabcontrol_inactive_bottom", TranslateColor(resourceManager, "docking_tabcontrol_inactive_bottom"));
				// Neither source key of this rename or the next one is added earlier in this
				// sequence.
				yield return RenameColor(new Version(7, 18, 107, 0), "docking_tabcontrol_text", "docking_tabcontrol_text_active", TranslateColor(resourceManager, "docking_tabcontrol_text_active"));
				yield return RenameColor(new Version(7, 18, 107, 0), "docking_tabcontrol_textinactive", "docking_tabcontrol_text_inactive", TranslateColor(resourceManager, "docking_tabcontrol_text_inactive"));

				yield return AddColor(new Version(7, 18, 117, 0), "global_treeview_activetop", TranslateColor(resourceManager, "global_treeview_activetop"), new Color(0, 120, 215), new Color(0, 120, 215));
				yield return AddColor(new Version(7, 18, 117, 0), "global_treeview_activebottom", TranslateColor(resourceManager, "global_treeview_activebottom"), new Color(0, 120, 215), new Color(0, 120, 215));
				yield return AddColor(new Version(7, 18, 117, 0), "global_contextmenu_separator", TranslateColor(resourceManager, "global_contextmenu_separator"), new Color(0, 0, 0), new Color(0xDC, 0xDC, 0xDC));
				yield return RenameColor(new Version(7, 18, 117, 0), "global_contextmenumargin_left", "global_contextmenu_margin_left", TranslateColor(resourceManager, "global_contextmenu_margin_left"));
				yield return RenameColor(new Version(7, 18, 117, 0), "global_contextmenumargin_right", "global_contextmenu_margin_right", TranslateColor(resourceManager, "global_contextmenu_margin_right"));

				yield return AddColor(new Version(7, 18, 117, 0), "datagridtreeview_firstalternated", TranslateColor(resourceManager, "datagridtreeview_firstalternated"), new Color(255, 255, 255), new Color(61, 61, 61));
				yield return AddColor(new Version(7, 18, 117, 0), "datagridtreeview_secondalternated", TranslateColor(resourceManager, "datagridtreeview_secondalternated"), new Color(173, 216, 230), new Color(24, 24, 24));
				yield return AddColor(new Version(7, 18, 117, 0), "datagridtreeview_text", TranslateColor(resourceManager, "datagridtreeview_text"), new Color(0, 0, 0), new Color(0xDC, 0xDC, 0xDC));

				yield return RenameColor(new Version(7, 18, 138, 0), "global_panetitletext", "global_title_text", TranslateColor(resourceManager, "global_title_text"));

				yield return RenameColor(new Version(7, 18, 145, 0), "datagridtreeview_firstalternated", "table_firstalternated", TranslateColor(resourceManager, "table_firstalternated"));
				yield return RenameColor(new Version(7, 18, 145, 0), "datagridtreeview_secondalternated", "table_secondalternated", TranslateColor(resourceManager, "table_secondalternated"));
				yield return RenameColor(new Version(7, 18, 145, 0), "datagridtreeview_text", "table_text", TranslateColor(resourceManager, "table_text"));

				yield return AddColor(new Version(7, 18, 171, 0), "systemcolors_scale_background", TranslateColor(resourceManager, "systemcolors_scale_background"), Color.Orange, Color.Orange);
				yield return AddColor(new Version(7, 18, 171, 0), "systemcolors_scale_line", TranslateColor(resourceManager, "systemcolors_scale_line"), Color.Black, Color.Black);
				yield return AddColor(new Version(7, 18, 171, 0), "drafting_sheet_background", TranslateColor(resourceManager, "drafting_sheet_background"), Color.White, new Color(128, 128, 128));
				yield return AddColor(new Version(7, 18, 171, 0), "drafting_sheet_border", TranslateColor(resourceManager, "drafting_sheet_border"), Color.Blue, Color.Blue);
				yield return AddColor(new Version(7, 18, 171, 0), "drafting_sheet_drawing", TranslateColor(resourceManager, "drafting_sheet_drawing"), Color.Black, Color.White);
				// `global_imagetransparent` is removed here, and this sequence never adds it.
				yield return RemoveColor(new Version(7, 18, 179, 0), "global_imagetransparent");

				yield return AddColor(new Version(7, 18, 181, 0), "color_royalblue", TranslateColor(resourceManager, "color_royalblue"), new Color(65, 105, 225), new Color(65, 105, 225));
				yield return AddColor(new Version(7, 18, 181, 0), "color_orangered", TranslateColor(resourceManager, "color_orangered"), new Color(255, 69, 0), new Color(255, 69, 0));
				yield return AddColor(new Version(7, 18, 181, 0), "color_darkorange", TranslateColor(resourceManager, "color_darkorange"), new Color(255, 140, 0), new Color(255, 140, 0));
				yield return AddColor(new Version(7, 18, 181, 0), "color_whitesmoke", TranslateColor(resourceManager, "color_whitesmoke"), new Color(245, 245, 245), new Color(245, 245, 245));
				yield return AddColor(new Version(7, 18, 181, 0), "color_mediumvioletred", TranslateColor(resourceManager, "color_mediumvioletred"), new Color(199, 21, 133), new Color(199, 21, 133));
				yield return AddColor(new Version(7, 18, 181, 0), "color_deepskyblue", TranslateColor(resourceManager, "color_deepskyblue"), new Color(0, 191, 255), new Color(0, 191, 255));

				yield return AddColor(new Version(7, 18, 182, 0), "global_searchtextbackground", TranslateColor(resourceManager, "global_searchtextbackground"), new Color(255, 255, 0), new Color(255, 255, 0));

				// `global_dialog_disabledtext` and `global_dialog_disabledback` are added in later
				// separate versions, and neither is modified afterward.
				yield return AddColor(new Version(7, 18, 197, 0), "global_dialog_disabledtext", TranslateColor(resourceManager, "global_dialog_disabledtext"), new Color(128, 128, 128), new Color(128, 128, 128));

				yield return AddColor(new Version(7, 18, 204, 0), "global_dialog_disabledback", TranslateColor(resourceManager, "global_dialog_disabledback"), new Color(211, 211, 211), new Color(55, 55, 55));
				// These three removals end the `drafting_sheet_` keys added at 7.18.171.0.
				yield return RemoveColor(new Version(7, 18, 204, 0), "drafting_sheet_background");
				yield return RemoveColor(new Version(7, 18, 204, 0), "drafting_sheet_border");
				yield return RemoveColor(new Version(7, 18, 204, 0), "drafting_sheet_drawing");
				
				yield return AddColor(new Version(7, 18, 212, 0), "global_dialog_selectedtext", TranslateColor(resourceManager, "global_dialog_selectedtext"), new Color(255, 255, 255), new Color(255, 255, 255));

				yield return AddColor(new Version(7, 18, 213, 0), "treeview_selectedtext", TranslateColor(resourceManager, "treeview_selectedtext"), new Color(220, 220, 220), new Color(220, 220, 220));
				yield return RemoveColor(new Version(7, 18, 213, 0), "global_dialog_selectedtext");
				yield return AddColor(new Version(7, 18, 213, 0), "global_dialog_selectedtext", TranslateColor(resourceManager, "global_dialog_selectedtext"), new Color(0, 0, 0), new Color(220, 220, 220));
				
				// The `global_controledit_` keys arrive in the same version that removes the
				// treeview, textbox and combobox keys. `background` and `foreground` get second
				// colors (41,41,41) and (250,250,250) at 7.18.299.0.
				yield return AddColor(new Version(7, 18, 215, 0), "global_controledit_background", TranslateColor(resourceManager, "global_controledit_background"), new Color(255, 255, 255), new Color(24, 24, 24));
				yield return AddColor(new Version(7, 18, 215, 0), "global_controledit_foreground", TranslateColor(resourceManager, "global_controledit_foreground"), new Color(0, 0, 0), new Color(220, 220, 220));
				yield return AddColor(new Version(7, 18, 215, 0), "global_controledit_selectedtext", TranslateColor(resourceManager, "global_controledit_selectedtext"), new Color(255, 255, 255), new Color(255, 255, 255));
				yield return RemoveColor(new Version(7, 18, 215, 0), "treeview_background");
				yield return RemoveColor(new Version(7, 18, 215, 0), "treeview_foreground");
				yield return RemoveColor(new Version(7, 18, 215, 0), "treeview_selectedtext");
				yield return RemoveColor(new Version(7, 18, 215, 0), "textbox_background");
				yield return RemoveColor(new Version(7, 18, 215, 0), "textbox_foreground");
				yield return RemoveColor(new Version(7, 18, 215, 0), "combobox_background");
				yield return RemoveColor(new Version(7, 18, 215, 0), "combobox_foreground");
				yield return RemoveColor(new Version(7, 18, 215, 0), "table_text");
				yield return RemoveColor(new Version(7, 18, 215, 0), "element_tree_text");

				// `systemcolors_graphic_foreground` is black / (128,128,128) here. Its second
				// color becomes (250,250,250) at 7.18.299.0.
				yield return AddColor(new Version(7, 18, 235, 0), "systemcolors_graphic_foreground", TranslateColor(resourceManager, "systemcolors_graphic_foreground"), new Color(0, 0, 0), new Color(128, 128, 128));

				yield return AddColor(new Version(7, 18, 236, 0), "startpage_documents_foreground", TranslateColor(resourceManager, "startpage_documents_foreground"), new Color(0, 0, 0), new Color(0xDC, 0xDC, 0xDC));
				yield return AddColor(new Version(7, 18, 236, 0), "startpage_documents_selectedforeground", TranslateColor(resourceManager, "startpage_documents_selectedforeground"), new Color(0, 0, 0), new Color(0xDC, 0xDC, 0xDC));

				// The pinned-documents colors reuse the values of `global_greybase`
				// (228,228,235)/(27,27,20) and `global_dialog_border` (200,200,200)/(55,55,55).
				yield return AddColor(new Version(7, 18, 239, 0), "startpage_pinneddocuments_background", TranslateColor(resourceManager, "startpage_pinneddocuments_background"), new Color(228, 228, 235), new Color(27, 27, 20));
				yield return AddColor(new Version(7, 18, 239, 0), "startpage_pinneddocuments_border", TranslateColor(resourceManager, "startpage_pinneddocuments_border"), new Color(200, 200, 200), new Color(55, 55, 55));

				// `ModifyColor` takes a version, a key and a new color pair, with no translation
				// argument. Here it sets `systemcolors_picking` to red in both slots.
				yield return ModifyColor(new Version(7, 18, 295, 0), "systemcolors_picking", new Color(255, 0, 0), new Color(255, 0, 0));

				yield return RemoveColor(new Version(7, 18, 299, 0), "panel_background");
				yield return RemoveColor(new Version(7, 18, 299, 0), "panel_foreground");
				// The `global_separator` modify later in this version only names an existing key
				// because this rename comes first.
				yield return RenameColor(new Version(7, 18, 299, 0), "global_contextmenu_separator", "global_separator", TranslateColor(resourceManager, "global_separator"));
				yield return ModifyColor(new Version(7, 18, 299, 0), "docking_tabcontrol_inactive_bottom", new Color(252, 253, 253), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "docking_tabcontrol_inactive_top", new Color(226, 231, 243), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "docking_tabcontrol_text_inactive", new Color(30, 30, 30), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_contextmenu_margin_left", new Color(228, 228, 235), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_contextmenu_margin_right", new Color(185, 193, 216), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_controledit_background", new Color(255, 255, 255), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_controledit_foreground", new Color(0, 0, 0), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_dialog_back", new Color(0xF6, 0xF6, 0xFA), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_dialog_selectedtext", new Color(0, 0, 0), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_dialog_text", new Color(0, 0, 0), new Color(250, 250, 250));
				// Unlike most entries in this group, both colors change here. The separator goes
				// from black / (220,220,220) to (175,175,180) / (138,138,138).
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_separator", new Color(175, 175, 180), new Color(138, 138, 138));
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_title_bottom", new Color(0x1E, 0x1E, 0x28), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_title_text", new Color(255, 255, 255), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "global_title_top", new Color(0x46, 0x46, 0x50), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "graph_input_text", new Color(0, 0, 0), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "graph_node_title", new Color(0, 0, 0), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "graph_node_value", new Color(0, 0, 0), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "graph_output_text", new Color(0, 0, 0), new Color(250, 250, 250));
				// `ribbon_active` and `ribbon_toolstrip_background` get second color (41,41,41),
				// while the ribbon background and tab-header keys just below get (10,10,10).
				yield return ModifyColor(new Version(7, 18, 299, 0), "ribbon_active", new Color(255, 255, 255), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "ribbon_background_left", new Color(255, 255, 255), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "ribbon_background_right", new Color(228, 228, 235), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "ribbon_borders", new Color(175, 175, 180), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "ribbon_tabheader_bottom", new Color(200, 200, 207), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "ribbon_tabheader_top", new Color(238, 238, 240), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "ribbon_toolstrip_background", new Color(250, 250, 255), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "schedule_background", new Color(255, 255, 255), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_backbottom", new Color(0x3C, 0x3C, 0x46), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_backtext", new Color(255, 255, 255), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_backtop", new Color(0x5a, 0x5a, 0x64), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_bottom", new Color(0xCD, 0xCD, 0xD2), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_documents_bottom", new Color(0xF0, 0xF0, 0xF0), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_documents_foreground", new Color(0, 0, 0), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_documents_selectedforeground", new Color(0, 0, 0), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_documents_top", new Color(250, 250, 250), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_linktext", new Color(0x1E, 0x1E, 0x28), new Color(250, 250, 250));
				// `startpage_selected_border` first color (125,162,206) is 0x7D,0xA2,0xCE written
				// in decimal.
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_selected_border", new Color(125, 162, 206), new Color(55, 55, 55));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_title_bottom", new Color(0x1E, 0x1E, 0x28), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_title_top", new Color(0x46, 0x46, 0x50), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_titletext", new Color(255, 255, 255), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "startpage_top", new Color(250, 250, 255), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "systemcolors_activebottom", new Color(0xFD, 0xAF, 0x5F), new Color(61, 61, 61));
				yield return ModifyColor(new Version(7, 18, 299, 0), "systemcolors_activetop", new Color(0xFF, 0xD9, 0xBB), new Color(61, 61, 61));
				yield return ModifyColor(new Version(7, 18, 299, 0), "systemcolors_compass_xdirection", new Color(255, 0, 0), new Color(255, 0, 0));
				yield return ModifyColor(new Version(7, 18, 299, 0), "systemcolors_compass_ydirection", new Color(0, 255, 0), new Color(0, 255, 0));
				yield return ModifyColor(new Version(7, 18, 299, 0), "systemcolors_compass_zdirection", new Color(0, 0, 255), new Color(0, 0, 255));
				yield return ModifyColor(new Version(7, 18, 299, 0), "systemcolors_documentbackgroundbottom", new Color(0xE7, 0xE4, 0xE4), new Color(61, 61, 61));
				yield return ModifyColor(new Version(7, 18, 299, 0), "systemcolors_documentbackgroundtop", new Color(0x4A, 0x65, 0x97), new Color(61, 61, 61));
				yield return ModifyColor(new Version(7, 18, 299, 0), "systemcolors_graphic_foreground", new Color(0, 0, 0), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 299, 0), "tabcontrol_active_down", new Color(0x9F, 0xD1, 0xED), new Color(0, 120, 215));
				yield return ModifyColor(new Version(7, 18, 299, 0), "tabcontrol_active_up", new Color(0xEB, 0xF7, 0xFE), new Color(0, 120, 215));
				yield return ModifyColor(new Version(7, 18, 299, 0), "tabcontrol_border", new Color(137, 140, 149), new Color(55, 55, 55));
				yield return ModifyColor(new Version(7, 18, 299, 0), "tabcontrol_disabledborder", new Color(137, 140, 149), new Color(55, 55, 55));
				yield return ModifyColor(new Version(7, 18, 299, 0), "tabcontrol_down", new Color(0xD9, 0xD9, 0xD9), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 299, 0), "tabcontrol_up", new Color(0xFC, 0xFC, 0xFC), new Color(41, 41, 41));
				// `table_secondalternated` keeps (0xAD,0xD8,0xE6) = (173,216,230) and gets a dark
				// (41,41,41) second color.
				yield return ModifyColor(new Version(7, 18, 299, 0), "table_secondalternated", new Color(0xAD, 0xD8, 0xE6), new Color(41, 41, 41));

				yield return AddColor(new Version(7, 18, 301, 0), "graph_input_backtop", TranslateColor(resourceManager, "graph_input_backtop"), new Color(220, 255, 220), new Color(0, 128, 64));
				yield return AddColor(new Version(7, 18, 301, 0), "graph_input_backbottom", TranslateColor(resourceManager, "graph_input_backbottom"), Color.Green, new Color(0, 128, 64));
				yield return AddColor(new Version(7, 18, 301, 0), "graph_output_backtop", TranslateColor(resourceManager, "graph_output_backtop"), new Color(255, 220, 220), new Color(128, 64, 64));
				yield return AddColor(new Version(7, 18, 301, 0), "graph_output_backbottom", TranslateColor(resourceManager, "graph_output_backbottom"), Color.Red, new Color(128, 64, 64));
				yield return AddColor(new Version(7, 18, 301, 0), "graph_operator_backtop", TranslateColor(resourceManager, "graph_operator_backtop"), new Color(220, 220, 255), new Color(0, 64, 128));
				yield return AddColor(new Version(7, 18, 301, 0), "graph_operator_backbottom", TranslateColor(resourceManager, "graph_operator_backbottom"), Color.Blue, new Color(0, 64, 128));

				yield return ModifyColor(new Version(7, 18, 302, 0), "color_red", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "color_blue", new Color(0, 0, 255), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "global_graphicdialogtop", new Color(226, 232, 244), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "global_graphicdialogbottom", new Color(185, 193, 216), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "systemcolors_picking", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "systemcolors_invalidpreview", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "systemcolors_error", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "systemcolors_compass_xdirection", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "systemcolors_compass_ydirection", new Color(0, 255, 0), new Color(128, 255, 128));
				yield return ModifyColor(new Version(7, 18, 302, 0), "systemcolors_compass_zdirection", new Color(0, 0, 255), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "systemcolors_frame_xdirection", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "systemcolors_frame_ydirection", new Color(0, 255, 0), new Color(128, 255, 128));
				yield return ModifyColor(new Version(7, 18, 302, 0), "systemcolors_frame_zdirection", new Color(0, 0, 255), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "tabcontrol_active_up", new Color(235, 247, 254), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "tabcontrol_active_down", new Color(159, 209, 237), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "startpage_linktexthot", new Color(255, 0, 0), new Color(0, 128, 215));
				// `graph_backtop` and `graph_backbottom` both end with (41,41,41) as second color,
				// so their gradient has equal ends in that slot.
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_backtop", new Color(255, 255, 255), new Color(41, 41, 41));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_backbottom", new Color(211, 211, 211), new Color(41, 41, 41));
				// `graph_link`, `graph_input_handle` and `graph_node_border` get (10,10,10) as
				// second color, while `graph_output_handle` below gets (250,250,250).
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_link", new Color(0, 0, 0), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_hoverlink", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_hotlink", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_input_handle", new Color(0, 0, 0), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_input_hothandle", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_input_hottext", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_output_handle", new Color(0, 0, 0), new Color(250, 250, 250));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_output_hothandle", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_output_hottext", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_node_backtop", new Color(190, 190, 190), new Color(61, 61, 61));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_node_backbottom", new Color(190, 190, 190), new Color(61, 61, 61));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_node_border", new Color(0, 0, 0), new Color(10, 10, 10));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_node_hotborder", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "graph_node_selectedborder", new Color(0, 0, 255), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "designcolors_constraintlevels_fullyconstrained", new Color(0, 0, 255), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "designcolors_constraintlevels_overconstrained", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "designcolors_constraints_invaliddimension", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "designcolors_constraints_invalidrelation", new Color(255, 0, 0), new Color(242, 63, 66));
				yield return ModifyColor(new Version(7, 18, 302, 0), "docking_tabcontrol_hot_top", new Color(252, 253, 253), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "docking_tabcontrol_hot_bottom", new Color(226, 231, 243), new Color(0, 128, 215));
				// The treeview active keys go from (0,120,215) to (0,128,215) in the second slot
				// only, and the first color stays (0,120,215).
				yield return ModifyColor(new Version(7, 18, 302, 0), "global_treeview_activetop", new Color(0, 120, 215), new Color(0, 128, 215));
				yield return ModifyColor(new Version(7, 18, 302, 0), "global_treeview_activebottom", new Color(0, 120, 215), new Color(0, 128, 215));
				// `global_searchtextbackground` keeps yellow as first color and gets (0,128,218)
				// as second.
				yield return ModifyColor(new Version(7, 18, 302, 0), "global_searchtextbackground", new Color(255, 255, 0), new Color(0, 128, 218));

				// This group is the last in the sequence. After it, `systemcolors_activetop` holds
				// (255,217,187) / (100,100,100) and `activebottom` holds (253,175,95) /
				// (100,100,100).
				yield return ModifyColor(new Version(7, 18, 314, 0), "systemcolors_activetop", new Color(0xFF, 0xD9, 0xBB), new Color(100, 100, 100));
				yield return ModifyColor(new Version(7, 18, 314, 0), "systemcolors_activebottom", new Color(0xFD, 0xAF, 0x5F), new Color(100, 100, 100));
			}
		}
		
		/// <summary>
		/// Allows to migrate xxxColor.Colors, return true if at least one color has been changed
		/// </summary>
		public override bool MigrateColors(Theme inMigrationTheme)
		{
			// Starts false and is only ever ORed with further checks. Once it turns true it stays
			// true, and it is the method's return value.
			bool aIsColorChanged = false;
			
			#region Active
			
			// `Config.GetIntValue` reads one channel under the `Renderer` type with a fallback
			// default. The defaults 255/217/187 match the baseline first color of
			// `systemcolors_activetop`, so the flag turns true only when a stored channel differs
			// from them.
			int aRed = Config.GetIntValue(typeof(Renderer), "ActiveTopColor.Red", 255);
			aIsColorChanged = (aIsColorChanged || aRed != 255);
			int aGreen = Config.GetIntValue(typeof(Renderer), "ActiveTopColor.Green", 217);
			aIsColorChanged = (aIsColorChanged || aGreen != 217);
			int aBlue = Config.GetIntValue(typeof(Renderer), "ActiveTopColor.Blue", 187);
			aIsColorChanged = (aIsColorChanged || aBlue != 187);
			// The casts to `byte` run in C#'s default unchecked context, so an out-of-range
			// channel wraps. For example, 300 becomes 44 and -1 becomes 255. The change flag above
			// compared the `int`, so 300 still counts as changed.
			inMigrationTheme.Colors["systemcolors_activetop"].SetColor(new Color((byte)aRed, (byte)aGreen, (byte)aBlue));
			
			// Same read-compare-write pattern as the top color, with defaults 253/175/95 that
			// match the `systemcolors_activebottom` baseline.
			aRed = Config.GetIntValue(typeof(Renderer), "ActiveBottomColor.Red", 253);
			aIsColorChanged = (aIsColorChanged || aRed != 253);
			aGreen = Config.GetIntValue(typeof(Renderer), "ActiveBottomColor.Green", 175);
			aIsColorChanged = (aIsColorChanged || aGreen != 175);
			aBlue = Config.GetIntValue(typeof(Renderer), "ActiveBottomColor.Blue", 95);
			aIsColorChanged = (aIsColorChanged || aBlue != 95);
			inMigrationTheme.Colors["systemcolors_activebottom"].SetColor(new Color((byte)aRed, (byte)aGreen, (byte)aBlue));
			#endregion
			
			#region ApplicationColors
			
			// From here each key is written with `SetColor` first, using `Color.GetConfig` under
			// the `ApplicationColors` type with a default. The flag check then reads `.Color` back
			// from the theme. `SetColor` always runs, so every listed key is overwritten even when
			// the result equals the default.
			inMigrationTheme.Colors["systemcolors_documentbackgroundtop"].SetColor(Color.GetConfig(typeof(ApplicationColors), "DocumentBackgroundTopColor", new Color(74, 101, 151)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_documentbackgroundtop"].Color != new Color(74, 101, 151));
			inMigrationTheme.Colors["systemcolors_documentbackgroundbottom"].SetColor(Color.GetConfig(typeof(ApplicationColors), "DocumentBackgroundBottomColor", new Color(231, 228, 228)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_documentbackgroundbottom"].Color != new Color(231, 228, 228));
			
			// Once `aIsColorChanged` is true, the `||` short-circuits and the later `.Color !=
			// ...` comparisons are skipped. The `SetColor` call on the line before still runs for
			// every key.
			inMigrationTheme.Colors["systemcolors_picking"].SetColor(Color.GetConfig(typeof(ApplicationColors), "PickingColor", Color.Red));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_picking"].Color != Color.Red);
			inMigrationTheme.Colors["systemcolors_hoverhandle"].SetColor(Color.GetConfig(typeof(ApplicationColors), "HoverHandleColor", Color.Yellow));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_hoverhandle"].Color != Color.Yellow);
			
			// The selection defaults below are written in decimal and match the hex first colors
			// of the baseline entries, e.g. `FirstSelectionColor` (150,255,255) =
			// (0x96,0xFF,0xFF).
			inMigrationTheme.Colors["systemcolors_selection_echoarrow"].SetColor(Color.GetConfig(typeof(ApplicationColors), "SelectionEchoArrowColor", Color.Red));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_echoarrow"].Color != Color.Red);
			inMigrationTheme.Colors["systemcolors_selection_first"].SetColor(Color.GetConfig(typeof(ApplicationColors), "FirstSelectionColor", new Color(150, 255, 255)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_first"].Color != new Color(150, 255, 255));
			inMigrationTheme.Colors["systemcolors_selection_firstactive"].SetColor(Color.GetConfig(typeof(ApplicationColors), "FirstActiveSelectionColor", new Color(0, 140, 140)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_firstactive"].Color != new Color(0, 140, 140));
			inMigrationTheme.Colors["systemcolors_selection_second"].SetColor(Color.GetConfig(typeof(ApplicationColors), "SecondSelectionColor", new Color(255, 150, 255)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_second"].Color != new Color(255, 150, 255));
			inMigrationTheme.Colors["systemcolors_selection_secondactive"].SetColor(Color.GetConfig(typeof(ApplicationColors), "SecondActiveSelectionColor", new Color(162, 0, 162)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_secondactive"].Color != new Color(162, 0, 162));
			inMigrationTheme.Colors["systemcolors_selection_third"].SetColor(Color.GetConfig(typeof(ApplicationColors), "ThirdSelectionColor", new Color(150, 255, 150)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_third"].Color != new Color(150, 255, 150));
			inMigrationTheme.Colors["systemcolors_selection_thirdactive"].SetColor(Color.GetConfig(typeof(ApplicationColors), "ThirdActiveSelectionColor", new Color(0, 142, 0)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_thirdactive"].Color != new Color(0, 142, 0));
			inMigrationTheme.Colors["systemcolors_selection_fourth"].SetColor(Color.GetConfig(typeof(ApplicationColors), "FourthSelectionColor", new Color(255, 150, 150)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_fourth"].Color != new Color(255, 150, 150));
			inMigrationTheme.Colors["systemcolors_selection_fourthactive"].SetColor(Color.GetConfig(typeof(ApplicationColors), "FourthActiveSelectionColor", new Color(196, 30, 193)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_fourthactive"].Color != new Color(196, 30, 193));
			inMigrationTheme.Colors["systemcolors_selection_fifth"].SetColor(Color.GetConfig(typeof(ApplicationColors), "FifthSelectionColor", new Color(255, 255, 150)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_fifth"].Color != new Color(255, 255, 150));
			inMigrationTheme.Colors["systemcolors_selection_fifthactive"].SetColor(Color.GetConfig(typeof(ApplicationColors), "FifthActiveSelectionColor", new Color(105, 105, 52)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_selection_fifthactive"].Color != new Color(105, 105, 52));
			
			// The preview defaults use named `Color` constants. Equality here depends only on how
			// `Color` compares, not on the baseline entries.
			inMigrationTheme.Colors["systemcolors_preview"].SetColor(Color.GetConfig(typeof(ApplicationColors), "PreviewColor", Color.Orange));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_preview"].Color != Color.Orange);
			inMigrationTheme.Colors["systemcolors_secondpreview"].SetColor(Color.GetConfig(typeof(ApplicationColors), "SecondPreviewColor", Color.Yellow));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_secondpreview"].Color != Color.Yellow);
			inMigrationTheme.Colors["systemcolors_invalidpreview"].SetColor(Color.GetConfig(typeof(ApplicationColors), "InvalidPreviewColor", Color.Red));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_invalidpreview"].Color != Color.Red);
			
			inMigrationTheme.Colors["systemcolors_warning"].SetColor(Color.GetConfig(typeof(ApplicationColors), "WarningColor", new Color(187, 187, 0)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_warning"].Color != new Color(187, 187, 0));
			inMigrationTheme.Colors["systemcolors_error"].SetColor(Color.GetConfig(typeof(ApplicationColors), "ErrorColor", Color.Red));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_error"].Color != Color.Red);
			
			// Each compass key follows the same write-then-compare pattern, and its default is
			// also the value the comparison uses.
			inMigrationTheme.Colors["systemcolors_compass_xdirection"].SetColor(Color.GetConfig(typeof(ApplicationColors), "CompassXDirectionColor", Color.Red));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_compass_xdirection"].Color != Color.Red);
			inMigrationTheme.Colors["systemcolors_compass_ydirection"].SetColor(Color.GetConfig(typeof(ApplicationColors), "CompassYDirectionColor", Color.Green));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_compass_ydirection"].Color != Color.Green);
			inMigrationTheme.Colors["systemcolors_compass_zdirection"].SetColor(Color.GetConfig(typeof(ApplicationColors), "CompassZDirectionColor", Color.Blue));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_compass_zdirection"].Color != Color.Blue);
			inMigrationTheme.Colors["systemcolors_compass_anchor"].SetColor(Color.GetConfig(typeof(ApplicationColors), "CompassAnchorColor", Color.Orange));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_compass_anchor"].Color != Color.Orange);
			inMigrationTheme.Colors["systemcolors_compass_plane"].SetColor(Color.GetConfig(typeof(ApplicationColors), "CompassPlaneColor", Color.LightGray));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["systemcolors_compass_plane"].Color != Color.LightGray);
			
			// The config names differ from the theme keys. `UnderConstrainedGeometryColor` feeds
			// `designcolors_constraintlevels_underconstrained`, and further down
			// `UnmanagedGeometryColor` feeds `designcolors_constraintlevels_unconstrainable`.
			inMigrationTheme.Colors["designcolors_constraintlevels_underconstrained"].SetColor(Color.GetConfig(typeof(ApplicationColors), "UnderConstrainedGeometryColor", Color.Magenta));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraintlevels_underconstrained"].Color != Color.Magenta);
			inMigrationTheme.Colors["designcolors_constraintlevels_fullyconstrained"].SetColor(Color.GetConfig(typeof(ApplicationColors), "FullyConstrainedGeometryColor", Color.Blue));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraintlevels_fullyconstrained"].Color != Color.Blue);
			inMigrationTheme.Colors["designcolors_constraintlevels_overconstrained"].SetColor(Color.GetConfig(typeof(ApplicationColors), "OverConstrainedGeometryColor", Color.Red));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraintlevels_overconstrained"].Color != Color.Red);
			inMigrationTheme.Colors["designcolors_constraintlevels_preconstrained"].SetColor(Color.GetConfig(typeof(ApplicationColors), "PreConstrainedGeometryColor", Color.Black));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraintlevels_preconstrained"].Color != Color.Black);
			// The default (187,187,0) equals 0xBB,0xBB,0, the baseline value of
			// `designcolors_constraintlevels_unconstrainable`.
			inMigrationTheme.Colors["designcolors_constraintlevels_unconstrainable"].SetColor(Color.GetConfig(typeof(ApplicationColors), "UnmanagedGeometryColor", new Color(187, 187, 0)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraintlevels_unconstrainable"].Color != new Color(187, 187, 0));
			inMigrationTheme.Colors["designcolors_constraintlevels_fixed"].SetColor(Color.GetConfig(typeof(ApplicationColors), "FixedGeometryColor", new Color(80, 80, 80)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraintlevels_fixed"].Color != new Color(80, 80, 80));
			
			// Dimension and relation colors use `Color.Black` and `Color.Red` defaults except
			// `RedundantDimensionColor`, which uses (187,187,0).
			inMigrationTheme.Colors["designcolors_constraints_validdimension"].SetColor(Color.GetConfig(typeof(ApplicationColors), "ValidDimensionColor", Color.Black));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraints_validdimension"].Color != Color.Black);
			inMigrationTheme.Colors["designcolors_constraints_redundantdimension"].SetColor(Color.GetConfig(typeof(ApplicationColors), "RedundantDimensionColor", new Color(187, 187, 0)));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraints_redundantdimension"].Color != new Color(187, 187, 0));
			inMigrationTheme.Colors["designcolors_constraints_invaliddimension"].SetColor(Color.GetConfig(typeof(ApplicationColors), "InvalidDimensionColor", Color.Red));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraints_invaliddimension"].Color != Color.Red);
			
			inMigrationTheme.Colors["designcolors_constraints_validrelation"].SetColor(Color.GetConfig(typeof(ApplicationColors), "ValidRelationColor", Color.Black));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraints_validrelation"].Color != Color.Black);
			inMigrationTheme.Colors["designcolors_constraints_invalidrelation"].SetColor(Color.GetConfig(typeof(ApplicationColors), "InvalidRelationColor", Color.Red));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_constraints_invalidrelation"].Color != Color.Red);
			
			// The last two migrated keys use `Color.Yellow` and `Color.LightYellow` as defaults
			// and are not among the keys the action list modifies later.
			inMigrationTheme.Colors["designcolors_sheetmetal_lateralfaces"].SetColor(Color.GetConfig(typeof(ApplicationColors), "LateralFacesColor", Color.Yellow));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_sheetmetal_lateralfaces"].Color != Color.Yellow);
			inMigrationTheme.Colors["designcolors_dimensions_forcedvalue"].SetColor(Color.GetConfig(typeof(ApplicationColors), "ForcedValueColor", Color.LightYellow));
			aIsColorChanged = (aIsColorChanged || inMigrationTheme.Colors["designcolors_dimensions_forcedvalue"].Color != Color.LightYellow);
			#endregion
			
			// Returns true if any channel or color read above differed from its default. Otherwise
			// it returns false, even though every listed key in `inMigrationTheme` was still
			// written.
			return aIsColorChanged;
		}

		/// <summary>
		/// A single static `ResourceManager` built from this class's `Type` is shared by every
		/// `TranslateColor` call in `ColorActions`. `ResourceManager(Type)` locates resources by
		/// the type's full name in its assembly. The static initializer runs before the class is
		/// first used, so the iterator always sees it assigned.
		/// </summary>
		private static ResourceManager resourceManager = new ResourceManager(typeof(ThemeColors));
	}
}
