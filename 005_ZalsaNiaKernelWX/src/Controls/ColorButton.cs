/*
 * Shows a color value as a push-button-styled check box. Setting Value repaints the control and
 * refreshes its caption. OnPaint fills the client area, inset by 4 pixels, with the color. An
 * empty value is drawn as a diagonal hatch when the button is narrower than 80 pixels; at 80
 * pixels or wider it shows a localized "<unspecified>" caption instead. DisplaysRGB adds the red,
 * green and blue components as outlined white text over the swatch.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.SX.Drawing;
using ResourceDictionary = ZalsaNia.Kernel.SX.ResourceDictionary;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;

namespace ZalsaNia.Kernel.WX.Controls
{
  /// <summary>
  /// Represents a control that displays a color value on its surface.
  /// </summary>
  internal sealed class ColorButton : CheckBox
  {
    #region Attributes

    ZalsaNia.Kernel.SX.Drawing.Color _value;
    bool _showColorWhenDisabled;
    bool _displaysRGB;
    
    #endregion Attributes
    #region Constructors
    
    /// <inheritdoc cref="ColorButton"/>
    public ColorButton() : base ()
    {
      // ColorButton parameters
      Appearance = Appearance.Button;
      // AutoCheck is off, so clicks never toggle the checked state; the check box only supplies
      // the button look.
      AutoCheck = false;
      FlatStyle = FlatStyle.Standard;
      Name = "colorButton";
      TabIndex = 0;
      TabStop = false;
    }

    #endregion
    #region Properties

    [Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
    public ZalsaNia.Kernel.SX.Drawing.Color Value
    {
      get {return _value;}
      set
      {
        // An equal value returns early, so neither a repaint nor a caption update happens.
        if (_value == value)
          return;
        
        _value = value;
        
        Invalidate ();
        // UpdateText runs after the store so that it tests the new value.
        UpdateText ();
      }
    }

    [Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
    public bool ShowColorWhenDisabled
    {
      get {return _showColorWhenDisabled;}
      set {_showColorWhenDisabled = value;}
    }
    
    [Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
    public bool DisplaysRGB
    {
      get {return _displaysRGB;}
      set
      {
        // Unlike Value, every assignment repaints, even when the flag is unchanged.
        _displaysRGB = value;
        
        Invalidate ();
      }
    }

    #endregion Member Data

    #region Overrided methods

    private void UpdateText ()
    {
      // The 80-pixel threshold matches OnPaint: a wide empty button shows the caption and a narrow
      // one shows the hatch, so the two never appear together.
      if (Value.IsEmpty && Width >= 80)
        Text = ResourceDictionary.GetString (typeof (ColorEdit), "<unspecified>");
      else
        Text = null;
    }

    /// <inheritdoc cref="Control.OnSizeChanged(EventArgs)"/>
    protected override void OnSizeChanged (EventArgs e)
    {
      base.OnSizeChanged (e);
      // The caption depends on Width. For example, widening an empty button from 60 to 100 pixels
      // brings in "<unspecified>".
      UpdateText ();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      Rectangle colorBounds = ClientRectangle;
      // Inflate(-4, -4) shrinks each side by 4, so a 40x20 client area gives a 32x12 swatch at
      // (4,4).
      colorBounds.Inflate(-4, -4);

      if (Value.IsEmpty)
      {
        if (Width < 80)
        {
          using (Brush hatch = new HatchBrush(HatchStyle.DiagonalCross, Enabled ? Color.Black : Color.Gray, Color.Transparent))
            e.Graphics.FillRectangle(hatch, colorBounds);
        }
      }
      else
      {
        // The brush is built from R, G and B only. A disabled button paints gray unless
        // ShowColorWhenDisabled is set.
        using (Brush colorBrush = new SolidBrush(Enabled || ShowColorWhenDisabled ? Color.FromArgb(Value.R, Value.G, Value.B) : Color.Gray))
          e.Graphics.FillRectangle(colorBrush, colorBounds);

        if (DisplaysRGB)
        {
          Size size = ClientSize;

          Font drawFont = Font;
          Graphics graphics = e.Graphics;
          // For red 255, green 128 and blue 0 the text is "255; 128; 0".
          string drawText = string.Format("{0}; {1}; {2}", _value.R, _value.G, _value.B);

          graphics.SmoothingMode = SmoothingMode.AntiAlias;
          graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

          System.Drawing.FontFamily family = drawFont.FontFamily;
          StringFormat stringFormat = new StringFormat();
          stringFormat.Alignment = StringAlignment.Center;
          stringFormat.LineAlignment = StringAlignment.Center;
         
          GraphicsPath gp = new GraphicsPath();

          // The text becomes a path centered over the whole client area rather than the inset
          // swatch, at the control's font size plus 2.
          gp.AddString(drawText, family, (int)drawFont.Style, drawFont.Size + 2, new Rectangle(0, 0, size.Width, size.Height), stringFormat);

          Pen pen = new Pen(Color.Black, 2);
          pen.LineJoin = LineJoin.Round;
          // The path is stroked with a 2-pixel black pen before the white fill, which gives the
          // white glyphs a black outline.
          graphics.DrawPath(pen, gp);
          graphics.FillPath((Brush)ZalsaNia.Kernel.WX.Drawing.Brushes.White, gp);

          gp.Dispose();
          pen.Dispose();
        }
      }
    }

    #endregion Overrided methods
  }
}
