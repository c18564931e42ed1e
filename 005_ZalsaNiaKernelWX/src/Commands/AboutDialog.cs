/*
 * Shows an About box with the application name, version and a language picker, and stores a newly
 * chosen user interface language. OnLoad fills the combo box in sorted order and keeps the private
 * cultures list parallel to it, so one index refers to the same culture in both. OnAccepted
 * compares the selection with the configured culture, writes it when it differs and sets restart.
 * OnClosed reads that flag and restarts the application. OnPaint draws a DPI-scaled header image
 * and, under the standard theme, colored bands behind the transparent labels.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Threading;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Extensions;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.WX;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Statistics;
using CultureInfo = System.Globalization.CultureInfo;
using DpiHelper = ZalsaNia.Kernel.SX.Drawing.DpiHelper;
using ThemeManager = ZalsaNia.Kernel.SX.Drawing.ThemeManager;
using Environment = System.Environment;
using String = System.String;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Summary description for AboutDialog.
	/// </summary>
	[ToolboxItem(false), Obfuscation(Exclude=true)]
	public class AboutDialog : DialogBox
	{
		/// <summary>
		/// Created on the first paint at DPI-scaled size, reused on later paints, and released in
		/// Dispose.
		/// </summary>
		private Bitmap topBitmap;
		/// <summary>
		/// Set only by OnAccepted after a different culture is saved, and read by OnClosed.
		/// </summary>
		private bool restart;
		private ZalsaNia.Kernel.WX.Controls.Label labelApplication;
		protected ZalsaNia.Kernel.WX.Controls.Label labelVersion;
		protected ZalsaNia.Kernel.WX.Controls.TextBox textBoxZalsaNiaVersion;
		protected ZalsaNia.Kernel.WX.Controls.Label labelCurrentLanguage;
		protected ZalsaNia.Kernel.WX.Controls.ComboBox comboBoxCurrentLanguage;
		protected ZalsaNia.Kernel.WX.Controls.LinkLabel linkLabelImprovementProgram;
		protected ZalsaNia.Kernel.WX.Controls.PictureBox pictureBoxMacaron;

		/// <summary>
		/// Dummy constructor.
		/// </summary>
		public AboutDialog() : this(Application.ActiveCommand)
		{
		}

		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="inCommand"></param>
		public AboutDialog(Command inCommand)
			: base(inCommand)
		{
			// Must run first, because the lines below write to controls that it creates.
			InitializeComponent();

			// set app name and load it with version identifier.
			String appName = Application.Name + " (" + ZalsaNia.Kernel.SX.Version.CurrentIterationName + ") " +
				(Environment.Is64BitProcess ? Resources.Manager.GetString("for Windows 64-bit") : Resources.Manager.GetString("for Windows 32-bit"));
			labelApplication.Text = appName;

			// The loaded image is copied into a new bitmap resized by the DPI scale factor, and
			// the copy is shown in the picture box.
			Bitmap bottomBitmap = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmap(typeof(AboutDialog), "Bottom.png");
			pictureBoxMacaron.Image = new Bitmap(bottomBitmap, DpiHelper.MultiplyByScaleFactor(bottomBitmap.Size));
		}

		/// <summary>
		/// On Load, set the version label, and focus on it.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (IsDesigned)
				return;

			// Every child control except text and combo boxes gets a transparent background so the
			// painted bands show through. The empty catch skips any control that throws when given
			// a transparent color.
			foreach (Control control in Controls)
				if (!(control is TextBox) && !(control is ComboBox))
					try
					{
						control.BackColor = Color.Transparent;
					}
					catch
					{
					}

			textBoxZalsaNiaVersion.Text = ZalsaNia.Kernel.SX.Version.Current.ToString();

			CultureInfoList installedCultures = ZalsaNia.Kernel.SX.Globalization.CultureInfo.GetInstalledCultures();

			// With no installed cultures the combo box stays empty and the change handler is never
			// attached.
			if (!installedCultures.IsEmpty)
			{
				foreach (CultureInfo culture in installedCultures)
					AddCulture(culture);

				SetCurrentLanguage();
				// Attached only after the initial selection is set, so that first selection does
				// not run the license check.
				comboBoxCurrentLanguage.SelectedIndexChanged += comboBoxCurrentLanguage_SelectedIndexChanged;
			}

			// Focuses and selects the read-only version text so it is ready to copy.
			textBoxZalsaNiaVersion.Select();
			textBoxZalsaNiaVersion.SelectAll();
		}
		
		//-----------------------------------------------------------------------------------------------------

		private CultureInfoList cultures = new CultureInfoList();

		//-----------------------------------------------------------------------------------------------------
		private void SetCurrentLanguage()
		{
			CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
			// Items and cultures share indexes, so a culture's position is also its combo box
			// index. When the culture is not found, the selection is left as it was.
			int index = cultures.IndexOfApplicationCulture(currentCulture);
			
			if (index >= 0)
				comboBoxCurrentLanguage.SelectedIndex = index;
		}

		//-----------------------------------------------------------------------------------------------------
		private void AddCulture(CultureInfo inCulture)
		{
			// Replace Chinese culture
			CultureInfo operatingSystemUICulture = ZalsaNia.Kernel.SX.Globalization.CultureInfo.OperatingSystemUICulture.Parent; // e.g. zh-CN
			// The parent of the operating system UI culture is swapped for the more specific
			// operating system culture itself, so the list offers that variant.
			if (operatingSystemUICulture != null && inCulture.Equals(operatingSystemUICulture))
				inCulture = ZalsaNia.Kernel.SX.Globalization.CultureInfo.OperatingSystemUICulture; // replaces zh-CN by zh-Hans-CN

			string cultureName = inCulture.NativeName;

			// It seems this might happen in some cases ...
			if (string.IsNullOrEmpty(cultureName))
				return;

			// We need to upper case the first character in any case
			char firstChar = cultureName[0];
			// For example, a native name of "français" becomes "Français [French]" once the
			// English name is appended.
			if (char.IsLower(firstChar))
				cultureName = char.ToUpper(firstChar, inCulture) + cultureName.Substring(1);
			cultureName = cultureName + " [" + inCulture.EnglishName + "]";
			// Duplicate display strings are dropped without adding anything to either list, so the
			// two lists keep the same length.
			if (comboBoxCurrentLanguage.Items.Contains(cultureName))
				return;

			int index = 0;
			// Insertion sort by display text: the loop stops at the first item that sorts after
			// the new one, ignoring case. Inserting "Deutsch [German]" into ["English [English]",
			// "Français [French]"] stops at index 0. With no larger item it ends at Count and
			// appends.
			for (; index < comboBoxCurrentLanguage.Items.Count; index++)
			{
				string itemString = comboBoxCurrentLanguage.Items[index] as string;
				if (string.Compare(cultureName, itemString, true) < 0)
					break;
			}

			// Inserting at the same index in both lists keeps combo box positions and cultures
			// aligned.
			comboBoxCurrentLanguage.Items.Insert(index, cultureName);
			cultures.Insert(index, inCulture);
		}

		//-----------------------------------------------------------------------------------------------------
		/// <summary>
		/// On clicking OK, store the selected user interface culture.
		/// </summary>
		/// <param name="e"></param>	
		protected override void OnAccepted(EventArgs e)
		{
			base.OnAccepted(e);

			// Builds the fallback value for the stored setting: the thread's exact culture name if
			// it is in the list, else its parent's name if that is listed, else "en". For example,
			// a current "fr-FR" that is missing while "fr" is listed gives "fr".
			CultureInfo current_culture = Thread.CurrentThread.CurrentUICulture;
			bool culture_found = false;
			bool neutral_culture_found = false;
			
			foreach (var culture in cultures)
			{
				if (culture.Equals(current_culture))
					culture_found = true;
				
				if (culture.Equals(current_culture.Parent))
					neutral_culture_found = true;
			}

			string currentin_user_configuration = "en";

			if (culture_found)
				currentin_user_configuration = current_culture.Name;
			else if (neutral_culture_found)
				currentin_user_configuration = current_culture.Parent.Name;

			// The fallback is passed as the default argument when reading the stored
			// CurrentUICulture value.
			string initial_ui_culture = Config.GetStringValue(typeof(ZalsaNia.Kernel.WX.Application), "CurrentUICulture", currentin_user_configuration);
			
			CultureInfo selected_ui_culture = cultures[comboBoxCurrentLanguage.SelectedIndex];
			// Only a selection whose name differs from the configured value is written and
			// triggers a restart. Reselecting the current language changes nothing.
			if (!string.Equals(selected_ui_culture.Name, initial_ui_culture, StringComparison.InvariantCulture))
			{
				Config.SetStringValue(typeof(ZalsaNia.Kernel.WX.Application), "CurrentUICulture", string.Empty, selected_ui_culture.Name, false, true);
				restart = true;
			}
		}

		//-----------------------------------------------------------------------------------------------------
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			// Restart the Application in case ui culture has been changed
			if (restart)
				ZalsaNia.Kernel.WX.Application.RestartOnIdle();
		}

		/// <summary>
		/// This is the event handler for the 'Paint' event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (IsDesigned)
				return;

			using (Brush brush = new SolidBrush(Color.FromArgb(213, 214, 216)))
			{
				// The loaded image is scaled into topBitmap and then disposed, because only the
				// scaled copy is kept.
				if (topBitmap == null)
				{
					Bitmap top = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmap(typeof(AboutDialog), "Top.png");
					topBitmap = new Bitmap(top, DpiHelper.MultiplyByScaleFactor(top.Size));
					top.Dispose();
				}

				// Under the standard theme, one band fills the area right of the header image,
				// down to half the image's height. A second band spans the full width along the
				// bottom, with its height DPI-scaled from 18.
				if (ThemeManager.IsStandardTheme)
				{
					Rectangle rect = new Rectangle(topBitmap.Width, 0, Width - topBitmap.Width, topBitmap.Height / 2);
					e.Graphics.FillRectangle(brush, rect);

					int bottom_height = DpiHelper.MultiplyByScaleFactor(18);
					Rectangle r = new Rectangle(0, Height - bottom_height, Width, bottom_height);
					e.Graphics.FillRectangle(brush, r);
				}

				// Drawn after the bands so the image sits on top of them.
				e.Graphics.DrawImage(topBitmap, 0, 0);
			}
		}

		/// <summary>
		/// This is the event handler for the 'ComboBox.SelectedIndexChanged' event.
		/// Reverts to the current language when the selected one is not licensed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboBoxCurrentLanguage_SelectedIndexChanged(object sender, EventArgs e)
		{
			// If the license check fails, SetCurrentLanguage moves the selection back to the
			// thread's UI culture. That change fires this handler again, this time with the
			// current culture.
			CultureInfo selected_culture = cultures[comboBoxCurrentLanguage.SelectedIndex];

			if (!ZalsaNia.Kernel.SX.Protection.LicenseManager.IsJapaneseLicenseValid(selected_culture))
			{
				ZalsaNia.Kernel.SX.UI.Reporting.ReportInformation(Resources.Manager.GetString("Cannot switch to Japanese language, please first add the Japanese menu license."));
				SetCurrentLanguage();
			}
		}

		/// <summary>
		/// This is the event handler for the 'LinkLabel.LinkClicked' event.
		/// </summary>
		private void linkLabelImprovementProgram_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The link only asks the statistics manager for the user's agreement and changes
			// nothing in this dialog.
			StatisticsManager.AskForAgreement();
		}
		
		//-----------------------------------------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// topBitmap is null when the dialog was never painted, hence the check.
				if (topBitmap != null)
					topBitmap.Dispose();
			}
			
			base.Dispose(disposing);
		}

		//-----------------------------------------------------------------------------------------------------
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutDialog));
			labelVersion = new ZalsaNia.Kernel.WX.Controls.Label();
			textBoxZalsaNiaVersion = new ZalsaNia.Kernel.WX.Controls.TextBox();
			labelCurrentLanguage = new ZalsaNia.Kernel.WX.Controls.Label();
			comboBoxCurrentLanguage = new ZalsaNia.Kernel.WX.Controls.ComboBox();
			linkLabelImprovementProgram = new ZalsaNia.Kernel.WX.Controls.LinkLabel();
			labelApplication = new ZalsaNia.Kernel.WX.Controls.Label();
			pictureBoxMacaron = new ZalsaNia.Kernel.WX.Controls.PictureBox();
			((ISupportInitialize)pictureBoxMacaron).BeginInit();
			SuspendLayout();

			// labelVersion
			labelVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(labelVersion, "labelVersion");
			labelVersion.Name = "labelVersion";
			labelVersion.TabIndex = 6;
			labelVersion.UseMnemonic = false;

			// textBoxZalsaNiaVersion
			textBoxZalsaNiaVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textBoxZalsaNiaVersion.AutoCompleteMode = AutoCompleteMode.Suggest;
			textBoxZalsaNiaVersion.AutoCompleteSource = AutoCompleteSource.CustomSource;
			resources.ApplyResources(textBoxZalsaNiaVersion, "textBoxZalsaNiaVersion");
			textBoxZalsaNiaVersion.Name = "textBoxZalsaNiaVersion";
			textBoxZalsaNiaVersion.ReadOnly = true;
			textBoxZalsaNiaVersion.TabIndex = 7;

			// labelCurrentLanguage
			labelCurrentLanguage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(labelCurrentLanguage, "labelCurrentLanguage");
			labelCurrentLanguage.Name = "labelCurrentLanguage";
			labelCurrentLanguage.TabIndex = 8;
			labelCurrentLanguage.UseMnemonic = false;

			// comboBoxCurrentLanguage
			comboBoxCurrentLanguage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboBoxCurrentLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
			resources.ApplyResources(comboBoxCurrentLanguage, "comboBoxCurrentLanguage");
			comboBoxCurrentLanguage.Name = "comboBoxCurrentLanguage";
			comboBoxCurrentLanguage.RequiresValue = false;
			comboBoxCurrentLanguage.TabIndex = 9;

			// linkLabelImprovementProgram
			resources.ApplyResources(linkLabelImprovementProgram, "linkLabelImprovementProgram");
			linkLabelImprovementProgram.Name = "linkLabelImprovementProgram";
			linkLabelImprovementProgram.TabIndex = 10;
			linkLabelImprovementProgram.TabStop = true;
			linkLabelImprovementProgram.LinkClicked += linkLabelImprovementProgram_LinkClicked;

			// labelApplication
			labelApplication.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(labelApplication, "labelApplication");
			labelApplication.Name = "labelApplication";
			labelApplication.TabIndex = 11;
			labelApplication.UseMnemonic = false;

			// pictureBoxMacaron
			pictureBoxMacaron.FitsImageToControl = true;
			resources.ApplyResources(pictureBoxMacaron, "pictureBoxMacaron");
			pictureBoxMacaron.Name = "pictureBoxMacaron";
			pictureBoxMacaron.TabIndex = 12;
			pictureBoxMacaron.TabStop = false;

			// AboutDialog
			Controls.Add(pictureBoxMacaron);
			Controls.Add(labelApplication);
			Controls.Add(linkLabelImprovementProgram);
			Controls.Add(labelVersion);
			Controls.Add(textBoxZalsaNiaVersion);
			Controls.Add(labelCurrentLanguage);
			Controls.Add(comboBoxCurrentLanguage);
			IsCancelButtonVisible = false;
			IsSizable = false;
			Name = "AboutDialog";
			resources.ApplyResources(this, "$this");
			((ISupportInitialize)pictureBoxMacaron).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
