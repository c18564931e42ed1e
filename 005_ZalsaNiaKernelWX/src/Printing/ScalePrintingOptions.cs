namespace ZalsaNia.Kernel.WX.Printing
{
  // Mise à l'échelle.
  public sealed class ScalePrintingOptions : PrintingOptions
  {
    // Constructeur.
    public ScalePrintingOptions()
    {
    }

    // Constructeur à partir d'une option existante.
    public ScalePrintingOptions( ScalePrintingOptions inOriginal )
      :
      base( inOriginal )
    {
    }

    // Clone des options.
    public override PrintingOptions Clone()
    {
      // Clone returns a new ScalePrintingOptions built through the copy constructor, so the result
      // has the caller's runtime type.
      return new ScalePrintingOptions( this );
    }

    // Opérations additionnelles nécessaires avant impression.
    internal override void SealedInternal()
    {
    }
  }
}
