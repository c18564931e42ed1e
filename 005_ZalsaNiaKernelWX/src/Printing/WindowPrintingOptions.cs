namespace ZalsaNia.Kernel.WX.Printing
{
  // Fenêtre d'impression.
  public sealed class WindowPrintingOptions : PrintingOptions
  {
    // Constructeur.
    public WindowPrintingOptions( Documents.DocumentWindow inWindow )
    {
      window = inWindow;
    }

    // Constructeur à partir d'une option existante.
    public WindowPrintingOptions( WindowPrintingOptions inOriginal )
      :
      base( inOriginal )
    {
      // The copy refers to the same DocumentWindow instance; the window itself is not duplicated.
      window = inOriginal.window;
    }

    // Fenêtre.
    public Documents.DocumentWindow Window
    {
      get
      {
        return window;
      }
    }

    // Clone des options.
    public override PrintingOptions Clone()
    {
      // Clone keeps the runtime type and the same window reference.
      return new WindowPrintingOptions( this );
    }

    // Opérations additionnelles nécessaires avant impression.
    internal override void SealedInternal()
    {
    }

    private Documents.DocumentWindow window;
  }

}
