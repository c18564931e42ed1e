using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.WX
{
  /// <summary>
  /// Summary description for StartWindow.
  /// </summary>
  public sealed class StartWindow : System.Windows.Forms.Form
  {
    #region Fields

    private static StartWindow startWindow = null;

    private System.Drawing.Font fontLabel;
    private int progressStart;
    private int stepCount;
    private System.Drawing.Point progressPt;
    private string progressText;
    private System.Drawing.Rectangle progressBarRect;
    private System.Drawing.Point copyrightPt;
    private string copyrightText;
    private Bitmap startBitmap = null;
    private bool isCustomSplashScreen = false;

    #endregion Fields

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private ZalsaNia.Kernel.WX.Controls.ProgressBar progressBar;

    #region Public methods

    /// <summary>
    /// Displays the splash screen.
    /// </summary>
    public static void Start(Bitmap inStartBitmap, int inStepCount, string inProgressBarText, bool inIsCustomSplashScreen = false)
    {
      Start(inStartBitmap, inStepCount, 0, inProgressBarText, inIsCustomSplashScreen);
    }

    /// <summary>
    /// Displays the splash screen.
    /// </summary>
    public static void Start(Bitmap inStartBitmap, int inStepCount, int inProgressStart, string inProgressBarText, bool inIsCustomSplashScreen = false)
    {
      // Replace splash screen during the New Year period, every other start
      if (!inIsCustomSplashScreen)
      {
        DateTime now = DateTime.Now;
        // The seasonal period runs from 20 December through 2 January inclusive, spanning the year
        // change.
        if ((now.Month == 12 && now.Day >= 20) || (now.Month == 1 && now.Day <= 2))
        {
          // The stored flag flips on each start inside the window, so the seasonal image
          // alternates with the normal one; it defaults to true, so the first start in the period
          // shows it.
          if (Config.GetBoolValue(typeof(StartWindow), "NewYear", true))
          {
            inStartBitmap = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmap(typeof(StartWindow), "NewYear.png");
            Config.SetBoolValue(typeof(StartWindow), "NewYear", false);
          }
          else
          {
            Config.SetBoolValue(typeof(StartWindow), "NewYear", true);
          }
        }
      }
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.AppStarting;
      // Each call replaces the static reference; a window started earlier is not closed here.
      startWindow = new StartWindow(inStartBitmap, inStepCount, inProgressStart, inProgressBarText, inIsCustomSplashScreen);
      startWindow.Show();
      startWindow.BringToFront();
      startWindow.Refresh();
    }
    
    /// <summary>
    /// Hides the splash screen.
    /// </summary>
    public static void Stop()
    {
      // Close needs a live handle; before it exists, or after disposal, Stop does nothing and the
      // static reference is kept.
      if (startWindow == null || !startWindow.IsHandleCreated || startWindow.IsDisposed)
        return;

      // Close runs through Invoke so Stop can be called from a thread other than the one that
      // created the window.
      startWindow.Invoke((Action)startWindow.Close);
      // Clearing the reference makes later PerformStep and SetText calls no-ops.
      startWindow = null;
      return;
    }

    public static void PerformStep()
    {
      if (startWindow == null)
        return;

      startWindow.PerformStepImpl();
    }
    
    public static void SetText(string inText)
    {
      if (startWindow == null)
        return;

      startWindow.SetTextImpl(inText);
    }

    #endregion Public methods

    #region Constructor(s)

    private StartWindow(Bitmap inStartBitmap, int inStepCount, int inProgressStart, string inProgressBarText, bool inIsCustomSplashScreen)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      
      this.Size = ZalsaNia.Kernel.SX.Drawing.DpiHelper.MultiplyByScaleFactor(inStartBitmap.Size);
      // The bitmap is rescaled to the DPI-scaled form size, so the layered window and the drawn
      // image always match in size.
      this.startBitmap = new Bitmap(inStartBitmap, this.Size);
      this.stepCount = inStepCount;
      this.progressStart = inProgressStart;
      this.progressText = inProgressBarText;
      this.isCustomSplashScreen = inIsCustomSplashScreen;

      this.DoubleBuffered = true;
      this.Icon = WX.Application.Icon;
      this.fontLabel = new Font("Segoe UI", 9.0f);
      // The end year is derived from the version's minor number, e.g. minor 18 gives "©1993-2024".
      this.copyrightText = this.isCustomSplashScreen ? string.Empty : "©1993-" + (2006 + ZalsaNia.Kernel.SX.Version.Current.Minor).ToString() + " ZALSANIA SAS. All rights reserved.";

      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      Rectangle workingArea = SystemInformation.WorkingArea;
      // Centers the window on the primary working area, so the taskbar is excluded.
      this.Location = new System.Drawing.Point(workingArea.Left + workingArea.Width / 2 - this.Width / 2, workingArea.Top + workingArea.Height / 2 - this.Height / 2);
      this.ShowInTaskbar = false;

      // These coordinates are in unscaled bitmap pixels and are scaled like the form size, so text
      // and bar stay aligned with the image at any DPI.
      this.progressPt = ZalsaNia.Kernel.SX.Drawing.DpiHelper.MultiplyByScaleFactor(new Point(618, 708));
      this.progressBarRect = ZalsaNia.Kernel.SX.Drawing.DpiHelper.MultiplyByScaleFactor(new Rectangle(620, 729, 613, 20));
      this.copyrightPt = ZalsaNia.Kernel.SX.Drawing.DpiHelper.MultiplyByScaleFactor(new Point(618, 754));

      // The bar control itself is not displayed; it only holds Value and Maximum, and
      // UpdateFormDisplay draws the bar onto the bitmap.
      this.progressBar.IsShown = false;
      this.progressBar.Minimum = 0;
      this.progressBar.Maximum = this.stepCount;
      this.progressBar.Step = 1;
      this.progressBar.Value = this.progressStart;
    }

    #endregion Constructor(s)

    /// <summary>
    /// Overridden to repaint the splash form when it is loaded.
    /// </summary>
    /// <param name="e">Overload parameters with event data.</param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Layered windows are not painted through WM_PAINT, so the first image is pushed here once
      // the handle exists.
      this.UpdateFormDisplay();
    }

    /// <summary>
    /// Overridden to set the layered window style so the splash window can be alpha-blended.
    /// </summary>
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        // 0x80000 is the layered window extended style; UpdateLayeredWindow below only paints
        // windows that carry it.
        cp.ExStyle |= 0x80000;

        return cp;
      }
    }

    /// <summary>
    /// Helper function that uses the UpdateLayeredWindow API and the bitmap held in startWindow to
    /// paint the form: fill in colors; 
    /// </summary>
    private void UpdateFormDisplay()
    {
      // get the handle of the screen DC
      IntPtr screenDc = ZalsaNia.Kernel.WX.Win32.User32.GetDC(IntPtr.Zero);

      // create a device context that is compatible with the current screen DC
      IntPtr hDC = ZalsaNia.Kernel.WX.Win32.Gdi32.CreateCompatibleDC(screenDc);

      // Any exception leaves the window as last painted; the DCs and HBITMAP are then not released
      // because cleanup sits inside the try.
      try
      {
        // create a bitmap and extract the HBitmap from it
        Bitmap mBitmap = new Bitmap(this.startBitmap);
        // The zero color is used as background, keeping the bitmap's per-pixel alpha for the
        // AC_SRC_ALPHA blend below.
        IntPtr hBitmap = mBitmap.GetHbitmap(Color.FromArgb(0));

        // select the bitmap into the DC
        IntPtr oldHBitmap = ZalsaNia.Kernel.WX.Win32.Gdi32.SelectObject(hDC, hBitmap);

        ZalsaNia.Kernel.WX.Win32.SIZE bitmapSize = new ZalsaNia.Kernel.WX.Win32.SIZE(mBitmap.Size.Width, mBitmap.Size.Height);
        ZalsaNia.Kernel.WX.Win32.POINT srcPoint = new ZalsaNia.Kernel.WX.Win32.POINT(0, 0);
        ZalsaNia.Kernel.WX.Win32.POINT newFormPoint = new ZalsaNia.Kernel.WX.Win32.POINT(this.Left, this.Top);
        ZalsaNia.Kernel.WX.Win32.BLENDFUNCTION blendFunc32bpp = new ZalsaNia.Kernel.WX.Win32.BLENDFUNCTION();

        blendFunc32bpp.BlendOp = ZalsaNia.Kernel.WX.Win32.BLENDFUNCTION.AC_BLENDOP_SOURCE_OVER;
        blendFunc32bpp.BlendFlags = ZalsaNia.Kernel.WX.Win32.BLENDFUNCTION.AC_BLENDFLAGS_NONE;
        // 255 means no extra overall transparency; only the per-pixel alpha applies.
        blendFunc32bpp.SourceConstantAlpha = 255; // 0x00 ~ 0xFF
        blendFunc32bpp.AlphaFormat = ZalsaNia.Kernel.WX.Win32.BLENDFUNCTION.AC_SRC_ALPHA;

        // Use .NET Graphics to add progress and copyright text to the bitmap
        Graphics gOffScreen = Graphics.FromHdc(hDC);
        gOffScreen.DrawString(progressText, fontLabel, Drawing.Brushes.Black, (System.Drawing.PointF)progressPt);
        gOffScreen.FillRectangle(Drawing.Brushes.White, progressBarRect);

        using (Pen pen = new Pen(Color.Black, 2.0f))
        { 
          gOffScreen.DrawRectangle(pen, progressBarRect);
        }

        RectangleF rect = progressBarRect;
        // Bar fill is proportional to Value/Maximum, e.g. Value 3 of Maximum 12 on a 613-pixel bar
        // gives a 153.25-pixel fill, then 2 pixels are trimmed on every side so the fill sits
        // inside the border.
        rect.Width = rect.Width * ((float)this.progressBar.Value / (float)this.progressBar.Maximum);
        rect.Inflate(-2.0f, -2.0f);
        gOffScreen.FillRectangle(Drawing.Brushes.Black, rect);

        gOffScreen.DrawString(copyrightText, fontLabel, Drawing.Brushes.Black, (System.Drawing.PointF)copyrightPt);

        // paint the window (in the right location) with the alpha-blended bitmap
        ZalsaNia.Kernel.WX.Win32.User32.UpdateLayeredWindow(this.Handle, screenDc, ref newFormPoint, ref bitmapSize,
            hDC, ref srcPoint, 0, ref blendFunc32bpp, ZalsaNia.Kernel.WX.Win32.User32.ULW_ALPHA);

        mBitmap.Dispose();

        // release the screen DC
        ZalsaNia.Kernel.WX.Win32.User32.ReleaseDC(IntPtr.Zero, screenDc);

        // delete temp HBitmap
        if (hBitmap != IntPtr.Zero)
        {
          ZalsaNia.Kernel.WX.Win32.Gdi32.SelectObject(hDC, oldHBitmap);
          ZalsaNia.Kernel.WX.Win32.Gdi32.DeleteObject(hBitmap);
        }

        // delete the compatible DC
        ZalsaNia.Kernel.WX.Win32.Gdi32.DeleteDC(hDC);
      }
      catch (Exception)
      {
        // return silently
      }
    }

    /// <summary>
    /// Indicate the progress of loading.
    /// </summary>
    private void PerformStepImpl()
    {
      // Invoke throws without a handle, so steps before the window is shown are dropped.
      if (!this.IsHandleCreated)
        return;

      // Invoke blocks the caller until the window's thread has advanced and repainted; DoEvents
      // then lets that thread process pending messages.
      this.Invoke((Action)(() =>
      {
        this.progressBar.PerformStep();
        this.UpdateFormDisplay();
        System.Windows.Forms.Application.DoEvents();
      }));
    }
    
    private void SetTextImpl(string inText)
    {
      if (!this.IsHandleCreated)
        return;

      this.Invoke(new Action<string>((text) =>
      {
        this.progressText = text;
        this.UpdateFormDisplay();
        System.Windows.Forms.Application.DoEvents();
      }), inText);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        if (fontLabel != null)
        {
          fontLabel.Dispose();
          fontLabel = null;
        }
        if (startBitmap != null)
        {
          startBitmap.Dispose();
          startBitmap = null;
        }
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartWindow));
      this.progressBar = new ZalsaNia.Kernel.WX.Controls.ProgressBar();
      this.SuspendLayout();
      // 
      // progressBar
      // 
      this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      resources.ApplyResources(this.progressBar, "progressBar");
      this.progressBar.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.progressBar.Name = "progressBar";
      this.progressBar.TabIndex = 4;
      // 
      // StartWindow
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.LightSteelBlue;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.progressBar);
      this.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "StartWindow";
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);

    }

    #endregion
  }
}
