/*
 * Resolves which documentation set to open for a documentation suffix and returns the localized
 * path of prefix plus suffix, or null. GetDocumentationPath first asks the active document
 * window's factory for its prefixes; if that does not settle on one prefix, it falls back to the
 * application's prefixes and may show this dialog. The dialog lists only prefixes that have a
 * localized file and preselects the stored default. On accept, it saves the choice and the always
 * flag in Config under keys derived from the suffix, and later calls read those same keys to skip
 * the dialog.
 */
using System;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Documents;

namespace ZalsaNia.Kernel.WX.Commands
{
  [global::System.Reflection.Obfuscation(Exclude=true)]
  sealed partial class DocumentationChoiceDialog : DialogBox
  {
    private string documentationSuffix;

    public DocumentationChoiceDialog()
    {
      // Required for Windows Form Designer support
      InitializeComponent();
    }

    public DocumentationChoiceDialog(Command inCommand, string inDocumentationSuffix) : base(inCommand)
    {
      // Required for Windows Form Designer support
      InitializeComponent();

      // Save this.
      documentationSuffix = inDocumentationSuffix;

      // Default chosen on an earlier accept; null when nothing is stored yet.
      string DefaultDocumentationPrefix = Config.GetStringValue(typeof(DocumentationChoiceDialog), "Default" + GetDocumentationKey(documentationSuffix), null);

      listBoxDocumentations.SelectionMode = SelectionMode.One;

      foreach(string DocumentationPrefix in Application.GetDocumentationPrefixes())
      {
        string DocumentationPath = Kernel.SX.IO.Path.GetLocalizedDocumentationPath(DocumentationPrefix + inDocumentationSuffix);
        if(DocumentationPath != null)
        {
          listBoxDocumentations.Items.Add(DocumentationPrefix);
          // The stored default is reselected only if its file still exists; otherwise the first
          // entry is selected below.
          if(DefaultDocumentationPrefix == DocumentationPrefix) listBoxDocumentations.SelectedIndex = listBoxDocumentations.Items.Count - 1;
        }
      }

      // Return if there is no documentation (suffix may not apply to any of them or none is present).
      if(listBoxDocumentations.Items.Count == 0) return;

      // If no item is selected select the first one
      if(listBoxDocumentations.SelectedIndex == -1) listBoxDocumentations.SelectedIndex = 0;

      // The handler is attached only when there are entries; the early return above leaves an
      // empty list with no handler.
      listBoxDocumentations.ItemDoubleClick += new IndexEventHandler(listBoxDocumentations_ItemDoubleClick);
    }

    public static string GetDocumentationPath(Command inCommand, string inDocumentationSuffix)
    {
      if(inCommand == null) throw new ArgumentNullException("inCommand");

      string DocumentationPrefix = null;

      // Look in the document window's factory.
      DocumentWindow Window = Application.ActiveDocumentWindow;
      if(Window != null)
      {
        DocumentWindowFactory Factory = Window.Factory;
        if(Factory != null)
        {
          List<string> DocumentationPrefixes = Factory.GetDocumentationPrefixes();
          if(DocumentationPrefixes != null)
          {
            List<string> ResultPrefixes = new List<string>();
            foreach(string CurrentDocumentationPrefix in DocumentationPrefixes)
            {
              string DocumentationPath = Kernel.SX.IO.Path.GetLocalizedDocumentationPath(CurrentDocumentationPrefix + inDocumentationSuffix);
              if(DocumentationPath != null) ResultPrefixes.AddIfNew(CurrentDocumentationPrefix);
            }

            // A factory prefix is taken only when exactly one of its prefixes has a file; with
            // zero or several, control falls through to the application-wide choice below.
            if(ResultPrefixes.Count == 1) DocumentationPrefix = ResultPrefixes[0];
          }
          else
          {
            // A factory that returns no prefix list means the main documentation applies.
            DocumentationPrefix = Application.MainDocumentationPrefix;
          }
        }
      }

      // Otherwise ask the user.
      if(DocumentationPrefix == null)
      {
        // With one or no application prefix there is nothing to choose, so the main prefix is
        // used.
        if(Application.GetDocumentationPrefixes().Count > 1)
        {
          if(Config.GetBoolValue(typeof(DocumentationChoiceDialog), "AlwaysShowDefault" + GetDocumentationKey(inDocumentationSuffix), false))
          {
            // Uses the stored choice without checking that its file exists; the fallback is null
            // at this point, so a missing entry ends in a null result.
            DocumentationPrefix = Config.GetStringValue(typeof(DocumentationChoiceDialog), "Default" + GetDocumentationKey(inDocumentationSuffix), DocumentationPrefix);
          }
          else
          {
            DocumentationChoiceDialog Dialog = new DocumentationChoiceDialog(inCommand, inDocumentationSuffix);

            // Return null if there is nothing to show.
            if(Dialog.ListBoxDocumentations.Items.Count == 0) return null;

            // A single entry is already preselected, so it is used without showing the dialog.
            if(Dialog.ListBoxDocumentations.Items.Count > 1) Dialog.ShowDialog(FormStartPosition.CenterScreen);

            DocumentationPrefix = Dialog.DocumentationPrefix;
          }
        }
        else
        {
          DocumentationPrefix = Application.MainDocumentationPrefix;
        }
      }

      // Reached when no prefix could be resolved, for example when the stored default is missing.
      if(DocumentationPrefix == null) return null;

      return Kernel.SX.IO.Path.GetLocalizedDocumentationPath(DocumentationPrefix + inDocumentationSuffix);
    }

    private string DocumentationPrefix
    {
      // Null when no entry is selected.
      get { return this.listBoxDocumentations.SelectedItem as string; }
    }

    internal System.Windows.Forms.ListBox ListBoxDocumentations
    {
      get { return this.listBoxDocumentations; }
    }

    /// <summary>
    /// Gets the documentation key.
    /// </summary>
    /// <param name="inDocumentationSuffix">The in documentation suffix.</param>
    private static string GetDocumentationKey(string inDocumentationSuffix)
    {
      // Builds a Config key fragment, for example "User Guide.chm" becomes "UserGuidechm", giving
      // keys such as "DefaultUserGuidechm".
      return inDocumentationSuffix.Replace(".", "").Replace(" ", "");
    }

    /// <summary>
    /// Raises the <see cref="E:Accepted" /> event.
    /// </summary>
    /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
    protected override void OnAccepted(EventArgs e)
    {
      base.OnAccepted(e);

      // These keys must match the ones read in the constructor and in GetDocumentationPath.
      Config.SetStringValue(typeof (DocumentationChoiceDialog), "Default" + GetDocumentationKey(documentationSuffix), this.DocumentationPrefix);
      Config.SetBoolValue(typeof (DocumentationChoiceDialog), "AlwaysShowDefault" + GetDocumentationKey(documentationSuffix), checkBoxAlways.Checked);
    }

    private void listBoxDocumentations_ItemDoubleClick(object sender, IndexEventArgs e)
    {
      // Double-clicking accepts the dialog, which runs OnAccepted and saves the selection.
      this.NotifyAccept();
    }
  }
}
