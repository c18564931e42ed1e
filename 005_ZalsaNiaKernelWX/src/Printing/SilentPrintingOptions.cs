namespace ZalsaNia.Kernel.WX.Printing
{
  // Option de l'impression silencieuse.
  public sealed class SilentPrintingOptions
  {
    // Constructeur.
    public SilentPrintingOptions()
      :
      base()
    {
      // The copy count defaults to 1; the resolution default of 100 comes from its field
      // initializer.
      copyCount = 1;
    }

    // Constructeur à partir d'une option existante.
    public SilentPrintingOptions( SilentPrintingOptions inOriginal )
    {
      // The copy duplicates all four settings, so a later change to one object does not affect the
      // other.
      resolution = inOriginal.resolution;
      copyCount = inOriginal.copyCount;
      collateCopies = inOriginal.collateCopies;
      advancedMasking = inOriginal.advancedMasking;
    }

    // Résolution d'impression en DPI (~= DPP pour le format bucket).
    public int Resolution
    {
      get
      {
        return resolution;
      }
      set
      {
        resolution = value;
      }
    }

    // Nombre de copies.
    public int CopyCount
    {
      get
      {
        return copyCount;
      }
      set
      {
        copyCount = value;
      }
    }

    // Option d'assemblage des copies.
    public bool CollateCopies
    {
      get
      {
        return collateCopies;
      }
      set
      {
        collateCopies = value;
      }
    }

    public bool AdvancedMasking
    {
      get
      {
        return advancedMasking;
      }
      set
      {
        advancedMasking = value;
      }
    }

    /// <summary>
    /// This initializer runs before either constructor body, so the copy constructor then
    /// overwrites it.
    /// </summary>
    private int resolution = 100;

    private int copyCount;

    private bool collateCopies;

    private bool advancedMasking;
  }
}
