/*
 * Holds the settings used when printing: page margins, print offsets, five line widths, five dash
 * patterns, a line-cap style and a filter name. Every instance starts from millimetre defaults,
 * and the static Default instance keeps those defaults as the reference values. LoadFromConfig
 * reads each setting from a configuration folder chosen by this type and a caller-given name, and
 * falls back to Default's value when a key is absent. SaveInConfig writes each setting back as
 * invariant-culture text next to Default's text. Dash patterns are kept as private arrays that are
 * only replaced whole, and both reading and writing convert through comma-separated strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.TX.Units;
using Config = ZalsaNia.Kernel.SX.Config;

namespace ZalsaNia.Kernel.WX.Printing
{
  // Config du PrintDocument.
  public sealed class PrinterConfiguration
  {
    // Constructeur.
    public PrinterConfiguration()
    {
      // Filling every field here matters for more than new instances: the static Default instance
      // is built through this same constructor, so the values set below are the fallbacks
      // LoadFromConfig uses and the reference values SaveInConfig writes next to the current ones.
      SetDefaultValues();
    }

    // Marge gauche.
    public Real LeftMargin
    {
      get
      {
        return leftMargin;
      }
      set
      {
        leftMargin = value;
      }
    }

    // Marge droite.
    public Real RightMargin
    {
      get
      {
        return rightMargin;
      }
      set
      {
        rightMargin = value;
      }
    }

    // Marge haute.
    public Real TopMargin
    {
      get
      {
        return topMargin;
      }
      set
      {
        topMargin = value;
      }
    }

    // Marge basse.
    public Real BottomMargin
    {
      get
      {
        return bottomMargin;
      }
      set
      {
        bottomMargin = value;
      }
    }

    // Offset horizontal.
    public Real HorizontalOffset
    {
      get
      {
        return horizontalOffset;
      }
      set
      {
        horizontalOffset = value;
      }
    }

    // Offset vertical.
    public Real VerticalOffset
    {
      get
      {
        return verticalOffset;
      }
      set
      {
        verticalOffset = value;
      }
    }

    // Largeur des traits fins.
    public Real ThinLineWidth
    {
      get
      {
        return thinLineWidth;
      }
      set
      {
        thinLineWidth = value;
      }
    }

    // Largeur des traits intermédiaires fins.
    public Real MediumThinLineWidth
    {
      get
      {
        return mediumThinLineWidth;
      }
      set
      {
        mediumThinLineWidth = value;
      }
    }

    // Largeur des traits intermédiaires.
    public Real MediumLineWidth
    {
      get
      {
        return mediumLineWidth;
      }
      set
      {
        mediumLineWidth = value;
      }
    }

    // Largeur des traits épais.
    public Real ThickLineWidth
    {
      get
      {
        return thickLineWidth;
      }
      set
      {
        thickLineWidth = value;
      }
    }

    // Largeur des traits très épais.
    public Real ExtraThickLineWidth
    {
      get
      {
        return extraThickLineWidth;
      }
      set
      {
        extraThickLineWidth = value;
      }
    }

    // Longueurs des dashes pour les tirets simples.
    public ICollection<Real> DashPatternDash
    {
      get
      {
        // A new wrapper is created on each read around whatever array is stored at that moment, so
        // callers never get the private array itself.
        return new ReadOnlyCollectionAdapter<Real>( dashPatternDash );
      }
      set
      {
        // The incoming collection is copied into a freshly sized array rather than kept, so later
        // changes to the caller's collection do not reach this instance; a null value throws when
        // Count is read.
        dashPatternDash = new Real[ value.Count ];
        value.CopyTo( dashPatternDash, 0 );
      }
    }

    // Longueurs des dashes pour les tirets simples pointillés.
    public ICollection<Real> DashPatternDot
    {
      get
      {
        return new ReadOnlyCollectionAdapter<Real>( dashPatternDot );
      }
      set
      {
        // Same copy-on-set rule as DashPatternDash: the stored array is replaced, never filled
        // from outside.
        dashPatternDot = new Real[ value.Count ];
        value.CopyTo( dashPatternDot, 0 );
      }
    }

    // Longueurs des dashes pour les tirets doubles.
    public ICollection<Real> DashPatternDashDot
    {
      get
      {
        return new ReadOnlyCollectionAdapter<Real>( dashPatternDashDot );
      }
      set
      {
        dashPatternDashDot = new Real[ value.Count ];
        value.CopyTo( dashPatternDashDot, 0 );
      }
    }

    // Longueurs des dashes pour les tirets doubles pointillés.
    public ICollection<Real> DashPatternDashDotDot
    {
      get
      {
        return new ReadOnlyCollectionAdapter<Real>( dashPatternDashDotDot );
      }
      set
      {
        dashPatternDashDotDot = new Real[ value.Count ];
        value.CopyTo( dashPatternDashDotDot, 0 );
      }
    }

    // Longueurs des dashes pour les tirets interrompus.
    public ICollection<Real> DashPatternShortDash
    {
      get
      {
        return new ReadOnlyCollectionAdapter<Real>( dashPatternShortDash );
      }
      set
      {
        dashPatternShortDash = new Real[ value.Count ];
        value.CopyTo( dashPatternShortDash, 0 );
      }
    }

    // Type bouchon pour les fins de dashes.
    public LineCapType LineCap
    {
      get
      {
        return lineCap;
      }
      set
      {
        lineCap = value;
      }
    }

    // PrintingFilterName.
    public string PrintingFilterName
    {
      get
      {
        return printingFilterName;
      }
      set
      {
        // A null assignment is stored as an empty string, so this property never returns null.
        printingFilterName = value ?? string.Empty;
      }
    }

    // Affecte les valeurs par défaut.
    private void SetDefaultValues()
    {
      // Margins default to 10 mm each and both offsets to 0 mm. Line widths rise from 0.25 mm
      // through 0.35, 0.5 and 1 mm up to 2 mm.
      leftMargin = new Real( 10, LengthUnits.Millimeter );
      rightMargin = new Real( 10, LengthUnits.Millimeter );
      topMargin = new Real( 10, LengthUnits.Millimeter );
      bottomMargin = new Real( 10, LengthUnits.Millimeter );
      horizontalOffset = new Real( 0, LengthUnits.Millimeter );
      verticalOffset = new Real( 0, LengthUnits.Millimeter );
      thinLineWidth = new Real( 0.25, LengthUnits.Millimeter );
      mediumThinLineWidth = new Real( 0.35, LengthUnits.Millimeter );
      mediumLineWidth = new Real( 0.500, LengthUnits.Millimeter );
      thickLineWidth = new Real( 1, LengthUnits.Millimeter );
      extraThickLineWidth = new Real( 2, LengthUnits.Millimeter );
      // Each pattern is an ordered list of lengths, all in millimetres: two entries here (4 then
      // 2), four for DashDot, six for DashDotDot.
      dashPatternDash = new Real[] { new Real( 4, LengthUnits.Millimeter ),
                                           new Real( 2, LengthUnits.Millimeter ) };
      dashPatternDot = new Real[] { new Real( 2, LengthUnits.Millimeter ),
                                          new Real( 1, LengthUnits.Millimeter ) };
      dashPatternDashDot = new Real[] { new Real( 10, LengthUnits.Millimeter ),
                                              new Real( 1, LengthUnits.Millimeter ),
                                              new Real( 2, LengthUnits.Millimeter ),
                                              new Real( 1, LengthUnits.Millimeter ) };
      dashPatternDashDotDot = new Real[] { new Real( 8, LengthUnits.Millimeter ),
                                                 new Real( 1, LengthUnits.Millimeter ),
                                                 new Real( 2, LengthUnits.Millimeter ),
                                                 new Real( 1, LengthUnits.Millimeter ),
                                                 new Real( 2, LengthUnits.Millimeter ),
                                                 new Real( 1, LengthUnits.Millimeter ) };
      dashPatternShortDash = new Real[] { new Real( 2, LengthUnits.Millimeter ),
                                                new Real( 2, LengthUnits.Millimeter ) };
      lineCap = LineCapType.Round;
      printingFilterName = string.Empty;
    }

    // Load from config.
    public void LoadFromConfig( String inName )
    {
      // The configuration is located by this object's runtime type together with inName, so
      // different names keep separate stored settings.
      Type objType = GetType();

      // GetFolderStringValue is given null as its fallback, so a missing key reaches ParseLength
      // as null and the value from Default is used instead.
      LeftMargin = ParseLength( Config.GetFolderStringValue( objType, inName, "LeftMargin", null ), PrinterConfiguration.Default.LeftMargin );
      RightMargin = ParseLength( Config.GetFolderStringValue( objType, inName, "RightMargin", null ), PrinterConfiguration.Default.RightMargin );
      TopMargin = ParseLength( Config.GetFolderStringValue( objType, inName, "TopMargin", null ), PrinterConfiguration.Default.TopMargin );
      BottomMargin = ParseLength( Config.GetFolderStringValue( objType, inName, "BottomMargin", null ), PrinterConfiguration.Default.BottomMargin );
      HorizontalOffset = ParseLength( Config.GetFolderStringValue( objType, inName, "HorizontalOffset", null ), PrinterConfiguration.Default.HorizontalOffset );
      VerticalOffset = ParseLength( Config.GetFolderStringValue( objType, inName, "VerticalOffset", null ), PrinterConfiguration.Default.VerticalOffset );
      ThinLineWidth = ParseLength( Config.GetFolderStringValue( objType, inName, "ThinLineWidth", null ), PrinterConfiguration.Default.ThinLineWidth );
      MediumThinLineWidth = ParseLength( Config.GetFolderStringValue( objType, inName, "MediumThinLineWidth", null ), PrinterConfiguration.Default.MediumThinLineWidth );
      MediumLineWidth = ParseLength( Config.GetFolderStringValue( objType, inName, "MediumLineWidth", null ), PrinterConfiguration.Default.MediumLineWidth );
      ThickLineWidth = ParseLength( Config.GetFolderStringValue( objType, inName, "ThickLineWidth", null ), PrinterConfiguration.Default.ThickLineWidth );
      ExtraThickLineWidth = ParseLength( Config.GetFolderStringValue( objType, inName, "ExtraThickLineWidth", null ), PrinterConfiguration.Default.ExtraThickLineWidth );
      // The fallback is Default's private array itself, but assigning it through the property
      // setter copies it, so this instance never shares Default's array.
      DashPatternDash = ParseDashString( Config.GetFolderStringValue( objType, inName, "DashPatternDash", null ), PrinterConfiguration.Default.dashPatternDash );
      DashPatternDot = ParseDashString( Config.GetFolderStringValue( objType, inName, "DashPatternDot", null ), PrinterConfiguration.Default.dashPatternDot );
      DashPatternDashDot = ParseDashString( Config.GetFolderStringValue( objType, inName, "DashPatternDashDot", null ), PrinterConfiguration.Default.dashPatternDashDot );
      DashPatternDashDotDot = ParseDashString( Config.GetFolderStringValue( objType, inName, "DashPatternDashDotDot", null ), PrinterConfiguration.Default.dashPatternDashDotDot );
      DashPatternShortDash = ParseDashString( Config.GetFolderStringValue( objType, inName, "DashPatternShortDash", null ), PrinterConfiguration.Default.dashPatternShortDash );
      // The stored integer goes through a byte before the enum cast, so only its low 8 bits count
      // under the default unchecked context; for example 257 would become 1.
      LineCap = (LineCapType)(byte)Config.GetFolderIntValue( objType, inName, "LineCap", (int)PrinterConfiguration.Default.LineCap );
      // Falls back to an empty string when the key is missing; the setter would also turn a null
      // into an empty string.
      PrintingFilterName = Config.GetFolderStringValue( objType, inName, "PrintingFilterName", String.Empty );
    }

    // Save in config.
    public void SaveInConfig( String inName )
    {
      Type objType = GetType();

      // Both the default and the current value are rendered with InvariantCulture, the same
      // culture ParseLength uses to read them back, so the text does not depend on the user's
      // locale.
      Config.SetFolderStringValue( objType, inName, "LeftMargin", PrinterConfiguration.Default.LeftMargin.ToString( CultureInfo.InvariantCulture ), leftMargin.ToString( CultureInfo.InvariantCulture ), false, true );
      Config.SetFolderStringValue( objType, inName, "RightMargin", PrinterConfiguration.Default.RightMargin.ToString( CultureInfo.InvariantCulture ), rightMargin.ToString( CultureInfo.InvariantCulture ), false, true );
      Config.SetFolderStringValue( objType, inName, "TopMargin", PrinterConfiguration.Default.TopMargin.ToString( CultureInfo.InvariantCulture ), topMargin.ToString( CultureInfo.InvariantCulture ), false, true );
      Config.SetFolderStringValue( objType, inName, "BottomMargin", PrinterConfiguration.Default.BottomMargin.ToString( CultureInfo.InvariantCulture ), bottomMargin.ToString( CultureInfo.InvariantCulture ), false, true );

      Config.SetFolderStringValue( objType, inName, "HorizontalOffset", PrinterConfiguration.Default.HorizontalOffset.ToString( CultureInfo.InvariantCulture ), horizontalOffset.ToString( CultureInfo.InvariantCulture ), false, true );
      Config.SetFolderStringValue( objType, inName, "VerticalOffset", PrinterConfiguration.Default.VerticalOffset.ToString( CultureInfo.InvariantCulture ), verticalOffset.ToString( CultureInfo.InvariantCulture ), false, true );

      Config.SetFolderStringValue( objType, inName, "ThinLineWidth", PrinterConfiguration.Default.ThinLineWidth.ToString( CultureInfo.InvariantCulture ), thinLineWidth.ToString( CultureInfo.InvariantCulture ), false, true );
      Config.SetFolderStringValue( objType, inName, "MediumThinLineWidth", PrinterConfiguration.Default.MediumThinLineWidth.ToString( CultureInfo.InvariantCulture ), mediumThinLineWidth.ToString( CultureInfo.InvariantCulture ), false, true );
      Config.SetFolderStringValue( objType, inName, "MediumLineWidth", PrinterConfiguration.Default.MediumLineWidth.ToString( CultureInfo.InvariantCulture ), mediumLineWidth.ToString( CultureInfo.InvariantCulture ), false, true );
      Config.SetFolderStringValue( objType, inName, "ThickLineWidth", PrinterConfiguration.Default.ThickLineWidth.ToString( CultureInfo.InvariantCulture ), thickLineWidth.ToString( CultureInfo.InvariantCulture ), false, true );
      Config.SetFolderStringValue( objType, inName, "ExtraThickLineWidth", PrinterConfiguration.Default.ExtraThickLineWidth.ToString( CultureInfo.InvariantCulture ), extraThickLineWidth.ToString( CultureInfo.InvariantCulture ), false, true );
      // Dash patterns are saved as comma-separated text from GetDashString, the format
      // ParseDashString splits when loading.
      Config.SetFolderStringValue( objType, inName, "DashPatternDash", GetDashString( PrinterConfiguration.Default.dashPatternDash ), GetDashString( dashPatternDash ), false, true );
      Config.SetFolderStringValue( objType, inName, "DashPatternDot", GetDashString( PrinterConfiguration.Default.dashPatternDot ), GetDashString( dashPatternDot ), false, true );
      Config.SetFolderStringValue( objType, inName, "DashPatternDashDot", GetDashString( PrinterConfiguration.Default.dashPatternDashDot ), GetDashString( dashPatternDashDot ), false, true );
      Config.SetFolderStringValue( objType, inName, "DashPatternDashDotDot", GetDashString( PrinterConfiguration.Default.dashPatternDashDotDot ), GetDashString( dashPatternDashDotDot ), false, true );
      Config.SetFolderStringValue( objType, inName, "DashPatternShortDash", GetDashString( PrinterConfiguration.Default.dashPatternShortDash ), GetDashString( dashPatternShortDash ), false, true );
      // Only LineCap is written as an integer and without a default value, which matches the
      // integer read in LoadFromConfig.
      Config.SetFolderIntValue( objType, inName, "LineCap", (int)LineCap, false, true );
      // The filter name is saved with an empty string as its default, the same fallback
      // LoadFromConfig uses.
      Config.SetFolderStringValue( objType, inName, "PrintingFilterName", String.Empty, PrintingFilterName, false, true );
    }

    // Round margin considering double imprecision.
    private static Real RoundMarginSize( double inValue, UnitFormat inFormat )
    {
      double value = inValue;

      Unit unit = inFormat.UnitId.GetUnit();
      if( unit != null && !unit.IsImperial )
        value = Math.Round( inValue / 0.00025 ) * 0.00025;

      return new Real( value, inFormat );
    }

    // Returns the string of a dash.
    private static string GetDashString( Real[] inDash )
    {
      // An empty pattern returns early, because the trailing-comma removal below would otherwise
      // set a negative length and throw.
      if( inDash.Length == 0 )
      {
        return String.Empty;
      }
      else
      {
        StringBuilder builder = new StringBuilder();
        // Each length is written with InvariantCulture, so a locale's decimal comma cannot mix
        // with the separator commas.
        foreach( Real real in inDash )
        {
          builder.Append( real.ToString( CultureInfo.InvariantCulture ) );
          builder.Append( "," );
        }
        // Every item is followed by a comma, so the last one is dropped: items a and b build
        // "a,b," and end as "a,b".
        --builder.Length;
        return builder.ToString();
      }
    }

    /// <summary>
    /// Turns config text into a length, returning inDefault only when the text is null; any other
    /// text, empty or not, is handed to the parser.
    /// </summary>
    private static Real ParseLength( string inText, Real inDefault )
    {
      if( inText == null )
        return inDefault;

      UnitFormat format = new UnitFormat();
      int index = 0;
      // Parsing starts at index 0, uses the invariant culture and the length unit type, and passes
      // the millimetre unit index. The parsed number and the format it filled in then build the
      // returned Real.
      Double value = format.Parse( CultureInfo.InvariantCulture, UnitType.Length, ZalsaNia.Kernel.TX.Units.LengthUnits.Millimeter.Index, inText, ref index );
      return new Real( value, format );
    }

    private static ICollection<Real> ParseDashString( string inText, Real[] inDefaultDash )
    {
      // A missing, empty or whitespace-only entry returns the default array as it is; the caller's
      // property setter copies it.
      if( inText == null || String.IsNullOrWhiteSpace( inText ) )
        return inDefaultDash;

      // Text such as "a,b,c" gives three pieces, each parsed on its own by ParseLength. An empty
      // piece between two commas is still passed to the parser rather than skipped.
      String[] dashStrings = inText.Split( new Char[] { ',' } );
      System.Collections.Generic.List<Real> dashStore = new System.Collections.Generic.List<Real>( dashStrings.Length );
      foreach( String dashString in dashStrings )
        dashStore.Add( ParseLength( dashString, new Real( 0.0, ZalsaNia.Kernel.TX.Units.LengthUnits.Millimeter ) ) );

      // A List is returned rather than an array; the dash property setters copy it into a new
      // array of the same count.
      return dashStore;
    }

    // Valeurs par défaut.
    public static readonly PrinterConfiguration Default = new PrinterConfiguration();

    /// <summary>
    /// Fields backing the public properties, all set by SetDefaultValues in the constructor and
    /// afterwards only through the property setters or LoadFromConfig.
    /// </summary>
    private Real leftMargin;

    private Real rightMargin;

    private Real topMargin;

    private Real bottomMargin;

    private Real horizontalOffset;

    private Real verticalOffset;

    private Real thinLineWidth;

    private Real mediumThinLineWidth;

    private Real mediumLineWidth;

    private Real thickLineWidth;

    private Real extraThickLineWidth;

    /// <summary>
    /// Pattern arrays are only ever replaced by new arrays from SetDefaultValues or a setter, and
    /// Default's arrays are passed to GetDashString and ParseDashString only to be read or copied.
    /// </summary>
    private Real[] dashPatternDash;

    private Real[] dashPatternDot;

    private Real[] dashPatternDashDot;

    private Real[] dashPatternDashDotDot;

    private Real[] dashPatternShortDash;

    /// <summary>
    /// Stored as the enum but saved and loaded as an integer passed through a byte, so only values
    /// that fit in 8 bits survive a round trip unchanged.
    /// </summary>
    private LineCapType lineCap;

    /// <summary>
    /// Kept non-null by the property setter and by SetDefaultValues.
    /// </summary>
    private string printingFilterName;
  }
}
