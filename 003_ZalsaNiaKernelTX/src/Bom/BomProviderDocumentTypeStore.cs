/*
 * Keeps one process-wide set of file extensions whose documents are declared as bom providers. An
 * extension is declared directly or through a factory's FileExtension, must start with a dot and
 * may be declared only once. Membership is ordinal, so ".abc" and ".ABC" are separate entries,
 * while the factory lookup used when enumerating factories ignores case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Bom
{
  /// <summary>
  /// Stores all the doucments type declared as bom provider.
  /// </summary>
  /// <remarks>
  /// This class is declared static so that it is the same for all ZalsaNia threads.
  /// </remarks>
  public static class BomProviderDocumentTypeStore
  {
    #region Static methodes

    public static int BomProviderDocumentTypeFileExtensionCount
    {
      get
      {
        return bomProviderDocumentTypeFileExtensions.Count;
      }
    }

    public static IEnumerable<string> BomProviderDocumentTypeFileExtensions
    {
      get { return bomProviderDocumentTypeFileExtensions; }
    }

    public static IEnumerable<IDocumentFactory> BomProviderDocumentFactories
    {

      get
      {
        // Lazy: factories are looked up on every enumeration. SearchFactory returns the default
        // factory when no factory has the extension, so an unmatched extension yields the default
        // factory if one is set and is skipped only when none is.
        foreach (string bomProviderDocumentTypeFileExtension in bomProviderDocumentTypeFileExtensions)
        {
          IDocumentFactory bomProviderDocumentFactory = DocumentFactoryStore.SearchFactory(bomProviderDocumentTypeFileExtension);
          if (bomProviderDocumentFactory != null)
            yield return bomProviderDocumentFactory;
        }
      }
    }
    public static void DeclareBomProviderDocumentType(IDocumentFactory inDocumentFactory)
    {
      if (inDocumentFactory == null)
        throw new ArgumentNullException("inDocumentFactory");

      DeclareBomProviderDocumentType(inDocumentFactory.FileExtension);
    }

    public static void DeclareBomProviderDocumentType(string inFileExtension)
    {
      // A valid extension is non-empty with '.' at index 0: ".part" passes, while "part" and
      // "a.part" throw.
      if (string.IsNullOrEmpty(inFileExtension) || (inFileExtension.IndexOf('.') != 0))
        throw new ArgumentNullException("inFileExtension", "Invalid extension : " + inFileExtension);

      // Set.Add returns false for an extension already present, so declaring the same extension
      // twice throws rather than being ignored.
      if (!bomProviderDocumentTypeFileExtensions.Add(inFileExtension))
        throw new ArgumentException("The extension " + inFileExtension + " is already in store.", "inFileExtension");
    }

    public static bool IsBomProviderDocumentType(IDocumentFactory inDocumentFactory)
    {
      if (inDocumentFactory == null)
        throw new ArgumentNullException("inDocumentFactory");

      return IsBomProviderDocumentType(inDocumentFactory.FileExtension);
    }
    
    public static bool IsBomProviderDocumentType(string inFileExtension)
    {
      return bomProviderDocumentTypeFileExtensions.Contains(inFileExtension);
    }

    #endregion Methodes

    #region Fields

    /// <summary>
    /// The ordinal comparer makes every lookup here exact and case-sensitive.
    /// </summary>
    static Set<string> bomProviderDocumentTypeFileExtensions = new Set<string>(StringComparer.Ordinal);

    #endregion Fields
  }
}
