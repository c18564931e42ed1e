namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Members start at 1, so default(DocumentClosureType), which is 0, matches no named value. Check
  /// for it before using an unset value.
  /// </summary>
  public enum DocumentClosureType : byte
  {
    /// <summary>
    /// Ask for saving document.
    /// </summary>
    AskForSaving = 1,
    /// <summary>
    /// Save document without asking.
    /// </summary>
    Save = 2,
    /// <summary>
    /// Do not save document.
    /// </summary>
    NoSave = 3,
    /// <summary>
    /// Close document window only.
    /// </summary>
    WindowOnly = 4,

    /// <summary>
    /// Ask for saving document (name other code uses).
    /// </summary>
    Normal = AskForSaving,
    /// <summary>
    /// Close document because the main window closes.
    /// </summary>
    MainWindowClosing = 5,
    /// <summary>
    /// Close document because it is deleted.
    /// </summary>
    DocumentDeleting = 6
  }
}
