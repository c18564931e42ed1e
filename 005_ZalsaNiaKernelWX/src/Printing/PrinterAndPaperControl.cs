/*
 * Lets the user choose an installed printer, paper size, paper source, orientation, color mapping
 * and resolution. On load the printer combo is filled. Selecting a printer rebuilds the size and
 * source combos from that printer's PrinterSettings, preselects its defaults, and then raises the
 * change events. The paper size, paper source and orientation handlers write each choice back into
 * DefaultPageSettings, looking the settings up again by printer name every time. Color mapping and
 * resolution are held only in their controls and are exposed through properties and events. The
 * lockPaperEvents flag stops the size and source events from firing while the combos are being
 * rebuilt.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Printing
{
  [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
  [ToolboxItem(true)]
  internal sealed class PrinterAndPaperControl : UserPane
  {
    /// <summary>
    /// Set for the whole of RefreshPrinterSettings, and cleared in its finally block. Clearing the
    /// combos and assigning their SelectedIndex raises SelectedIndexChanged. While this flag is
    /// set, OnPaperSizeChanged and OnPaperSourceChanged return at once. The handlers still run and
    /// still write the settings, but subscribers hear nothing until the rebuild has finished.
    /// </summary>
    private bool lockPaperEvents;
    /// <summary>
    /// Shared by every instance. It starts at the enum default, NoneEnabled, and is filled by the
    /// constructor. RefreshPrinterSettings puts the application's visual style back to this value.
    /// </summary>
    private static VisualStyleState originalVisualStyle;

    #region Events

    [Category("ZalsaNia"), Description("This event is raised when the paper orientation has been modified.")]
    public event System.EventHandler PaperOrientationChanged;

    [Category("ZalsaNia"), Description("This event is raised when the printer has been modified.")]
    public event System.EventHandler PrinterChanged;

    [Category("ZalsaNia"), Description("This event is raised when the paper size has been modified.")]
    public event System.EventHandler PaperSizeChanged;

    [Category("ZalsaNia"), Description("This event is raised when the paper source has been modified.")]
    public event System.EventHandler PaperSourceChanged;

    [Category("ZalsaNia"), Description("This event is raised when the color mapping has been modified.")]
    public event System.EventHandler ColorMappingChanged;

    [Category("ZalsaNia"), Description("This event is raised when the resolution has been modified.")]
    public event System.EventHandler ResolutionChanged;

    #endregion Events

    public PrinterAndPaperControl()
      : base()
    {
      this.InitializeComponent();

      // Only the first construction made while the application's state differs from NoneEnabled
      // records a value. Later instances keep that value, and they record again only while the
      // stored value is still NoneEnabled.
      if (originalVisualStyle == VisualStyleState.NoneEnabled)
        originalVisualStyle = System.Windows.Forms.Application.VisualStyleState;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color BackColor
    {
      get { return base.BackColor; }
      set { base.BackColor = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColor
    {
      get { return base.ForeColor; }
      set { base.ForeColor = value; }
    }

    /// <summary>
    /// Combo item for a PaperSize. It shows the paper name and compares by name, so IndexOf in
    /// RefreshPrinterSettings can find a size from a different PaperSize instance.
    /// </summary>
    private class PaperSizeWrapper
    {
      private PaperSize size;

      public PaperSizeWrapper(PaperSize inSize)
      {
        this.size = inSize;
      }

      public PaperSize Size
      {
        get { return this.size; }
      }

      public double Width
      {
        // PaperSize works in hundredths of an inch, and one hundredth of an inch is 0.254 mm, so
        // this gives metres. For example, 850 × 0.254e-3 = 0.2159.
        get { return this.size.Width * 0.254e-3; }
      }

      public double Height
      {
        get { return this.size.Height * 0.254e-3; }
      }

      public override string ToString()
      {
        return this.size.PaperName;
      }

      public override bool Equals(object obj)
      {
        if (!(obj is PaperSizeWrapper))
          return false;

        // Two sizes with the same PaperName count as equal. IndexOf therefore returns the first
        // matching entry in the sorted combo.
        return this.size.PaperName == ((PaperSizeWrapper)obj).size.PaperName;
      }

      public override int GetHashCode()
      {
        return this.size.PaperName.GetHashCode();
      }
    }

    /// <summary>
    /// Combo item for a PaperSource. It shows the source name and, like PaperSizeWrapper, uses the
    /// name for equality and hashing.
    /// </summary>
    private class PaperSourceWrapper
    {
      public PaperSource Source;

      public PaperSourceWrapper(PaperSource inSource)
      {
        this.Source = inSource;
      }

      public override string ToString()
      {
        return this.Source.SourceName;
      }

      public override bool Equals(object obj)
      {
        if (!(obj is PaperSourceWrapper))
          return false;

        return this.Source.SourceName == ((PaperSourceWrapper)obj).Source.SourceName;
      }

      public override int GetHashCode()
      {
        return this.Source.SourceName.GetHashCode();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string PrinterName
    {
      // The printer combo holds only the printer names taken from InstalledPrinters.
      get { return (string)this.comboPrinter.SelectedItem; }
      set { this.comboPrinter.SelectedItem = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PaperSize CurrentPaperFormat
    {
      get
      {
        var wrapper = (PaperSizeWrapper)this.comboPaperSize.SelectedItem;

        if (wrapper == null)
          return null;

        return wrapper.Size;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SizeF CurrentPaperSize
    {
      get
      {
        // Returns SizeF.Empty when no size is selected, for example when RefreshPrinterSettings
        // found no match and set the index to -1.
        var wrapper = (PaperSizeWrapper)this.comboPaperSize.SelectedItem;

        if (wrapper == null)
          return SizeF.Empty;

        // Width and height are in metres, as converted by PaperSizeWrapper, and do not follow the
        // orientation radios.
        return new SizeF((float)wrapper.Width, (float)wrapper.Height);
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PaperSource CurrentPaperSource
    {
      get
      {
        var wrapper = (PaperSourceWrapper)this.comboPaperSource.SelectedItem;

        if (wrapper == null)
          return null;

        return wrapper.Source;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsLandscape
    {
      get
      {
        return this.radioLandscape.Checked;
      }

      set
      {
        // Both radios are set explicitly. Each CheckedChanged handler then writes Landscape, and
        // only the one that becomes checked raises PaperOrientationChanged.
        this.radioLandscape.Checked = value;
        this.radioPortrait.Checked = !value;
      }
    }

    /// <summary>
    /// Enables the orientation controls.
    /// </summary>
    [Category("ZalsaNia"), Description("Enables the orientation controls."), DefaultValue(true)]
    public bool EnableOrientation
    {
      set
      {
        this.radioLandscape.Enabled = value;
        this.radioPortrait.Enabled = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorMapping CurrentColorMapping
    {
      get
      {
        // Color is checked first, then grey levels. If neither is checked, the result is
        // BlackAndWhite, even when that radio is hidden or disabled.
        if (this.radioColor.Checked)
          return ColorMapping.Color;
        else if (this.radioGreyLevels.Checked)
          return ColorMapping.GreyLevels;
        else
          return ColorMapping.BlackAndWhite;
      }

      set
      {
        // Each radio is set to whether it matches the value. A value that is none of the three
        // therefore unchecks all of them, and the getter would then report BlackAndWhite.
        this.radioColor.Checked = value == ColorMapping.Color;
        this.radioGreyLevels.Checked = value == ColorMapping.GreyLevels;
        this.radioBlackAndWhite.Checked = value == ColorMapping.BlackAndWhite;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int? CurrentResolution
    {
      get
      {
        // Null when the edit holds no value. The designer sets a default of 300 and a range of 10
        // to 10000 on this control.
        return this.integerEditResolution.Value;
      }

      set
      {
        this.integerEditResolution.Value = value;
      }
    }

    /// <summary>
    /// Displays the resolution controls.
    /// </summary>
    [Category("ZalsaNia"), Description("Displays the resolution controls."), DefaultValue(true)]
    public bool DisplayResolution
    {
      set
      {
        this.labelResolution.IsShown = false;
        this.integerEditResolution.IsShown = false;
      }
    }

    /// <summary>
    /// Displays the color mapping controls.
    /// </summary>
    [Category("ZalsaNia"), Description("Displays the color mapping controls."), DefaultValue(true)]
    public bool DisplayColorMapping
    {
      set
      {
        this.groupColorMapping.IsShown = value;
        this.radioColor.IsShown = value;
        this.radioGreyLevels.IsShown = value;
      }
    }

    /// <summary>
    /// Displays the back and white control.
    /// </summary>
    [Category("ZalsaNia"), Description("Displays the back and white control."), DefaultValue(false)]
    public bool DisplayBlackAndWhite
    {
      set
      {
        this.radioBlackAndWhite.IsShown = value;
      }
    }

    /// <summary>
    /// Enables the back and white control.
    /// </summary>
    [Category("ZalsaNia"), Description("Enables the back and white control."), DefaultValue(false)]
    public bool EnableBlackAndWhite
    {
      set
      {
        this.radioBlackAndWhite.Enabled = value;
      }
    }

    /// <summary>
    /// Displays the resolution controls.
    /// </summary>
    [Category("ZalsaNia"), Description("Displays the resolution controls."), DefaultValue(true)]
    public bool CurrentDisplayResolution
    {
      set
      {
        // Shows or hides the resolution label and edit together according to the value.
        this.labelResolution.IsShown = value;
        this.integerEditResolution.IsShown = value;
      }
    }

    /// <summary>
    /// The settings are fetched from Settings by the selected printer name on every access. Each
    /// handler therefore works on whatever that lookup returns at that moment.
    /// </summary>
    private PrinterSettings CurrentPrinterSettings
    {
      get
      {
        var name = (string)this.comboPrinter.SelectedItem;
        return Settings.GetPrinterSettings(name);
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Filled on load rather than in the constructor, so the printer list is read when the
      // control is shown.
      this.InitializePageSetup();
    }

    private void InitializePageSetup()
    {
      try
      {
        foreach (string name in PrinterSettings.InstalledPrinters)
        {
          this.comboPrinter.Items.Add(name);
        }
      }
      catch (Exception ex)
      {
        // If enumerating the printers fails, the error is reported and any names already added
        // stay in the list.
        Reporting.ReportError(ex.Message);
      }

      if (this.comboPrinter.Items.Count > 0)
        this.comboPrinter.SelectedItem = Settings.CurrentPrinterName;
    }

    private void buttonProperties_Click(object sender, EventArgs e)
    {
      try
      {
        Settings.ConfigurePrinter(this, this.PrinterName);
      }
      catch (Exception exception)
      {
        Reporting.ReportError(exception.Message);
      }

      // The combos are rebuilt even when the dialog threw an error. Only PaperSizeChanged is
      // raised afterwards; PaperSourceChanged is not.
      this.RefreshPrinterSettings();
      this.OnPaperSizeChanged(EventArgs.Empty);
    }

    private void comboPrinter_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The refresh comes first, so that when the events run after it the combos already reflect
      // the new printer and lockPaperEvents is clear again.
      this.RefreshPrinterSettings();
      this.OnPrinterChanged(EventArgs.Empty);
      this.OnPaperSourceChanged(EventArgs.Empty);
      this.OnPaperSizeChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Fills the size and source combos from the current printer's settings and picks a selection
    /// for each. The order is: an exact match by name, then a match by kind, and otherwise nothing,
    /// in which case the matching default is set to null. The orientation radios are then synced
    /// with DefaultPageSettings.Landscape.
    /// </summary>
    private void RefreshPrinterSettings()
    {
      this.lockPaperEvents = true;

      try
      {
        PrinterSettings settings = this.CurrentPrinterSettings;

        if (settings == null)
          return;

        // paper size

        this.comboPaperSize.Items.Clear();

        foreach (PaperSize paperSize in Settings.GetPaperSizes(settings))
        {
          this.comboPaperSize.Items.Add(new PaperSizeWrapper(paperSize));
        }

        // The default paper size is looked up by name through PaperSizeWrapper.Equals.
        int index = this.comboPaperSize.Items.IndexOf(new PaperSizeWrapper(settings.DefaultPageSettings.PaperSize));

        if (index < 0)
        {
          int i = 0;
          var kind = settings.DefaultPageSettings.PaperSize.Kind;

          // i counts in the combo's own sorted order, so the index found here is the one
          // SelectedIndex expects.
          foreach (PaperSizeWrapper wrapper in this.comboPaperSize.Items)
          {
            if (wrapper.Size.Kind == kind)
            {
              index = i;
              break;
            }

            i += 1;
          }
        }

        // A value of -1 leaves the combo with no selection.
        this.comboPaperSize.SelectedIndex = index;

        if (index < 0)
          settings.DefaultPageSettings.PaperSize = null;

        // paper source

        this.comboPaperSource.Items.Clear();

        foreach (PaperSource source in settings.PaperSources)
        {
          this.comboPaperSource.Items.Add(new PaperSourceWrapper(source));
        }

        // The default source is first looked up by SourceName.
        index = this.comboPaperSource.Items.IndexOf(new PaperSourceWrapper(settings.DefaultPageSettings.PaperSource));

        if (index < 0)
        {
          // The default source's kind is tried first, then FormSource, then AutomaticFeed. The
          // first kind that matches any item wins, and i restarts at zero for each kind.
          List<PaperSourceKind> kinds = new List<PaperSourceKind>(3);
          kinds.Add(settings.DefaultPageSettings.PaperSource.Kind);
          kinds.Add(PaperSourceKind.FormSource);
          kinds.Add(PaperSourceKind.AutomaticFeed);
          ListBooleanOperator.RemoveMultiples(kinds);

          foreach (PaperSourceKind kind in kinds)
          {
            int i = 0;

            foreach (PaperSourceWrapper wrapper in this.comboPaperSource.Items)
            {
              if (wrapper.Source.Kind == kind)
              {
                index = i;
                break;
              }

              ++i;
            }

            if (index >= 0)
              break;
          }
        }

        this.comboPaperSource.SelectedIndex = index;

        if (index < 0)
          settings.DefaultPageSettings.PaperSource = null;

        // These setters raise the radio CheckedChanged handlers, which write Landscape back. That
        // write is not stopped by lockPaperEvents, and neither is PaperOrientationChanged.
        this.radioPortrait.Checked = !settings.DefaultPageSettings.Landscape;
        this.radioLandscape.Checked = settings.DefaultPageSettings.Landscape;
      }
      catch (Exception ex)
      {
        // Errors that ExceptionHelper accepts are reported and end the refresh early. Any other
        // error is rethrown. In both cases the finally block clears the lock.
        if (ExceptionHelper.IsCatchable(ex))
        {
          Reporting.ReportError(ex.Message);
          return;
        }

        throw;
      }
      finally
      {
        this.lockPaperEvents = false;
      }

      // Restores the original visual style if it has changed.
      if (System.Windows.Forms.Application.VisualStyleState != originalVisualStyle)
        System.Windows.Forms.Application.VisualStyleState = originalVisualStyle;
    }

    private void comboPaperSize_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        // The selection is null when the index is -1, and in that case nothing is written. The
        // return inside the try still lets the finally-free path reach OnPaperSizeChanged only
        // when no early return happens.
        PaperSizeWrapper wrapper = (PaperSizeWrapper)this.comboPaperSize.SelectedItem;

        if (wrapper == null)
          return;

        PrinterSettings settings = this.CurrentPrinterSettings;

        if (settings == null)
          return;

        // Writes the choice into the settings object returned by the lookup. Whether this reaches
        // the printer later depends on Settings.
        settings.DefaultPageSettings.PaperSize = wrapper.Size;
      }
      catch (Exception exception)
      {
        Reporting.ReportError(exception.Message);
      }

      this.OnPaperSizeChanged(EventArgs.Empty);
    }

    private void comboPaperSource_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        PaperSourceWrapper wrapper = (PaperSourceWrapper)this.comboPaperSource.SelectedItem;

        if (wrapper == null)
          return;

        PrinterSettings settings = this.CurrentPrinterSettings;

        if (settings == null)
          return;

        // Same pattern as the paper size handler, applied to the source.
        settings.DefaultPageSettings.PaperSource = wrapper.Source;
      }
      catch (Exception exception)
      {
        Reporting.ReportError(exception.Message);
      }

      this.OnPaperSourceChanged(EventArgs.Empty);
    }

    private void radioPortrait_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        PrinterSettings settings = this.CurrentPrinterSettings;

        if (settings == null)
          return;

        // Both radio handlers write Landscape on every toggle. The value ends consistent because
        // the two radios are always opposites after a switch.
        settings.DefaultPageSettings.Landscape = !this.radioPortrait.Checked;
      }
      catch (Exception exception)
      {
        Reporting.ReportError(exception.Message);
      }

      // Only the radio that became checked raises the event, so switching orientation gives one
      // notification rather than two.
      if (this.radioPortrait.Checked)
        this.OnPaperOrientationChanged(EventArgs.Empty);
    }

    private void radioLandscape_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        PrinterSettings settings = this.CurrentPrinterSettings;

        if (settings == null)
          return;

        settings.DefaultPageSettings.Landscape = this.radioLandscape.Checked;
      }
      catch (Exception exception)
      {
        Reporting.ReportError(exception.Message);
      }

      if (this.radioLandscape.Checked)
        this.OnPaperOrientationChanged(EventArgs.Empty);
    }

    private void integerEditResolution_ValueChanged(object sender, EventArgs e)
    {
      this.OnResolutionChanged(EventArgs.Empty);
    }

    private void radioColor_CheckedChanged(object sender, EventArgs e)
    {
      // Each color radio raises the event on both checking and unchecking. A switch between two
      // options therefore raises ColorMappingChanged twice.
      this.OnColorMappingChanged(EventArgs.Empty);
    }

    private void radioGreyLevels_CheckedChanged(object sender, EventArgs e)
    {
      this.OnColorMappingChanged(EventArgs.Empty);
    }

    private void radioBlackAndWhite_CheckedChanged(object sender, EventArgs e)
    {
      this.OnColorMappingChanged(EventArgs.Empty);
    }

    private void OnPaperOrientationChanged(EventArgs e)
    {
      if (this.PaperOrientationChanged != null)
        this.PaperOrientationChanged(this, e);
    }

    private void OnPrinterChanged(EventArgs e)
    {
      if (this.PrinterChanged != null)
        this.PrinterChanged(this, e);
    }

    private void OnPaperSizeChanged(EventArgs e)
    {
      // Size and source notifications are held back while RefreshPrinterSettings is rebuilding the
      // combos.
      if (this.lockPaperEvents)
        return;

      if (this.PaperSizeChanged != null)
        this.PaperSizeChanged(this, e);
    }

    private void OnPaperSourceChanged(EventArgs e)
    {
      if (this.lockPaperEvents)
        return;

      if (this.PaperSourceChanged != null)
        this.PaperSourceChanged(this, e);
    }

    private void OnColorMappingChanged(EventArgs e)
    {
      if (this.ColorMappingChanged != null)
        this.ColorMappingChanged(this, e);
    }

    private void OnResolutionChanged(EventArgs e)
    {
      if (this.ResolutionChanged != null)
        this.ResolutionChanged(this, e);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterAndPaperControl));
      this.comboPrinter = new ZalsaNia.Kernel.WX.Controls.ComboBox();
      this.buttonProperties = new ZalsaNia.Kernel.WX.Controls.Button();
      this.panePaper = new ZalsaNia.Kernel.WX.Controls.PaneTitle();
      this.labelPaperSize = new ZalsaNia.Kernel.WX.Controls.Label();
      this.comboPaperSize = new ZalsaNia.Kernel.WX.Controls.ComboBox();
      this.labelPaperSource = new ZalsaNia.Kernel.WX.Controls.Label();
      this.comboPaperSource = new ZalsaNia.Kernel.WX.Controls.ComboBox();
      this.radioPortrait = new ZalsaNia.Kernel.WX.Controls.RadioButton();
      this.radioLandscape = new ZalsaNia.Kernel.WX.Controls.RadioButton();
      this.groupOrientation = new ZalsaNia.Kernel.WX.Controls.GroupPane();
      this.integerEditResolution = new ZalsaNia.Kernel.WX.Controls.IntegerEdit();
      this.labelResolution = new ZalsaNia.Kernel.WX.Controls.Label();
      this.radioColor = new ZalsaNia.Kernel.WX.Controls.RadioButton();
      this.radioGreyLevels = new ZalsaNia.Kernel.WX.Controls.RadioButton();
      this.groupColorMapping = new ZalsaNia.Kernel.WX.Controls.GroupPane();
      this.radioBlackAndWhite = new ZalsaNia.Kernel.WX.Controls.RadioButton();
      this.groupOrientation.SuspendLayout();
      this.groupColorMapping.SuspendLayout();
      this.SuspendLayout();
      // 
      // comboPrinter
      // 
      this.comboPrinter.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.comboPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.comboPrinter, "comboPrinter");
      this.comboPrinter.Name = "comboPrinter";
      this.comboPrinter.TabIndex = 0;
      this.comboPrinter.SelectedIndexChanged += new System.EventHandler(this.comboPrinter_SelectedIndexChanged);
      // 
      // buttonProperties
      // 
      this.buttonProperties.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.buttonProperties, "buttonProperties");
      this.buttonProperties.Name = "buttonProperties";
      this.buttonProperties.TabIndex = 1;
      this.buttonProperties.Click += new System.EventHandler(this.buttonProperties_Click);
      // 
      // panePaper
      // 
      this.panePaper.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panePaper.IsExpanded = true;
      resources.ApplyResources(this.panePaper, "panePaper");
      this.panePaper.Name = "panePaper";
      this.panePaper.TabIndex = 5;
      this.panePaper.TabStop = false;
      // 
      // labelPaperSize
      // 
      this.labelPaperSize.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.labelPaperSize, "labelPaperSize");
      this.labelPaperSize.Name = "labelPaperSize";
      this.labelPaperSize.TabIndex = 6;
      this.labelPaperSize.TabStop = true;
      // 
      // comboPaperSize
      // 
      this.comboPaperSize.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.comboPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.comboPaperSize, "comboPaperSize");
      this.comboPaperSize.Name = "comboPaperSize";
      this.comboPaperSize.Sorted = true;
      this.comboPaperSize.TabIndex = 7;
      this.comboPaperSize.SelectedIndexChanged += new System.EventHandler(this.comboPaperSize_SelectedIndexChanged);
      // 
      // labelPaperSource
      // 
      this.labelPaperSource.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.labelPaperSource, "labelPaperSource");
      this.labelPaperSource.Name = "labelPaperSource";
      this.labelPaperSource.TabIndex = 8;
      this.labelPaperSource.TabStop = true;
      // 
      // comboPaperSource
      // 
      this.comboPaperSource.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.comboPaperSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.comboPaperSource, "comboPaperSource");
      this.comboPaperSource.Name = "comboPaperSource";
      this.comboPaperSource.RequiresValue = false;
      this.comboPaperSource.Sorted = true;
      this.comboPaperSource.TabIndex = 9;
      this.comboPaperSource.SelectedIndexChanged += new System.EventHandler(this.comboPaperSource_SelectedIndexChanged);
      // 
      // radioPortrait
      // 
      this.radioPortrait.Checked = true;
      this.radioPortrait.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.radioPortrait, "radioPortrait");
      this.radioPortrait.Name = "radioPortrait";
      this.radioPortrait.TabIndex = 20;
      this.radioPortrait.TabStop = true;
      this.radioPortrait.CheckedChanged += new System.EventHandler(this.radioPortrait_CheckedChanged);
      // 
      // radioLandscape
      // 
      this.radioLandscape.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.radioLandscape, "radioLandscape");
      this.radioLandscape.Name = "radioLandscape";
      this.radioLandscape.TabIndex = 21;
      this.radioLandscape.CheckedChanged += new System.EventHandler(this.radioLandscape_CheckedChanged);
      // 
      // groupOrientation
      // 
      this.groupOrientation.Controls.Add(this.radioPortrait);
      this.groupOrientation.Controls.Add(this.radioLandscape);
      this.groupOrientation.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.groupOrientation, "groupOrientation");
      this.groupOrientation.Name = "groupOrientation";
      this.groupOrientation.TabIndex = 10;
      this.groupOrientation.TabStop = false;
      // 
      // integerEditResolution
      // 
      this.integerEditResolution.DefaultValue = 300;
      this.integerEditResolution.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.integerEditResolution, "integerEditResolution");
      this.integerEditResolution.MaximumValue = 10000;
      this.integerEditResolution.MinimumValue = 10;
      this.integerEditResolution.Name = "integerEditResolution";
      this.integerEditResolution.TabIndex = 3;
      this.integerEditResolution.ValueChanged += new System.EventHandler(this.integerEditResolution_ValueChanged);
      // 
      // labelResolution
      // 
      this.labelResolution.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.labelResolution, "labelResolution");
      this.labelResolution.Name = "labelResolution";
      this.labelResolution.TabIndex = 2;
      // 
      // radioColor
      // 
      this.radioColor.Checked = true;
      this.radioColor.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.radioColor, "radioColor");
      this.radioColor.Name = "radioColor";
      this.radioColor.TabIndex = 21;
      this.radioColor.TabStop = true;
      this.radioColor.CheckedChanged += new System.EventHandler(this.radioColor_CheckedChanged);
      // 
      // radioGreyLevels
      // 
      this.radioGreyLevels.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.radioGreyLevels, "radioGreyLevels");
      this.radioGreyLevels.Name = "radioGreyLevels";
      this.radioGreyLevels.TabIndex = 22;
      this.radioGreyLevels.CheckedChanged += new System.EventHandler(this.radioGreyLevels_CheckedChanged);
      // 
      // groupColorMapping
      // 
      this.groupColorMapping.Controls.Add(this.radioColor);
      this.groupColorMapping.Controls.Add(this.radioGreyLevels);
      this.groupColorMapping.Controls.Add(this.radioBlackAndWhite);
      this.groupColorMapping.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.groupColorMapping, "groupColorMapping");
      this.groupColorMapping.Name = "groupColorMapping";
      this.groupColorMapping.TabIndex = 4;
      this.groupColorMapping.TabStop = false;
      // 
      // radioBlackAndWhite
      // 
      this.radioBlackAndWhite.Dock = System.Windows.Forms.DockStyle.Bottom;
      resources.ApplyResources(this.radioBlackAndWhite, "radioBlackAndWhite");
      this.radioBlackAndWhite.IsShown = false;
      this.radioBlackAndWhite.Name = "radioBlackAndWhite";
      this.radioBlackAndWhite.TabIndex = 27;
      this.radioBlackAndWhite.CheckedChanged += new System.EventHandler(this.radioBlackAndWhite_CheckedChanged);
      // 
      // PrinterAndPaperControl
      // 
      this.Controls.Add(this.comboPrinter);
      this.Controls.Add(this.buttonProperties);
      this.Controls.Add(this.labelResolution);
      this.Controls.Add(this.integerEditResolution);
      this.Controls.Add(this.groupColorMapping);
      this.Controls.Add(this.panePaper);
      this.Controls.Add(this.labelPaperSize);
      this.Controls.Add(this.comboPaperSize);
      this.Controls.Add(this.labelPaperSource);
      this.Controls.Add(this.comboPaperSource);
      this.Controls.Add(this.groupOrientation);
      this.Name = "PrinterAndPaperControl";
      resources.ApplyResources(this, "$this");
      this.groupOrientation.ResumeLayout(false);
      this.groupColorMapping.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
    /// <summary>
    /// The controls below are created and wired to the handlers above by InitializeComponent. The
    /// paper size and source combos are sorted, so their indexes follow name order rather than the
    /// order in which the printer reports its sizes and sources.
    /// </summary>
    private IContainer components;
    private ZalsaNia.Kernel.WX.Controls.ComboBox comboPrinter;
    private ZalsaNia.Kernel.WX.Controls.Button buttonProperties;
    private PaneTitle panePaper;
    private ZalsaNia.Kernel.WX.Controls.Label labelPaperSize;
    private ZalsaNia.Kernel.WX.Controls.ComboBox comboPaperSize;
    private ZalsaNia.Kernel.WX.Controls.Label labelPaperSource;
    private ZalsaNia.Kernel.WX.Controls.ComboBox comboPaperSource;
    private ZalsaNia.Kernel.WX.Controls.RadioButton radioPortrait;
    private ZalsaNia.Kernel.WX.Controls.RadioButton radioLandscape;
    private GroupPane groupOrientation;
    private IntegerEdit integerEditResolution;
    private ZalsaNia.Kernel.WX.Controls.Label labelResolution;
    private ZalsaNia.Kernel.WX.Controls.RadioButton radioColor;
    private ZalsaNia.Kernel.WX.Controls.RadioButton radioGreyLevels;
    private GroupPane groupColorMapping;
    private ZalsaNia.Kernel.WX.Controls.RadioButton radioBlackAndWhite;
  }
}
