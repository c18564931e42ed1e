using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZalsaNia.Kernel.WX.Controls
{
  /// <summary>
  ///	A component which can be derived to add text indentation.
  /// </summary>
	/// <remarks>
  ///		<para>
	///		This component automatically vertical indents an unique control.
  ///		</para>
	///	</remarks>
  [ToolboxItem (true), ToolboxBitmap (typeof (Panel))]
  public sealed class IndentingPane : UserPane
  {
    #region Constants

    ///	<summary>
    ///	Size of indentation.
    ///	</summary>
    private const int indentationOffset = 15;

    #endregion Constants

    #region Fields
    
    /// <summary>
    /// Starts at one level, matching DefaultValue(1), so a new pane is already indented by 15
    /// pixels.
    /// </summary>
    int indentationCount = 1;
    
    #endregion Attributes

    #region Constructors

    /// <inheritdoc cref="IndentingPane()"/>
    public IndentingPane () : base ()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the background color for the control.
    /// </summary>
    /// <value><see cref="System.Drawing.Color"/> value.</value>
    [Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
    public override Color BackColor
    {
      get {return base.BackColor;}
      set {base.BackColor = value;}
    }

    /// <summary>
    /// Gets or sets the foreground color for the control.
    /// </summary>
    /// <value><see cref="System.Drawing.Color"/> value.</value>
    [Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
    public override Color ForeColor
    {
      get {return base.ForeColor;}
      set {base.ForeColor = value;}
    }

		/// <summary>
		/// Gets or sets the number of indentations.
		/// </summary>
		/// <value>int value.</value>
    [Category ("ZalsaNia"), Description ("Gets or sets the number of indentations."), Browsable (true), DefaultValue (1)]
    public int IndentationCount
    {
      get {return indentationCount;}
      set 
      {
        // Skipping an unchanged value avoids a needless repaint.
        if (indentationCount == value) return;
        indentationCount = value;
        // Only this control repaints, not its children, because the margin is read when painting.
        this.Invalidate (false);
      }
    }

    #endregion Properties

    #region Overrided methods
    #region Resources

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="UserPane"/> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">
    /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
    /// </param>
    protected override void Dispose (bool disposing)
    {
      base.Dispose (disposing);
    }

    #endregion Resources

    #region Events

    /// <inheritdoc cref="Panel.OnPaint(PaintEventArgs)"/>
    protected override void OnPaint (PaintEventArgs e)
    {
      // Painting is skipped entirely when the shared helper says the control cannot be drawn, so
      // no base painting happens either.
      if (!Tools.CanDrawControl (this)) return;
      base.OnPaint (e);
    }

    /// <inheritdoc cref="Control.OnSizeChanged(EventArgs)"/>
    protected override void OnSizeChanged (EventArgs e)
    {
      base.OnSizeChanged (e);
      // The whole surface is repainted on resize so the indented area does not keep stale pixels.
      Invalidate ();
    }
    #endregion Events
    #region Overridable properties

    /// <inherited />
    [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
    public override int LeftMargin
    {
      // The margin is derived from the level, for example 3 levels times 15 gives 45 pixels; a
      // negative count gives a negative margin, since nothing clamps it.
      get {return indentationCount * indentationOffset;}
    }
    
    #endregion Overridable properties
    #endregion Overrided methods
  }
}
