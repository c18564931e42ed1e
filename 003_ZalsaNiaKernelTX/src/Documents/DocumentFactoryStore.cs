using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Attributes;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Stores all document factories.
  /// </summary>
  /// <remarks>
  /// This class is declared static so that it is the same for all zalsania threads.
  /// </remarks>
  public static class DocumentFactoryStore
  {
    #region Queries

    /// <summary>
    /// Gets the number of document factory in the store.
    /// </summary>
    public static int FactoryCount { get { return factories.Count; } }

    /// <summary>
    /// Gets the document factories in the store.
    /// </summary>
    public static IEnumerable<IDocumentFactory> Factories
    {
      // Iterates lazily over the live list, so adding a factory while a caller is still
      // enumerating affects that enumeration.
      get
      {
        foreach (IDocumentFactory factory in factories)
        {
          yield return factory;
        }
      }
    }

    /// <summary>
    /// Gets the default document factory in the store.
    /// </summary>
    public static IDocumentFactory DefaultFactory
    {
      set
      {
        defaultFactory = value;
      }
      get
      {
        return defaultFactory;
      }
    }

    /// <summary>
    /// Tries to find a document factory in the store able to manage a document of a given type.
    /// </summary>
    public static IDocumentFactory SearchFactory(Type inType)
    {
      foreach (IDocumentFactory factory in factories)
      {
        if (factory.DocumentType == inType)
          return factory;
      }

      // Falls back to the default factory, so this returns null only when no default has been set.
      return defaultFactory;
    }

    /// <summary>
    /// Finds a document factory in the store able to manage a document of a given type.
    /// </summary>
    /// <remarks>
    /// An exception is raised if no factory has been found.
    /// </remarks>
    public static IDocumentFactory FindFactory(Type inType)
    {
      IDocumentFactory factory = SearchFactory(inType);
      // Null here means no factory matched and no default factory is set.
      if (factory == null)
        throw new Exception("There is no document factory able to manage " + inType.FullName + " documents.");

      return factory;
    }

    /// <summary>
    /// Tries to find a document factory in the store able to manage a document of a type identified by a Globally Unique Identifier.
    /// </summary>
    public static IDocumentFactory SearchFactory(System.Guid inGuid)
    {
      foreach (IDocumentFactory factory in factories)
      {
        // Matches on the GUID of the document type, which AddFactory requires to be declared
        // explicitly.
        if (factory.DocumentType.GUID == inGuid)
          return factory;
      }

      return defaultFactory;
    }

    /// <summary>
    /// Finds a document factory in the store able to manage a document of a type identified by a Globally Unique Identifier.
    /// </summary>
    /// <remarks>
    /// An exception is raised if no factory has been found.
    /// </remarks>
    public static IDocumentFactory FindFactory(System.Guid inGuid)
    {
      IDocumentFactory factory = SearchFactory(inGuid);
      if (factory == null)
        throw new Exception("There is no document factory able to manage " + inGuid.ToString() + " documents.");

      return factory;
    }

    /// <summary>
    /// Tries to find a document factory in the store able to manage a document with a given file extension.
    /// </summary>
    public static IDocumentFactory SearchFactory(string inFileExtension)
    {
      foreach (IDocumentFactory factory in Factories)
      {
        // Extensions match case-insensitively here, so ".PRT" finds a factory registered as
        // ".prt".
        if (StringComparer.InvariantCultureIgnoreCase.Equals(factory.FileExtension, inFileExtension))
          return factory;
      }

      return defaultFactory;
    }

    /// <summary>
    /// Finds a document factory in the store able to manage a document with a given file extension.
    /// </summary>
    /// <remarks>
    /// An exception is raised if no factory has been found.
    /// </remarks>
    public static IDocumentFactory FindFactory(string inFileExtension)
    {
      IDocumentFactory factory = SearchFactory(inFileExtension);

      // Throws an UndoableException rather than a plain Exception, with a translated message
      // naming the extension.
      if (factory == null)
        throw new UndoableException(ZalsaNia.Kernel.SX.String.TranslateAndFormat(Resources.Manager, "The add-in managing files with the extension \"{0}\" is not loaded.", inFileExtension));

      return factory;
    }

    #endregion Queries

    #region Commands

    /// <summary>
    /// Adds a document factory to the store.
    /// </summary>
    /// <remarks>
    /// The factory must support document files with an unique file extension.
    /// </remarks>
    public static void AddFactory(IDocumentFactory inFactory)
    {
      // Checked first so that a type without an explicit GUID is never stored, which keeps lookup
      // by GUID meaningful.
      ZalsaNia.Kernel.SX.Guid.CheckTypeHasExplicitGuidAttribute(inFactory.DocumentType);

      foreach (IDocumentFactory factory in Factories)
      {
        // This duplicate check compares case-sensitively while lookup ignores case, so ".PRT" and
        // ".prt" can both be added, and only the first one added is ever found by extension.
        if (factory.FileExtension == inFactory.FileExtension)
        {
          throw new Exception(string.Format("The types {0} and {1} have the same extension.", factory.DocumentType.FullName, inFactory.DocumentType.FullName));
        }
      }

      factories.Add(inFactory);
    }

    /// <summary>
    /// Loads a document with a factory, and adds it to the document store.
    /// </summary>
    public static IDocument LoadDocument(string inFullName, bool inReadOnly, object inPdmClient)
    {
      // Path.GetExtension keeps the leading dot, for example "a\\b.prt" gives ".prt".
      string fileExtension = Path.GetExtension(inFullName);
      // Throws when no factory handles the extension and no default is set.
      IDocumentFactory factory = FindFactory(fileExtension);
      IDocument document = factory.LoadDocument(inFullName, inReadOnly, inPdmClient);
      // A factory may return null instead of throwing, and that case is turned into an exception
      // here.
      if (document == null)
        throw new Exception("Unable to load that type of file.");

      return document;
    }

    #endregion Commands
   
    #region Helpers.

    /// <summary>
    /// Collects the registered document types that implement an interface type, or derive from a
    /// class type; the given class type itself is never included.
    /// </summary>
    public static ZalsaNia.Kernel.SX.Collections.Generic.List<Type> GetInheritedDocumentTypes(Type inDocumentType)
    {
      ZalsaNia.Kernel.SX.Collections.Generic.List<Type> inheritedDocumentTypes = new ZalsaNia.Kernel.SX.Collections.Generic.List<Type>();
      foreach (IDocumentFactory documentFactory in DocumentFactoryStore.Factories)
      {
        // && binds tighter than ||, so each branch tests the kind of the given type before
        // choosing between IsAssignableFrom and IsSubclassOf.
        if (inDocumentType.IsInterface && inDocumentType.IsAssignableFrom(documentFactory.DocumentType) ||
          !inDocumentType.IsInterface && documentFactory.DocumentType.IsSubclassOf(inDocumentType))
        {
          inheritedDocumentTypes.Add(documentFactory.DocumentType);
        }

      }
      return inheritedDocumentTypes;
    }

    /// <summary>
    /// Gets the PDM class id associated to the document type.
    /// </summary>
    public static PdmClassId GetClassId(IDocumentFactory inDocumentFactory)
    {
      // The tests run in order and the first interface matched wins, so a type implementing
      // several of them gets the earliest id.
      Type documentType = inDocumentFactory.DocumentType;
      
      // GetInterface matches by simple name, so an interface of that name from any namespace
      // counts.
      if(documentType.GetInterface("IFamilyDocument")!=null)
      {
        return PdmClassId.ZalsaNiaModelTable;
      }

      if (documentType.GetInterface("IUserPropertyDocument") != null)
      {
        return PdmClassId.ZalsaNiaModelUserProperty;
      }

      if (documentType.GetInterface("IFunctionDocument") != null)
      {
        return PdmClassId.ZalsaNiaModelFunction;
      }

      if (documentType.GetInterface("IUserEnumerationDocument") != null)
      {
        return PdmClassId.ZalsaNiaModelUserEnumeration;
      }

      if (documentType.GetInterface("IClassificationDocument") != null)
      {
        return PdmClassId.Classification;
      }

      // Document types matching none of the interfaces above get the generic document id.
      return PdmClassId.Document;
    }

    #endregion

    #region Fields

    static DocumentFactoryList factories = new DocumentFactoryList();
    /// <summary>
    /// Stays null until set, and then every Search overload can return null.
    /// </summary>
    static IDocumentFactory defaultFactory = null;

    #endregion Fields
  }
}
