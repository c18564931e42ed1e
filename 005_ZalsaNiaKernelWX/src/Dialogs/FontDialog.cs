/*
 * Implements a font-selection dialog on the kernel DialogBox, with style, upper-case and bar-code
 * options and a live preview. Each public property uses either a backing field or its control,
 * depending on IsLoaded. OnLoad copies the fields into the controls and OnAccepted copies the
 * controls back, so callers can set values before showing the dialog and read them after
 * acceptance. Installed font families are held in a case-insensitive dictionary that drives
 * validation, style availability and the preview. Control handlers keep the check boxes consistent
 * with the chosen family and bar-code mode, and redraw the preview after each change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.TX.Units;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Units;

using CheckBox = ZalsaNia.Kernel.WX.Controls.CheckBox;
using ComboBox = ZalsaNia.Kernel.WX.Controls.ComboBox;
using Label = ZalsaNia.Kernel.WX.Controls.Label;
using RadioButton = ZalsaNia.Kernel.WX.Controls.RadioButton;

namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>
	///   Provides an OS-independent font-selection dialog box allowing the user to select the font to use.
	/// </summary>
	[ToolboxItem(false)]
	internal sealed class FontDialog : DialogBox
	{
		/// <summary>
		/// Keyed by family name, ignoring case under the current culture, so typed text matches a
		/// family whatever its capitalisation.
		/// </summary>
		private Dictionary<string, FontFamily> availableFontFamilies = new Dictionary<string, FontFamily>(StringComparer.CurrentCultureIgnoreCase);

		/// <summary>
		/// An empty name, like an empty height below, means "not set". OnLoad then leaves the
		/// control's own default in place.
		/// </summary>
		private string fontName = String.Empty;

		private Real fontHeight = Real.Empty;
		private bool fontItalic;
		private bool fontBold;
		private bool fontUnderline;
		private bool fontStrikeThrough;
		private bool fontDoubleStrikeThrough;
		private bool upperCase;
		private bool barCode39;
		private bool barCode128;

		private bool enablesFontStyles = true;
		private bool enablesFontUpperCase = true;

		/// <summary>
		///   Create a new font dialog
		/// </summary>
		/// <param name="inCommand">The font command</param>
		public FontDialog(Command inCommand)
			: base(inCommand)
		{
			// The controls must exist before LoadFontFamilies fills the combo box.
			InitializeComponent();

			LoadFontFamilies();
		}

		//
		// Properties
		//

		public string FontName
		{
			get
			{
				if (IsLoaded)
				{
					return comboFont.Text;
				}
				else
				{
					return fontName;
				}
			}
			// Once loaded, an unknown name changes nothing, because SetFontName only selects an
			// existing item.
			set
			{
				if (IsLoaded)
				{
					SetFontName(value);
				}
				else
				{
					fontName = value;
				}
			}
		}

		public Real FontHeight
		{
			get
			{
				if (IsLoaded)
				{
					return editHeight.Value;
				}
				else
				{
					return fontHeight;
				}
			}
			set
			{
				if (IsLoaded)
				{
					editHeight.Value = value;
				}
				else
				{
					fontHeight = value;
				}
			}
		}

		public bool IsItalic
		{
			get
			{
				if (IsLoaded)
				{
					return checkItalic.Checked;
				}
				else
				{
					return fontItalic;
				}
			}
			set
			{
				if (IsLoaded)
				{
					checkItalic.Checked = value;
				}
				else
				{
					fontItalic = value;
				}
			}
		}

		public bool IsBold
		{
			get
			{
				if (IsLoaded)
				{
					return checkBold.Checked;
				}
				else
				{
					return fontBold;
				}
			}
			set
			{
				if (IsLoaded)
				{
					checkBold.Checked = value;
				}
				else
				{
					fontBold = value;
				}
			}
		}

		public bool IsUnderline
		{
			get
			{
				if (IsLoaded)
				{
					return checkUnderline.Checked;
				}
				else
				{
					return fontUnderline;
				}
			}
			set
			{
				if (IsLoaded)
				{
					checkUnderline.Checked = value;
				}
				else
				{
					fontUnderline = value;
				}
			}
		}

		public bool IsStrikeThrough
		{
			get
			{
				if (IsLoaded)
				{
					return checkStrikeThrough.Checked;
				}
				else
				{
					return fontStrikeThrough;
				}
			}
			set
			{
				if (IsLoaded)
				{
					checkStrikeThrough.Checked = value;
				}
				else
				{
					fontStrikeThrough = value;
				}
			}
		}

		public bool IsDoubleStrikeThrough
		{
			get
			{
				if (IsLoaded)
				{
					return checkDoubleStrikeThrough.Checked;
				}
				else
				{
					return fontDoubleStrikeThrough;
				}
			}
			set
			{
				if (IsLoaded)
				{
					checkDoubleStrikeThrough.Checked = value;
				}
				else
				{
					fontDoubleStrikeThrough = value;
				}
			}
		}

		public bool IsBarCode39
		{
			get
			{
				return IsLoaded ? checkBoxBarCode.Checked && radioButtonCode39.Checked : barCode39;
			}
			// Setting false unchecks the bar-code box only while Code 39 is the selected radio. If
			// Code 128 is active, the call has no effect.
			set
			{
				if (IsLoaded)
				{
					if (value)
					{
						checkBoxBarCode.Checked = true;
						radioButtonCode39.Checked = true;
					}
					else
					{
						if (radioButtonCode39.Checked)
						{
							checkBoxBarCode.Checked = false;
						}
					}
				}
				else
				{
					barCode39 = value;
				}
			}
		}

		public bool IsBarCode128
		{
			get
			{
				return IsLoaded ? checkBoxBarCode.Checked && radioButtonCode128.Checked : barCode128;
			}
			// Mirrors IsBarCode39: false clears bar-code mode only when Code 128 is the selected
			// radio.
			set
			{
				if (IsLoaded)
				{
					if (value)
					{
						checkBoxBarCode.Checked = true;
						radioButtonCode128.Checked = true;
					}
					else
					{
						if (radioButtonCode128.Checked)
						{
							checkBoxBarCode.Checked = false;
						}
					}
				}
				else
				{
					barCode128 = value;
				}
			}
		}

		public bool IsInUpperCase
		{
			get
			{
				if (IsLoaded)
				{
					return checkUpperCase.Checked;
				}
				else
				{
					return upperCase;
				}
			}
			set
			{
				if (IsLoaded)
				{
					checkUpperCase.Checked = value;
				}
				else
				{
					upperCase = value;
				}
			}
		}

		/// <summary>
		/// Acts on the control directly rather than deferring to OnLoad; this works before loading
		/// because the constructor creates the control.
		/// </summary>
		public bool EnablesFontHeight
		{
			get
			{
				return editHeight.Enabled;
			}
			set
			{
				editHeight.Enabled = value;
			}
		}

		public bool EnablesFontStyles
		{
			get
			{
				return enablesFontStyles;
			}
			// Unchanged values return early, so the check boxes are recalculated only on a real
			// change.
			set
			{
				if (enablesFontStyles == value)
				{
					return;
				}

				enablesFontStyles = value;

				UpdateStyleCheckBoxes();
			}
		}

		public bool EnablesFontUpperCase
		{
			get
			{
				return enablesFontUpperCase;
			}
			set
			{
				if (enablesFontUpperCase == value)
				{
					return;
				}

				enablesFontUpperCase = value;

				UpdateStyleCheckBoxes();
			}
		}

		//
		// Methods
		//

		public override bool CanAccept(out string outError)
		{
			// The base check runs first. The name check then rejects any combo text that is not an
			// installed family, comparing without regard to case.
			if (!base.CanAccept(out outError))
			{
				return false;
			}

			// Only accept available font family names
			return availableFontFamilies.ContainsKey(FontName);
		}

		//
		// Event Handlers
		//

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The unit format is set before the value, so a stored height is shown in the default
			// unit.
			editHeight.UnitFormat = editHeight.GetDefaultUnitFormat();

			if (!fontHeight.IsEmpty)
			{
				editHeight.Value = fontHeight;
			}

			if (fontName.Length > 0)
			{
				SetFontName(fontName);
			}

			// Style boxes are restored after SetFontName. The combo TextChanged handler may clear
			// boxes the new family lacks, and the stored choices then overwrite that result.
			checkItalic.Checked = fontItalic;
			checkBold.Checked = fontBold;
			checkUnderline.Checked = fontUnderline;
			checkStrikeThrough.Checked = fontStrikeThrough;
			checkDoubleStrikeThrough.Checked = fontDoubleStrikeThrough;
			checkUpperCase.Checked = upperCase;

			// The bar-code box is set last among the check boxes. Its handler clears and disables
			// every style box, so bar-code mode overrides stored styles. The radios follow, so the
			// stored choice replaces the Code 39 default that handler picks.
			checkBoxBarCode.Checked = barCode39 || barCode128;
			radioButtonCode39.Checked = barCode39;
			radioButtonCode128.Checked = barCode128;
		}

		protected override void OnAccepted(EventArgs e)
		{
			base.OnAccepted(e);

			// Captures the control state so the fields hold the accepted values.
			fontName = comboFont.Text;
			fontHeight = editHeight.Value;
			fontItalic = checkItalic.Checked;
			fontBold = checkBold.Checked;
			fontUnderline = checkUnderline.Checked;
			fontStrikeThrough = checkStrikeThrough.Checked;
			fontDoubleStrikeThrough = checkDoubleStrikeThrough.Checked;
			upperCase = checkUpperCase.Checked;
			barCode39 = checkBoxBarCode.Checked && radioButtonCode39.Checked;
			barCode128 = checkBoxBarCode.Checked && radioButtonCode128.Checked;
		}

		//
		// Helpers
		//

		private void SetFontName(string inName)
		{
			// Uses a linear search with the same case-insensitive comparison as the dictionary.
			// When nothing matches, the current selection stays.
			int count = comboFont.Items.Count;

			for (int index = 0; index < count; index++)
			{
				string name = (string)comboFont.Items[index];

				if (StringComparer.CurrentCultureIgnoreCase.Equals(name, inName))
				{
					comboFont.SelectedIndex = index;
					return;
				}
			}
		}

		private void LoadFontFamilies()
		{
			// Each family name goes both into the combo list and into the dictionary, so both
			// always describe the same set.
			FontFamily[] families = FontFamily.Families;

			comboFont.Items.Clear();

			foreach (FontFamily family in families)
			{
				comboFont.Items.Add(family.Name);
				availableFontFamilies.Add(family.Name, family);
			}
		}

		private void UpdateFontPreview()
		{
			FontFamily family;

			// Text that is not an installed family leaves the old preview as it is.
			if (!availableFontFamilies.TryGetValue(comboFont.Text, out family))
			{
				return;
			}

			FontStyle style = FontStyle.Regular;

			if (IsItalic)
			{
				style |= FontStyle.Italic;
			}

			if (IsBold)
			{
				style |= FontStyle.Bold;
			}

			if (IsUnderline)
			{
				style |= FontStyle.Underline;
			}

			if (IsStrikeThrough)
			{
				style |= FontStyle.Strikeout;
			}

			// Double strikethrough is not a FontStyle flag, so the preview label draws it itself.
			labelPreview.DoubleStrikeout = IsDoubleStrikeThrough;

			try
			{
				// Uses a fixed 12-point size; the chosen height does not affect the preview.
				Font font = new Font(family, 12, style);
				labelPreview.Font = font;
				string textToDisplay = FontName;
				// The preview text is the font name itself. It is upper-cased with the current
				// document's culture when requested, and always for the Code 39 bar-code font.
				if (IsInUpperCase || FontName == "ZalsaNiaFont Code 39")
				{
					textToDisplay = textToDisplay.ToUpper(ZalsaNia.Kernel.WX.Application.CurrentDocument.CurrentCulture);
				}
				if (IsBarCode39)
				{
					textToDisplay = SX.Drawing.BarCodeEncoder.Encode39(textToDisplay);
				}
				else if (IsBarCode128)
				{
					textToDisplay = SX.Drawing.BarCodeEncoder.Encode128(textToDisplay);
				}
				labelPreview.Text = textToDisplay;
				// Measures with TextRenderer, matching the label's own drawing, and adds 5 pixels
				// each way so the edges are not clipped.
				Size measuredSizeOfText = TextRenderer.MeasureText(labelPreview.Text, font);
				measuredSizeOfText.Width += 5;
				measuredSizeOfText.Height += 5;
				labelPreview.Size = measuredSizeOfText;
				labelPreview.Invalidate(); // Does not seem to work the second time with text of the same size
			}
			catch
			{
				// Might throw if some style is not available for this font
			}
		}

		private void UpdateStyleCheckBoxes()
		{
			FontFamily family;

			// No need to update the style check boxes if the font does not exist yet
			if (!availableFontFamilies.TryGetValue(comboFont.Text, out family))
			{
				return;
			}

			// Styles are disabled here but keep their checked state.
			if (!enablesFontStyles)
			{
				checkBold.Enabled = false;
				checkItalic.Enabled = false;
				checkUnderline.Enabled = false;
				checkStrikeThrough.Enabled = false;
				checkDoubleStrikeThrough.Enabled = false;
				checkBoxBarCode.Enabled = false;
				radioButtonCode39.Enabled = false;
				radioButtonCode128.Enabled = false;
			}
			else
			{
				// When Regular exists, each style box is enabled only if the family offers that
				// style; otherwise it is disabled and cleared. Strikeout governs both strike
				// boxes.
				if (family.IsStyleAvailable(FontStyle.Regular))
				{
					if (family.IsStyleAvailable(FontStyle.Italic))
					{
						checkItalic.Enabled = true;
					}
					else
					{
						checkItalic.Enabled = false;
						checkItalic.Checked = false;
					}

					if (family.IsStyleAvailable(FontStyle.Bold))
					{
						checkBold.Enabled = true;
					}
					else
					{
						checkBold.Enabled = false;
						checkBold.Checked = false;
					}

					if (family.IsStyleAvailable(FontStyle.Underline))
					{
						checkUnderline.Enabled = true;
					}
					else
					{
						checkUnderline.Enabled = false;
						checkUnderline.Checked = false;
					}

					if (family.IsStyleAvailable(FontStyle.Strikeout))
					{
						checkStrikeThrough.Enabled = true;
						checkDoubleStrikeThrough.Enabled = true;
					}
					else
					{
						checkStrikeThrough.Enabled = false;
						checkStrikeThrough.Checked = false;
						checkDoubleStrikeThrough.Enabled = false;
						checkDoubleStrikeThrough.Checked = false;
					}
				}
				else
				{
					checkItalic.Enabled = false;
					checkBold.Enabled = false;
					checkUnderline.Enabled = false;
					checkStrikeThrough.Enabled = false;
					checkDoubleStrikeThrough.Enabled = false;

					if (family.IsStyleAvailable(FontStyle.Italic))
					{
						checkItalic.Checked = true;
						checkBold.Checked = false;
						checkUnderline.Checked = false;
						checkStrikeThrough.Checked = false;
						checkDoubleStrikeThrough.Checked = false;
					}
					else if (family.IsStyleAvailable(FontStyle.Bold))
					{
						checkItalic.Checked = false;
						checkBold.Checked = true;
						checkUnderline.Checked = false;
						checkStrikeThrough.Checked = false;
						checkDoubleStrikeThrough.Checked = false;
					}
					else if (family.IsStyleAvailable(FontStyle.Underline))
					{
						checkItalic.Checked = false;
						checkBold.Checked = false;
						checkUnderline.Checked = true;
						checkStrikeThrough.Checked = false;
						checkDoubleStrikeThrough.Checked = false;
					}
					else if (family.IsStyleAvailable(FontStyle.Strikeout))
					{
						checkItalic.Checked = false;
						checkBold.Checked = false;
						checkUnderline.Checked = false;
						checkStrikeThrough.Checked = true;
						checkDoubleStrikeThrough.Checked = false;
					}
					else
					{
						checkItalic.Checked = true;
						checkBold.Checked = true;
						checkUnderline.Checked = true;
						checkStrikeThrough.Checked = true;
						checkDoubleStrikeThrough.Checked = false;
					}
				}

				// The radios are enabled only while bar-code mode is on.
				checkBoxBarCode.Enabled = true;
				if (checkBoxBarCode.Checked)
				{
					radioButtonCode39.Enabled = true;
					radioButtonCode128.Enabled = true;
				}
			}

			checkUpperCase.Enabled = enablesFontUpperCase;
		}

		private void comboFont_TextChanged(object sender, EventArgs e)
		{
			// In bar-code mode the font is chosen by the bar-code handlers. Their SetFontName
			// calls come through here and are ignored, and those handlers refresh the preview
			// themselves.
			if (checkBoxBarCode.Checked)
			{
				return;
			}

			UpdateStyleCheckBoxes();

			UpdateFontPreview();
		}

		private void checkItalic_CheckedChanged(object sender, EventArgs e)
		{
			UpdateFontPreview();
		}

		private void checkBold_CheckedChanged(object sender, EventArgs e)
		{
			UpdateFontPreview();
		}

		private void checkUnderline_CheckedChanged(object sender, EventArgs e)
		{
			UpdateFontPreview();
		}

		private void checkStrikeThrough_CheckedChanged(object sender, EventArgs e)
		{
			// The two strikethrough boxes are mutually exclusive. Clearing the other box raises
			// its handler, which finds nothing to do and redraws again.
			if (checkStrikeThrough.Checked && checkDoubleStrikeThrough.Checked)
			{
				IsDoubleStrikeThrough = false;
			}
			UpdateFontPreview();
		}

		private void checkDoubleStrikeThrough_CheckedChanged(object sender, EventArgs e)
		{
			if (checkDoubleStrikeThrough.Checked && checkStrikeThrough.Checked)
			{
				IsStrikeThrough = false;
			}
			UpdateFontPreview();
		}

		private void checkUpperCase_CheckedChanged(object sender, EventArgs e)
		{
			UpdateFontPreview();
		}

		private void checkBoxBarCode_CheckedChanged(object sender, EventArgs e)
		{
			// Turning bar-code mode on locks the font combo and every style and upper-case box,
			// and selects Code 39 when no radio is chosen. Turning it off lets
			// UpdateStyleCheckBoxes re-enable boxes for the current family, but the combo stays
			// disabled.
			var isChecked = checkBoxBarCode.Checked;
			radioButtonCode39.Enabled = isChecked;
			radioButtonCode128.Enabled = isChecked;
			comboFont.Enabled = !isChecked;
			if (isChecked)
			{
				if (!radioButtonCode39.Checked && !radioButtonCode128.Checked)
				{
					radioButtonCode39.Checked = true;
				}
				if (radioButtonCode39.Checked)
				{
					SetFontName("ZalsaNiaFont Code 39");
				}
				else
				{
					SetFontName("ZalsaNiaFont Code 128");
				}
				checkBold.Checked = false;
				checkBold.Enabled = false;
				checkItalic.Checked = false;
				checkItalic.Enabled = false;
				checkUnderline.Checked = false;
				checkUnderline.Enabled = false;
				checkStrikeThrough.Checked = false;
				checkStrikeThrough.Enabled = false;
				checkDoubleStrikeThrough.Checked = false;
				checkDoubleStrikeThrough.Enabled = false;
				checkUpperCase.Checked = false;
				checkUpperCase.Enabled = false;
			}
			else
			{
				UpdateStyleCheckBoxes();
			}
			UpdateFontPreview();
		}

		private void radioButtonCode39_CheckedChanged(object sender, EventArgs e)
		{
			// Ignored outside bar-code mode, so the radios cannot change the font while they are
			// inactive.
			if (!checkBoxBarCode.Checked)
			{
				return;
			}
			SetFontName("ZalsaNiaFont Code 39");
			UpdateFontPreview();
		}

		private void radioButtonCode128_CheckedChanged(object sender, EventArgs e)
		{
			if (!checkBoxBarCode.Checked)
			{
				return;
			}
			SetFontName("ZalsaNiaFont Code 128");
			UpdateFontPreview();
		}

		/// <summary>
		/// Creates the controls, applies localized layout from resources and wires each handler.
		/// The height editor has a minimum of 0 and default values of 3mm and 0.1in. Both radios
		/// start disabled.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FontDialog));
			this.comboFont = new ZalsaNia.Kernel.WX.Controls.ComboBox();
			this.labelFont = new ZalsaNia.Kernel.WX.Controls.Label();
			this.editHeight = new ZalsaNia.Kernel.WX.Units.RealEdit();
			this.labelHeight = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelStyle = new ZalsaNia.Kernel.WX.Controls.Label();
			this.checkItalic = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.checkBold = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.checkUnderline = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.checkStrikeThrough = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.checkDoubleStrikeThrough = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.checkUpperCase = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.label1 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelPreview = new TextPreviewLabel();
			this.checkBoxBarCode = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.radioButtonCode39 = new ZalsaNia.Kernel.WX.Controls.RadioButton();
			this.radioButtonCode128 = new ZalsaNia.Kernel.WX.Controls.RadioButton();
			this.SuspendLayout();
			// 
			// comboFont
			// 
			this.comboFont.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.comboFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
			resources.ApplyResources(this.comboFont, "comboFont");
			this.comboFont.Name = "comboFont";
			this.comboFont.TabIndex = 12;
			this.comboFont.TextChanged += new System.EventHandler(this.comboFont_TextChanged);
			// 
			// labelFont
			// 
			resources.ApplyResources(this.labelFont, "labelFont");
			this.labelFont.Name = "labelFont";
			this.labelFont.TabIndex = 11;
			this.labelFont.UseMnemonic = false;
			// 
			// editHeight
			// 
			this.editHeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.editHeight.DefaultImperialValue = "0.1in";
			this.editHeight.DefaultMetricValue = "3mm";
			this.editHeight.FavoriteValuesColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.editHeight, "editHeight");
			this.editHeight.MinimumValue = 0D;
			this.editHeight.Name = "editHeight";
			this.editHeight.TabIndex = 1;
			// 
			// labelHeight
			// 
			this.labelHeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelHeight, "labelHeight");
			this.labelHeight.Name = "labelHeight";
			this.labelHeight.TabIndex = 0;
			this.labelHeight.UseMnemonic = false;
			// 
			// labelStyle
			// 
			this.labelStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelStyle, "labelStyle");
			this.labelStyle.Name = "labelStyle";
			this.labelStyle.TabIndex = 2;
			this.labelStyle.UseMnemonic = false;
			// 
			// checkItalic
			// 
			resources.ApplyResources(this.checkItalic, "checkItalic");
			this.checkItalic.Name = "checkItalic";
			this.checkItalic.TabIndex = 3;
			this.checkItalic.UseMnemonic = false;
			this.checkItalic.CheckedChanged += new System.EventHandler(this.checkItalic_CheckedChanged);
			// 
			// checkBold
			// 
			resources.ApplyResources(this.checkBold, "checkBold");
			this.checkBold.Name = "checkBold";
			this.checkBold.TabIndex = 4;
			this.checkBold.UseMnemonic = false;
			this.checkBold.CheckedChanged += new System.EventHandler(this.checkBold_CheckedChanged);
			// 
			// checkUnderline
			// 
			resources.ApplyResources(this.checkUnderline, "checkUnderline");
			this.checkUnderline.Name = "checkUnderline";
			this.checkUnderline.TabIndex = 7;
			this.checkUnderline.UseMnemonic = false;
			this.checkUnderline.CheckedChanged += new System.EventHandler(this.checkUnderline_CheckedChanged);
			// 
			// checkStrikeThrough
			// 
			resources.ApplyResources(this.checkStrikeThrough, "checkStrikeThrough");
			this.checkStrikeThrough.Name = "checkStrikeThrough";
			this.checkStrikeThrough.TabIndex = 5;
			this.checkStrikeThrough.UseMnemonic = false;
			this.checkStrikeThrough.CheckedChanged += new System.EventHandler(this.checkStrikeThrough_CheckedChanged);
			// 
			// checkDoubleStrikeThrough
			// 
			resources.ApplyResources(this.checkDoubleStrikeThrough, "checkDoubleStrikeThrough");
			this.checkDoubleStrikeThrough.Name = "checkDoubleStrikeThrough";
			this.checkDoubleStrikeThrough.TabIndex = 6;
			this.checkDoubleStrikeThrough.UseMnemonic = false;
			this.checkDoubleStrikeThrough.CheckedChanged += new System.EventHandler(this.checkDoubleStrikeThrough_CheckedChanged);
			// 
			// checkUpperCase
			// 
			resources.ApplyResources(this.checkUpperCase, "checkUpperCase");
			this.checkUpperCase.Name = "checkUpperCase";
			this.checkUpperCase.TabIndex = 8;
			this.checkUpperCase.UseMnemonic = false;
			this.checkUpperCase.CheckedChanged += new System.EventHandler(this.checkUpperCase_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.TabIndex = 12;
			this.label1.UseMnemonic = false;
			// 
			// labelPreview
			// 
			this.labelPreview.DoubleStrikeout = false;
			resources.ApplyResources(this.labelPreview, "labelPreview");
			this.labelPreview.Name = "labelPreview";
			this.labelPreview.TabIndex = 13;
			this.labelPreview.UseMnemonic = false;
			// 
			// checkBoxBarCode
			// 
			resources.ApplyResources(this.checkBoxBarCode, "checkBoxBarCode");
			this.checkBoxBarCode.Name = "checkBoxBarCode";
			this.checkBoxBarCode.TabIndex = 9;
			this.checkBoxBarCode.UseMnemonic = false;
			this.checkBoxBarCode.CheckedChanged += new System.EventHandler(this.checkBoxBarCode_CheckedChanged);
			// 
			// radioButtonCode39
			// 
			this.radioButtonCode39.Enabled = false;
			resources.ApplyResources(this.radioButtonCode39, "radioButtonCode39");
			this.radioButtonCode39.Name = "radioButtonCode39";
			this.radioButtonCode39.TabIndex = 10;
			this.radioButtonCode39.UseMnemonic = false;
			this.radioButtonCode39.CheckedChanged += new global::System.EventHandler(this.radioButtonCode39_CheckedChanged);
			// 
			// radioButtonCode128
			// 
			this.radioButtonCode128.Enabled = false;
			resources.ApplyResources(this.radioButtonCode128, "radioButtonCode128");
			this.radioButtonCode128.Name = "radioButtonCode128";
			this.radioButtonCode128.TabIndex = 11;
			this.radioButtonCode128.UseMnemonic = false;
			this.radioButtonCode128.CheckedChanged += new global::System.EventHandler(this.radioButtonCode128_CheckedChanged);
			// 
			// FontDialog
			// 
			this.Controls.Add(this.radioButtonCode128);
			this.Controls.Add(this.radioButtonCode39);
			this.Controls.Add(this.checkBoxBarCode);
			this.Controls.Add(this.labelPreview);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkBold);
			this.Controls.Add(this.checkItalic);
			this.Controls.Add(this.checkUnderline);
			this.Controls.Add(this.checkStrikeThrough);
			this.Controls.Add(this.checkDoubleStrikeThrough);
			this.Controls.Add(this.checkUpperCase);
			this.Controls.Add(this.labelStyle);
			this.Controls.Add(this.labelHeight);
			this.Controls.Add(this.editHeight);
			this.Controls.Add(this.labelFont);
			this.Controls.Add(this.comboFont);
			this.Name = "FontDialog";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Preview label that paints its text itself in the dialog text color, with an optional
		/// double strikeout.
		/// </summary>
		private class TextPreviewLabel : Label
		{
			private bool doubleStrikeout;

			public TextPreviewLabel()
			{
				doubleStrikeout = false;
				// Turned off so the label renders with GDI, matching the TextRenderer call that
				// UpdateFontPreview uses to size it.
				UseCompatibleTextRendering = false;
			}

			public bool DoubleStrikeout
			{
				get
				{
					return doubleStrikeout;
				}
				// Invalidates so the change shows at the next repaint.
				set
				{
					doubleStrikeout = value;
					Invalidate();
				}
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				if (!doubleStrikeout)
				{
					TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, (System.Drawing.Color)Colors.DialogTextColor);
				}
				else
				{
					Renderer.DrawDoubleStrikeoutText(e.Graphics, Text, Font, ClientRectangle, (System.Drawing.Color)Colors.DialogTextColor);
				}
				// The label draws the text itself instead of calling base.OnPaint, then raises
				// Paint so subscribers still run.
				RaisePaintEvent(this, e);
			}
		}

		/// <summary>
		/// Created in InitializeComponent and valid only after the constructor has run.
		/// </summary>
		private CheckBox checkBold;
		private CheckBox checkDoubleStrikeThrough;
		private CheckBox checkItalic;
		private CheckBox checkStrikeThrough;
		private CheckBox checkUnderline;
		private CheckBox checkUpperCase;

		private ComboBox comboFont;

		private System.ComponentModel.Container components;

		private Label label1;
		private Label labelFont;
		private Label labelHeight;
		private TextPreviewLabel labelPreview;
		private Label labelStyle;

		private RealEdit editHeight;
		private CheckBox checkBoxBarCode;
		private RadioButton radioButtonCode39;
		private RadioButton radioButtonCode128;

		protected override void Dispose(bool disposing)
		{
			// Disposes the container only when called from Dispose and the container exists; the
			// base then releases the controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
