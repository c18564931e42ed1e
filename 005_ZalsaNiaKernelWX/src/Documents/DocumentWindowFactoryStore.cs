namespace ZalsaNia.Kernel.WX.Documents
{
  using System.Collections.Generic;
  using ZalsaNia.Kernel.SX;
  using ZalsaNia.Kernel.TX.Documents;

  /// <summary>
  /// This is a static class which manages a list of DocumentWindowFactory
  /// </summary>
  public static class DocumentWindowFactoryStore
  {
    #region Attributes
    /// <summary>
    /// Shared by the whole application; at most one factory per file extension.
    /// </summary>
    private static List<DocumentWindowFactory> factories = new List<DocumentWindowFactory>();
    private static bool sorted;
    #endregion

    #region Operations

    /// <summary>
    /// Add a new factory to the factory list if the factory is not already in the list
    /// </summary>
    /// <param name="inFactory">the DocumentWindowFactory to add</param>
    public static void AddFactory(DocumentWindowFactory inFactory)
    {
      // Search if inFactory is already in the factory list
      DocumentWindowFactory oldFactory = SearchFactory(inFactory.DocumentFactory.FileExtension);
      if (oldFactory != null)
      {
        if (oldFactory.IsReplacement)
          return;

        if (!inFactory.IsReplacement)
          throw new System.Exception("Document window factory for " + inFactory.DocumentFactory.FriendlyClassName +
            " is already in store.");

        int index = factories.IndexOf(oldFactory);
        factories[index] = inFactory;
      }
      else       // If it isn't in the list then add it
      {
        factories.Add(inFactory);
        sorted = false;
      }
    }

    /// <summary>
    /// Search in the factory list for the factory which can be used to create documents with
    /// the extension "inExtension"
    /// </summary>
    /// <param name="inExtension">the extension of a document</param>
    /// <returns>the DocumentWindowFactory the user looks for if found in the list or null if it can't be found</returns>
    public static DocumentWindowFactory SearchFactory(string inExtension)
    {
      // Linear scan with exact, case-sensitive extension matching; the first match wins.
      foreach (DocumentWindowFactory documentWindowFactory in factories)
      {
        if (documentWindowFactory.DocumentFactory.FileExtension == inExtension)
          return documentWindowFactory;
      }
      return null;
    }

    public static DocumentWindowFactory SearchFactoryFromTypeFullName(string inTypeFullName)
    {
      foreach (DocumentWindowFactory documentWindowFactory in factories)
      {
        if (documentWindowFactory.GetType().FullName == inTypeFullName)
          return documentWindowFactory;
      }
      return null;
    } 
    #endregion

    #region Properties

    /// <summary>
    /// Gets the list of factories
    /// </summary>
    public static IEnumerable<DocumentWindowFactory> Factories
    {
      get
      {
        if (!DocumentWindowFactoryStore.sorted)
        {
          DocumentWindowFactoryStore.factories.Sort(CompareDocumentWindowFactory);
          DocumentWindowFactoryStore.sorted = true;
        }

        foreach (DocumentWindowFactory documentWindowFactory in factories)
          yield return documentWindowFactory;
      }
    }

    /// <summary>
    /// Two common factories are ordered by Priority (lower first, default 1000). Two non-common
    /// factories are ordered by friendly name. A mixed pair is ordered by the DocumentUse enum
    /// value.
    /// </summary>
    private static int CompareDocumentWindowFactory(DocumentWindowFactory x, DocumentWindowFactory y)
    {
      if (x.Use == DocumentUse.Common && y.Use == DocumentUse.Common)
        return x.Priority.CompareTo(y.Priority);

      if (x.Use != DocumentUse.Common && y.Use != DocumentUse.Common)
        return x.DocumentFactory.FriendlyClassName.CompareTo(y.DocumentFactory.FriendlyClassName);

      return x.Use - y.Use;
    }
    #endregion

    public static int FactoriesCount => factories.Count;

    /// <summary>
    /// Checks whether a document with the given extension can be created
    /// </summary>
    /// <param name="inExtension">the extension of a document</param>
    /// <returns>true if a factory exists for the extension and its license is valid</returns>
    public static bool CanCreateDocument(string inExtension)
    {
      DocumentWindowFactory documentWindowFactory = SearchFactory(inExtension);
      if (documentWindowFactory == null)
        return false;

      if (!documentWindowFactory.IsLicenseValid())
        return false;

      return true;
    }
  }
}
