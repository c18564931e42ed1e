/*
 * Declares the contract for an object that exposes its child folders, document items and other
 * objects as enumerable collections, and that lets callers add folders or items, copy an item and
 * rename the object, with every new name given as a LocalizableString.
 */
using System.Collections.Generic;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Pdm {
  public interface INodeObject: IPdmObject, IPdmAbstractObject {
   #region Get attributes
    IEnumerable<IFolder> Folders { get; }
    IEnumerable<IDocumentItem> DocumentItems { get; }
    IEnumerable<IDocumentItem> GetDeepDocumentItems();
    IEnumerable<IPdmObject> Objects { get; }
    IEnumerable<IPdmObject> AllObjects { get; }
    bool IsContentModifiable { get; }
    bool HasChildNodes { get; }
   #endregion Get attributes

   #region Get services
   #endregion Get services

   #region Do services
    IFolder AddFolder(LocalizableString inName);
    /// <summary>
    /// Overload with an explicit save flag; the one-argument form takes no such flag and leaves
    /// that choice to the implementation.
    /// </summary>
    IFolder AddFolder(LocalizableString inName, bool inSave);
    IDocumentItem AddItem(LocalizableString inName, IDocument inDocument, bool inSave);
    IDocumentItem CopyItem(LocalizableString inName, IDocumentItem inOriginal);
    void Rename(LocalizableString inName, bool inCheckIn);
   #endregion Do services

   #region Events
   #endregion Events

  }
}
