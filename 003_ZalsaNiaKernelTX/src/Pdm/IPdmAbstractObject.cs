/*
 * Declares the members shared by PDM objects: reporting client-side state and dirtiness, producing
 * names and text for display, trees, tooltips and editing, and handling an edited string.
 */
using System.Drawing;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Pdm {
  public interface IPdmAbstractObject {
   #region Get attributes
    PdmClientSideObjectState ObjectState { get; }
    bool IsDirty { get; }
    Bitmap PreviewBitmap { get; }
   #endregion Get attributes

   #region Get services
    string GetName();
    string GetLocalizedName();
    void Get();
    string GetTextToEdit();
    /// <summary>
    /// The flag chooses whether a dirty marker is added to the returned text.
    /// </summary>
    string GetTextToDisplay(bool inAddDirtySymbol);
    string GetTreeText();
    string GetTreeTextSuffix(bool inIsUsedInResourceExplorer);
    string GetToolTipText();
   #endregion Get services

   #region Do services
    bool NotifyEditString(out string outErrorMessage);
    bool SetEditedString(string inNewString);
   #endregion Do services

   #region Events
   #endregion Events
  }
}
