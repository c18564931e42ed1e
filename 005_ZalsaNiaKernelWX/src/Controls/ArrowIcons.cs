using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ResourceDictionary = ZalsaNia.Kernel.SX.ResourceDictionary;

namespace ZalsaNia.Kernel.WX.Controls
{
  /// <summary>
  /// Represents a control that displays two arrows, each charged of a task.
  /// </summary>
  [Designer(typeof(System.Windows.Forms.Design.ControlDesigner))]
  public sealed class ArrowIcons : IconsBar
  {
    #region Attributes

    IconsBarItem firstArrow;
    IconsBarItem secondArrow;
    ArrowIconsType arrowsType;
    string firstArrowToolTip;
    string secondArrowToolTip;

    #endregion
    #region Constructors
    
    /// <inheritdoc cref="ArrowIcons"/>
    public ArrowIcons() : base ()
    {
      // No margin between icons, so that separator does not appear.
      BitmapsMargin = 0;
      // Selection is disabled because the arrows act as buttons, not choices.
      SelectionMode = SelectionMode.None;
      ArrowsType = ArrowIconsType.AddingHorizontally;
    }

    #endregion
    #region Properties

    /// <summary>
    /// Gets or sets the background color for the control.
    /// </summary>
    /// <value><see cref="System.Drawing.Color"/> value.</value>
    [Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
    public override System.Drawing.Color BackColor
    {
      get {return base.BackColor;}
      set {base.BackColor = value;}
    }

    /// <summary>
    /// Gets or sets the foreground color for the control.
    /// </summary>
    /// <value><see cref="System.Drawing.Color"/> value.</value>
    [Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
    public override System.Drawing.Color ForeColor
    {
      get {return base.ForeColor;}
      set {base.ForeColor = value;}
    }

    /// <summary>
    /// Gets or sets the type of arrows to display.
    /// </summary>
    [Category ("ZalsaNia"), Description ("Gets or sets the type of arrows to display."), DefaultValue (ArrowIconsType.AddingHorizontally)]
    public ArrowIconsType ArrowsType
    {
      get {return arrowsType;}
      set
      {
        if (arrowsType == value)
          return;

        arrowsType = value;
        UpdateArrowsType ();
      }
    }

    /// <summary>
    /// Tells or sets whether the left or top arrow is enabled.
    /// </summary>
    /// <value>bool value</value>
    [Category ("ZalsaNia"), Description ("Tells or sets whether the left or top arrow is enabled."), DefaultValue (true)]
    public bool FirstArrowEnabled
    {
      // These read the items directly, so they assume the two arrows already exist, which the
      // constructor ensures by setting ArrowsType.
      get {return Items[0].Enabled;}
      set {Items[0].Enabled = value;}
    }

    /// <summary>
    /// Tells or sets whether the right or bottom arrow is enabled.
    /// </summary>
    /// <value>bool value</value>
    [Category ("ZalsaNia"), Description ("Tells or sets whether the right or bottom arrow is enabled."), DefaultValue (true)]
    public bool SecondArrowEnabled
    {
      get {return Items[1].Enabled;}
      set {Items[1].Enabled = value;}
    }

    /// <summary>
    /// Gets or sets the size of each bitmap in the style
    /// </summary>
    /// <value>The size to use for each icon.</value>
    public override BitmapSize BitmapSize
    {
      get {return base.BitmapSize;}
      set
      {
        // Unchanged sizes are skipped because rebuilding recreates both icons.
        if (base.BitmapSize == value)
          return;
        
        base.BitmapSize = value;
        UpdateArrowsType ();
      }
    }

    
    /// <summary>
    /// The first arrow tool tip text.
    /// </summary>
    public string FirstArrowToolTip
    {
      get {return firstArrowToolTip;}
      set
      {
        // Any tool tip change rebuilds both arrows, as items are recreated with their tips.
        firstArrowToolTip = value;
        UpdateArrowsType ();
      }
    }

    /// <inheritdoc cref="FirstArrowToolTip"/>.
    public string SecondArrowToolTip
    {
      get {return secondArrowToolTip;}
      set
      {
        secondArrowToolTip = value;
        UpdateArrowsType ();
      }
    }

    /// <inheritdoc/>
    [Browsable (false), EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
    public new IconsBarLayoutStyle LayoutStyle
    {
      get {return base.LayoutStyle;}
      set {base.LayoutStyle = value;}
    }

    #endregion

    #region

    /// <summary>
    /// Updates the arrows depending on the arrows type.
    /// </summary>
    public void UpdateArrowsType ()
    {
      // Selection is cleared before the items are removed so it cannot point at a removed item.
      SelectedIndex = -1;
      bool oldEnabled = true;
      bool newEnabled = true;
      // Enabled states are kept across the rebuild only when exactly two items exist; otherwise
      // both arrows start enabled.
      if (Items.Count == 2)
      {
        oldEnabled = Items[0].Enabled;
        newEnabled = Items[1].Enabled;
      }
      Items.Clear ();

      Size size = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize (BitmapSize, false);

      switch (arrowsType)
      {
        case ArrowIconsType.MovingHorizontally:
          LayoutStyle = IconsBarLayoutStyle.Horizontal;
          // Horizontal moving reuses the vertical arrow images turned a quarter turn.
          System.Drawing.Bitmap arrowBitmap = Resources.GetDownArrowIcon (size).ToBitmap ();
          arrowBitmap.RotateFlip (RotateFlipType.Rotate90FlipNone);
          // An empty custom tool tip falls back to the localised default text.
          firstArrow = AddIcon (arrowBitmap, string.IsNullOrEmpty (firstArrowToolTip) ? Resources.Manager.GetString ("Move Left") : firstArrowToolTip);
          arrowBitmap = Resources.GetUpArrowIcon (size).ToBitmap ();
          arrowBitmap.RotateFlip (RotateFlipType.Rotate90FlipNone);
          secondArrow = AddIcon (arrowBitmap, string.IsNullOrEmpty (secondArrowToolTip) ? Resources.Manager.GetString ("Move Right") : secondArrowToolTip);
          break;
        case ArrowIconsType.MovingVertically:
          LayoutStyle = IconsBarLayoutStyle.Vertical;
          firstArrow = AddIcon (Resources.GetUpArrowIcon (size).ToBitmap (), string.IsNullOrEmpty (firstArrowToolTip) ? Resources.Manager.GetString ("Move Up") : firstArrowToolTip);
          secondArrow = AddIcon (Resources.GetDownArrowIcon (size).ToBitmap (), string.IsNullOrEmpty (secondArrowToolTip) ? Resources.Manager.GetString ("Move Down") : secondArrowToolTip);
          break;
        case ArrowIconsType.AddingHorizontally:
          // Adding horizontally stacks its left and right arrows vertically, while the vertical
          // modes lay them out horizontally.
          LayoutStyle = IconsBarLayoutStyle.Vertical;
          firstArrow = AddIcon (Resources.GetRightArrowIcon (size).ToBitmap (), string.IsNullOrEmpty (firstArrowToolTip) ? Resources.Manager.GetString ("Add") : firstArrowToolTip);
          secondArrow = AddIcon (Resources.GetLeftArrowIcon (size).ToBitmap (), string.IsNullOrEmpty (secondArrowToolTip) ? Resources.Manager.GetString ("Remove") : secondArrowToolTip);
          break;
        case ArrowIconsType.AddingVertically:
          LayoutStyle = IconsBarLayoutStyle.Horizontal;
          arrowBitmap = Resources.GetRightArrowIcon (size).ToBitmap ();
          arrowBitmap.RotateFlip (RotateFlipType.Rotate90FlipNone);
          firstArrow = AddIcon (arrowBitmap, string.IsNullOrEmpty (firstArrowToolTip) ? Resources.Manager.GetString ("Add") : firstArrowToolTip);
          arrowBitmap = Resources.GetLeftArrowIcon (size).ToBitmap ();
          arrowBitmap.RotateFlip (RotateFlipType.Rotate90FlipNone);
          secondArrow = AddIcon (arrowBitmap, string.IsNullOrEmpty (secondArrowToolTip) ? Resources.Manager.GetString ("Remove") : secondArrowToolTip);
          break;
        default:
          throw new NotSupportedException ();
      }
      firstArrow.Enabled = oldEnabled;
      secondArrow.Enabled = newEnabled;
      // Handlers are attached to the newly created items, so each rebuild wires them once.
      firstArrow.Click += new EventHandler(firstArrow_Click);
      secondArrow.Click += new EventHandler(secondArrow_Click);
    }

    private void firstArrow_Click (object sender, EventArgs e)
    {
      OnFirstArrowClicked (e);
    }

    private void secondArrow_Click (object sender, EventArgs e)
    {
      OnSecondArrowClicked (e);
    }
 
    #endregion
    #region Events

    /// <summary>
    /// This event is raised when the left or top arrow has been clicked.
    /// </summary>
    [Category ("ZalsaNia"), Description ("This event is raised when the left or top arrow has been clicked.")]
    public event EventHandler FirstArrowClicked;
    
    /// <summary>
    /// This event is raised when the right or bottom arrow has been clicked.
    /// </summary>
    [Category ("ZalsaNia"), Description ("This event is raised when the right or bottom arrow has been clicked.")]
    public event EventHandler SecondArrowClicked;
    
    private void OnFirstArrowClicked (EventArgs e)
    {
      if (FirstArrowClicked != null)
        FirstArrowClicked (this, e);
    }

    private void OnSecondArrowClicked (EventArgs e)
    {
      if (SecondArrowClicked != null)
        SecondArrowClicked (this, e);
    }

    #endregion
  }
}
