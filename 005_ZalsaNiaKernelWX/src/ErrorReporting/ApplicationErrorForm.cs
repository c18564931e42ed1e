/*
 * Shows a modal dialog for an unhandled exception where the user can exit, continue, save the
 * report to a file or upload it. The report text combines the exception, with formatted stack
 * traces and IL offsets, the current document, project, command and dialog state, system figures,
 * add-ins and recent log entries. A CRC-32C over a build-independent stack signature plus the
 * exception type gives an error id that names report files. An upload merges any earlier server
 * report with the same id, raises its counter prefix and reads a bug number from its name. A
 * static continue counter and the build's age decide whether sending is offered, and the registry
 * keeps the contact, last save folder and a directories-exist flag.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.Net;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.AddIns;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Cursors;
using Environment = System.Environment;
using WaitCursor = ZalsaNia.Kernel.WX.Cursors.WaitCursor;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Process = System.Diagnostics.Process;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace ZalsaNia.Kernel.WX.ErrorReporting
{
  [System.Reflection.Obfuscation(Exclude = true)]
  internal sealed class ApplicationErrorForm : Form
  {
    /// <summary>
    /// Each FTP operation in SendErrorReport is attempted at most this many times before the send
    /// fails; it is also the progress bar maximum, matching the five progress steps of a send.
    /// </summary>
    private const int RetryCount = 5;
    /// <summary>
    /// When set, MakeExceptionMessage uses the exception's full ToString output in place of the
    /// formatted type, message and stack sections.
    /// </summary>
    private static bool Debug = false;

    /// <summary>
    /// Bug number read from a matching report already on the server; -1 means none was found, and
    /// the success dialog then shows the report file name instead.
    /// </summary>
    private int bugId = -1;
    /// <summary>
    /// Shared by every instance: how many times the user chose to continue past an error. Any
    /// nonzero value disables sending in forms created later, and the value is written into each
    /// report.
    /// </summary>
    private static int continueCount;
    /// <summary>
    /// Must be set through the Exception property before sending or saving, because GetErrorId and
    /// GetErrorNameSuffix dereference it.
    /// </summary>
    private Exception exception;

    private IContainer components;
    private Button buttonExit;
    private Button buttonSend;
    private Button buttonSave;
    private Label label;
    private RichTextBox richTextBoxComment;
    private Label labelComment;
    private Label labelCommentExtra;
    private ProgressBar progressBarSending;
    private Label labelSending;
    private Label labelContact;
    private TextBox textBoxContact;
    private Button buttonContinue;
    private Label labelContactComment;
    private LinkLabel linkLabelShowReport;

    /// <summary>
    /// Lets code outside the form count a continue the same way buttonContinue_Click does, so later
    /// error forms stop offering to send.
    /// </summary>
    internal static void IncrementContinueCount()
    {
      continueCount++;
    }
    /// <summary>
    /// Builds a display name for a document: its Name plus the factory's file extension, prefixed
    /// with the PDM folder path and followed by the project name. Example: a document named Part in
    /// folder B inside folder A of project P becomes "A\B\Part" plus the extension plus " (Project:
    /// P)". Returns "No name" for a null document or an empty name.
    /// </summary>
    private static string GetDocumentName(IDocument inDocument)
    {
      string text = string.Empty;
      try
      {
        text = inDocument != null && inDocument.Name != null ? inDocument.Name.ToString() : null;
      }
      catch (Exception ex)
      {
        // A throwing Name getter is recorded in the text itself; since that text is non-empty, the
        // extension is still appended.
        text = " ## Unable to get name, Document.Name raises an exception: " + ex.Message;
      }
      if (!(string.IsNullOrEmpty(text)))
      {
        if (inDocument.DocumentFactory != null)
        {
          text += inDocument.DocumentFactory.FileExtension;
        }
      }
      else
      {
        // Covers both a null document and an empty name; no extension is added here, and the PDM
        // block below is skipped when the document is null.
        text = "No name";
      }
      if (inDocument != null)
      {
        // Any failure in the PDM lookups is swallowed, keeping whatever name has been built so
        // far.
        try
        {
          IPdmClient currentPdmClient = PdmClientStore.CurrentPdmClient;
          if (currentPdmClient != null)
          {
            IDocumentItem documentItem = currentPdmClient.SearchDocumentItem(inDocument);
            if (documentItem != null)
            {
              INodeObject parentNode;
              // Walks from the nearest parent upward, inserting each folder at the front, so the
              // outermost folder ends up first; the walk stops at the project node, which is
              // reported separately below.
              for (parentNode = documentItem.ParentNode; parentNode != null && parentNode != documentItem.Project; parentNode = parentNode.ParentNode)
              {
                text = text.Insert(0, parentNode.GetLocalizedName() + "\\");
              }
            }
            IProject project = currentPdmClient.GetProject(inDocument);
            if (project != null)
            {
              text = text + " (Project: " + project.GetLocalizedName() + ")";
            }
          }
        }
        catch { }
      }
      return text;
    }
    /// <summary>
    /// If the application returns an uncatchable-exception call stack for this exception, the text
    /// warns that it should not be caught and gives the exception and that full call stack.
    /// Otherwise it gives the type and message (plus ErrorCode for Win32Exception), the stack trace
    /// with IL offsets from MakeStackTraceText, and each inner exception in turn with its own
    /// trace.
    /// </summary>
    internal static string MakeExceptionMessage(Exception inException)
    {
      StringBuilder sb = new StringBuilder();
      StackTrace stackTrace = Application.GetUncatchableExceptionCallStack(inException);
      if (stackTrace != null)
      {
        // Takes the last line of the exception text, trims its indent and rewrites a localized "à
        // " frame prefix to "at ", so the hint reads the same under either UI language.
        sb.Append("Use \"if (!SX.ExceptionHelper.IsCatchable(e)) throw;\" to avoid try/catching this exception " + inException.ToString().Split('\n').LastOrDefault().TrimStart(' ').Replace("à ", "at ") + ":");
        sb.AppendLine();
        sb.AppendLine(inException.ToString());
        sb.AppendLine("Full callstack:");
        sb.Append(stackTrace.ToString());
      }
      else if (Debug)
      {
        sb.Append(inException.ToString());
      }
      else
      {
        if (inException is Win32Exception)
        {
          sb.Append(inException.GetType().FullName);
          sb.Append(": ErrorCode (");
          sb.Append(((Win32Exception)inException).ErrorCode);
          sb.Append(") ");
          sb.AppendLine(inException.Message);
        }
        else
        {
          sb.Append(inException.GetType().FullName);
          sb.Append(": ");
          sb.AppendLine(inException.Message);
        }

        sb.AppendLine("Exception StackTrace:");
        if (inException.StackTrace != null)
        {
          sb.Append(ApplicationErrorForm.MakeStackTraceText(inException, false));
        }

        // Follows the InnerException chain to its end, so every nested cause is listed after the
        // outer exception, each set off by blank lines.
        for (Exception innerException = inException.InnerException; innerException != null; innerException = innerException.InnerException)
        {
          sb.AppendLine();
          sb.AppendLine();
          sb.Append("InnerException: ");
          sb.Append(innerException.GetType().FullName);
          sb.Append(": ");
          sb.AppendLine(innerException.Message);
          if (innerException.StackTrace != null)
          {
            sb.AppendLine();
            sb.AppendLine("InnerException StackTrace:");
            sb.AppendLine(ApplicationErrorForm.MakeStackTraceText(innerException, false));
          }
        }
      }
      return sb.ToString();
    }
    /// <summary>
    /// Two modes. With inCrcStackTrace true it builds a signature for GetErrorId: frames from outer
    /// to inner as Type.Method(ParamTypes), with no file names, line numbers or offsets. With false
    /// it returns the exception's own StackTrace text with localized "at" prefixes normalized and
    /// each frame's IL offset appended. A null exception, or a missing stack trace in the second
    /// mode, yields the current Environment.StackTrace.
    /// </summary>
    private static string MakeStackTraceText(Exception inException, bool inCrcStackTrace)
    {
      if (inException == null)
      {
        return Environment.StackTrace;
      }

      StackTrace stackTrace1 = new StackTrace(inException);
      if (inCrcStackTrace && stackTrace1.FrameCount > 0)
      {
        StringBuilder stringBuilder = new StringBuilder();
        System.Reflection.MethodBase methodBase1 = null;
        StackFrame[] frames = stackTrace1.GetFrames();
        bool flag = true;
        // Frames are read from the last index down to 0, from the outermost caller toward the
        // throwing frame, so the signature starts on the entry-point side.
        for (int index = frames.Length - 1; index >= 0; --index)
        {
          System.Reflection.MethodBase method = frames[index].GetMethod();
          if ((object)method != null)
          {
            if (flag)
            {
              // Until the first kept frame, leading dispatch frames are dropped: Program.Main,
              // anything in System.Windows.Forms, WndProc, the toolstrip namespace and
              // EventHandler. The index > 4 test means the five frames nearest the throw point are
              // never dropped this way.
              if (index > 4 && (method.ReflectedType.FullName == "ZalsaNia.Main.Program" && method.Name == "Main" || (method.ReflectedType.FullName.StartsWith("System.Windows.Forms") || method.Name == "WndProc" || (method.ReflectedType.FullName.StartsWith("ZalsaNia.Kernel.WX.ToolStrips") || method.ReflectedType.FullName == "System.EventHandler"))))
              {
                continue;
              }
              flag = false;
            }
            // Remoting proxy frames are left out of the signature.
            if (!method.ReflectedType.FullName.StartsWith("System.Runtime.Remoting.Proxies."))
            {
              System.Reflection.ParameterInfo[] methodParameters1 = method.GetParameters();
              if (methodBase1 != (System.Reflection.MethodBase)null)
              {
                System.Reflection.ParameterInfo[] methodParameters2 = methodBase1.GetParameters();
                // Consecutive frames for the same method with identical parameter types collapse
                // to one line, so recursion depth does not change the signature. Example:
                // A.F(Int32) calling itself three times appears once.
                if (method.ReflectedType == methodBase1.ReflectedType && method.Name == methodBase1.Name)
                {
                  bool flag1 = true;
                  if (methodParameters1 == null && methodParameters2 != null)
                  {
                    flag1 = false;
                  }

                  if (methodParameters1 != null && methodParameters2 == null)
                  {
                    flag1 = false;
                  }

                  if (flag1)
                  {
                    if (methodParameters1.Length == methodParameters2.Length)
                    {
                      for (int index2 = 0; index2 < methodParameters1.Length; ++index2)
                      {
                        if (methodParameters1[index2].ParameterType != methodParameters2[index2].ParameterType)
                        {
                          flag1 = false;
                          break;
                        }
                      }
                    }
                    else
                    {
                      flag1 = false;
                    }
                  }
                  if (flag1)
                  {
                    continue;
                  }
                }
              }
              if (method.ReflectedType != (Type)null)
              {
                stringBuilder.Append(method.ReflectedType.FullName);
              }
              else
              {
                stringBuilder.Append("???");
              }
              stringBuilder.Append(".");
              if (method.Name != null)
              {
                stringBuilder.Append(method.Name);
              }
              else
              {
                stringBuilder.Append("???");
              }
              stringBuilder.Append("(");
              if (methodParameters1 != null)
              {
                bool flag2 = true;
                // Only parameter type names are written, not parameter names, and listing stops at
                // the first parameter lacking a type or a name.
                foreach (System.Reflection.ParameterInfo parameterInfo in methodParameters1)
                {
                  if (parameterInfo.ParameterType == (Type)null || parameterInfo.Name == null)
                  {
                    break;
                  }
                  if (flag2)
                  {
                    flag2 = false;
                  }
                  else
                  {
                    stringBuilder.Append(", ");
                  }

                  stringBuilder.Append(parameterInfo.ParameterType.Name);
                }
              }
              stringBuilder.Append(")");
              stringBuilder.AppendLine();
              // Remembered so the next frame can be compared against it for the collapse above.
              methodBase1 = method;
            }
          }
        }
        // For exceptions that crossed a remoting boundary, ToString holds server-side frames
        // between "Server stack trace:" and "Exception rethrown at"; those lines are appended too,
        // read bottom up to keep the outer-to-inner order.
        string innerExceptionMessage = inException.ToString();

        if (innerExceptionMessage != null)
        {
          int serverStackTrace = innerExceptionMessage.IndexOf("Server stack trace:");
          int exceptionRethrow = innerExceptionMessage.IndexOf("Exception rethrown at");
          if (exceptionRethrow > serverStackTrace)
          {
            string message = innerExceptionMessage.Substring(serverStackTrace, exceptionRethrow - serverStackTrace);
            string[] lines = message.Split(new char[] { '\r', '\n' });
            // The first piece begins with the "Server stack trace:" marker itself, so the loop
            // stops before index 0.
            for (int x = lines.Length - 1; x > 0; x--)
            {
              string line = lines[x];
              if (line != null && !string.IsNullOrWhiteSpace(line))
              {
                line = line.TrimStart(' ');
                while (line.Length > 0 && char.IsLower(line[0]))
                {
                  line = line.Remove(0, 1);
                }
                line = line.TrimStart(' ');
                int endPath1 = line.LastIndexOf(") ");
                if (endPath1 > 5)
                {
                  line = line.Substring(0, endPath1 + 1);
                }
                if (!line.StartsWith("System.Runtime.Remoting.Messaging."))
                {
                  stringBuilder.Append(line);
                  stringBuilder.AppendLine();
                }
              }
            }
          }
        }
        return stringBuilder.ToString();
      }
      else
      {
        string stackTrace2 = inException.StackTrace;
        if (stackTrace2 == null)
        {
          return Environment.StackTrace;
        }
        // Normalizes localized frame prefixes: after each run of three spaces, a following word of
        // at most five characters is replaced by "at". Example: "   bei X.Y()" becomes "   at
        // X.Y()".
        string oldValue = "   ";
        int num = stackTrace2.IndexOf(oldValue);
        while (num != -1)
        {
          int num2 = stackTrace2.IndexOf(" ", num + oldValue.Length);
          if (num2 == -1)
          {
            break;
          }
          if (num2 - (num + oldValue.Length) <= 5)
          {
            stackTrace2 = stackTrace2.Remove(num + oldValue.Length, num2 - (num + oldValue.Length));
            stackTrace2 = stackTrace2.Insert(num + oldValue.Length, "at");
          }
          // Searching resumes after the three spaces, so the inserted word is not matched again.
          num = stackTrace2.IndexOf(oldValue, num + oldValue.Length);
        }
        if (stackTrace1.FrameCount > 0)
        {
          foreach (StackFrame stackFrame in stackTrace1.GetFrames())
          {
            System.Reflection.MethodBase method = stackFrame.GetMethod();
            if (!(method == (System.Reflection.MethodBase)null))
            {
              System.Reflection.ParameterInfo[] methodParameters = method.GetParameters();
              if (methodParameters != null)
              {
                string arguments = string.Empty;
                foreach (System.Reflection.ParameterInfo parameterInfo in methodParameters)
                {
                  if (parameterInfo.ParameterType == (Type)null || parameterInfo.Name == null)
                  {
                    break;
                  }
                  if (!string.IsNullOrEmpty(arguments))
                  {
                    arguments += ", ";
                  }
                  arguments = arguments + parameterInfo.ParameterType.Name + " " + parameterInfo.Name;
                }
                string methodNameWithArguments = (method.ReflectedType != (Type)null ? method.ReflectedType.FullName : "???") + "." + (method.Name != null ? method.Name : "???") + "(" + arguments + ")";
                // The offset is added only when the rebuilt "Type.Method(Type name, ...)" text
                // occurs exactly once in the trace; when it is absent or repeated, as with a
                // method on the stack more than once, the position is ambiguous and nothing is
                // inserted.
                int index = stackTrace2.IndexOf(methodNameWithArguments);
                int lastIndex = stackTrace2.LastIndexOf(methodNameWithArguments);
                if (index != -1 && lastIndex != -1 && index == lastIndex)
                {
                  // Example: IL offset 26 is written as "  ILOffset: 0x1a" right after the
                  // method's closing parenthesis, before any file and line part.
                  string insert = "  ILOffset: 0x" + stackFrame.GetILOffset().ToString("x");
                  stackTrace2 = stackTrace2.Insert(index + methodNameWithArguments.Length, insert);
                }
              }
            }
          }
        }
        return stackTrace2;
      }
    }

    /// <summary>
    /// Loads icons, restores the saved contact and composes the header message. Sending is disabled
    /// when this build is the last revision, when its date is more than 90 days before now, or once
    /// the user has continued past an earlier error. With inTerminating true, Continue is shown but
    /// disabled, which GetErrorReportMessage later reads as a terminating error.
    /// </summary>
    public ApplicationErrorForm(bool inTerminating)
    {
      this.InitializeComponent();
      // A missing icon only leaves the form or buttons without an image; the form still opens.
      try
      {
        this.Icon = ZalsaNia.Kernel.SX.Drawing.Icon.GetIcon(typeof(Resources), "Error.ico", new Size(24, 24));
        this.buttonSend.Image = ResourceDictionary.GetIconWithExtension(typeof(ApplicationErrorForm), "Send.ico", new Size(24, 24)).ToBitmap();
        this.buttonSave.Image = ResourceDictionary.GetIconWithExtension(typeof(Kernel.WX.Commands.SaveCommand), "ico", new Size(24, 24)).ToBitmap();
      }
      catch { }

      RegistryKey key = GetErrorReportingKey();
      if (key != null)
      {
        // Get contact
        string contact = key.GetValue("Contact") as string;
        if (contact != null)
        {
          this.textBoxContact.Text = contact;
        }
      }

      StringBuilder sb = new StringBuilder();
      if (inTerminating)
      {
        sb.Append(Resources.Manager.GetString("An unexpected error occurred, application is going to be exited."));
      }
      else
      {
        sb.Append(Resources.Manager.GetString("An unexpected error occurred, it is recommended to exit the application."));
      }
      sb.Append(" ");
      TimeSpan timeSinceBuildTime = DateTime.Now - ZalsaNia.Kernel.SX.Version.CurrentVersionDate;
      // Example: a build dated 100 days ago gives TotalDays 100, above 90, so isError is true and
      // the outdated-version text is shown even when this is not the last revision.
      bool isError = ZalsaNia.Kernel.SX.Version.IsCurrentRevisionLast || timeSinceBuildTime.TotalDays > 90;
      if (isError || continueCount > 0)
      {
        this.buttonSend.Enabled = false;
        if (ZalsaNia.Kernel.SX.Version.IsCurrentRevisionLast)
        {
          sb.Append(Resources.Manager.GetString("You are unfortunately using an outdated version and no further correction will be made. We advise you to contact your reseller to benefit from the latest version and we apologize for the inconvenience."));
        }
        else if (isError)
        {
          sb.Append(Resources.Manager.GetString("You are unfortunately using an outdated version. We advise you to install the latest patch and we apologize for the inconvenience."));
        }
        else
        {
          sb.Append(Resources.Manager.GetString("You cannot send error reports anymore."));
        }
        // For an outdated build, or for a user without the license flag from LicenseManager, the
        // contact, comment and Save controls are greyed out too; a licensed user who merely
        // continued keeps them and can still save a report.
        if (isError || !ZalsaNia.Kernel.SX.Protection.LicenseManager.HasZalsaNiaLicense)
        {
          this.labelContact.Enabled = false;
          this.textBoxContact.Enabled = false;
          this.labelContactComment.Enabled = false;
          this.labelComment.Enabled = false;
          this.richTextBoxComment.Enabled = false;
          this.labelCommentExtra.Enabled = false;
          this.buttonSave.Enabled = false;
        }
      }
      else
      {
        sb.Append(Resources.Manager.GetString("You can send an error report, see below."));
      }
      this.label.Text = sb.ToString();
      this.buttonContinue.Visible = true;
      this.buttonContinue.Enabled = !inTerminating;

      // The show-report link is wired here rather than in InitializeComponent.
      this.linkLabelShowReport.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelShowReport_LinkClicked);
    }

    public Exception Exception { get => this.exception; set => this.exception = value; }
    /// <summary>
    /// Shows the full report, exactly as it would be saved or sent, in a maximized modal window,
    /// including the current contact and comment.
    /// </summary>
    private void linkLabelShowReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      ResultForm resultForm = new ResultForm();
      resultForm.MaximizeBox = true;
      resultForm.Text = this.Text;
      resultForm.richTextBox.Text = GetErrorReportMessage();
      resultForm.WindowState = FormWindowState.Maximized;
      resultForm.ShowDialog();
    }
    /// <summary>
    /// Assembles the report: a trace header, the user's contact and comment, application state
    /// (documents, project, command and dialog stacks, arguments, scaling, memory, GUI resources,
    /// processor, add-ins, custom sections, last window message, continue count), then the
    /// exception from MakeExceptionMessage and recent log entries. It is rebuilt on each call, so
    /// Show, Save and Send each capture the state at that moment.
    /// </summary>
    private string GetErrorReportMessage()
    {
      IDocument inDocument = Application.CurrentDocument;
      string documentName = GetDocumentName(inDocument);
      StringBuilder sb = new StringBuilder();
      sb.AppendLine(TraceInfo.GetHeader());
      sb.AppendLine();
      bool texts = false;
      if (this.textBoxContact.TextLength > 0)
      {
        sb.Append("Contact: ");
        sb.AppendLine(this.textBoxContact.Text.TrimStart(' '));
        texts = true;
      }
      if (this.richTextBoxComment.TextLength > 0)
      {
        sb.Append("Comment: ");
        // Comment lines are copied one by one, each ending with the platform newline.
        foreach (string line in this.richTextBoxComment.Lines)
        {
          sb.AppendLine(line);
        }
        texts = true;
      }
      if (texts)
      {
        sb.AppendLine();
      }
      sb.AppendLine("----- Error ----- ");
      sb.AppendLine();
      sb.Append("Active Document: ");
      sb.AppendLine(inDocument != null ? documentName : "None");
      sb.Append("EditingContextDocument: ");
      sb.AppendLine(DocumentStore.EditingContextDocument != null ? GetDocumentName(DocumentStore.EditingContextDocument) : "None");
      // A project lookup failure drops only the "Current Project" line.
      try
      {
        IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
        IProject currentProject = null;
        if (pdmClient != null)
        {
          currentProject = pdmClient.GetCurrentProject();
        }

        sb.Append("Current Project: ");
        sb.AppendLine(currentProject != null ? currentProject.GetLocalizedName() : "None");
      }
      catch { }
      if (Application.ActiveCommand == null)
      {
        sb.AppendLine("Active Command: None");
      }
      else
      {
        // The open command is matched by full type name and the save commands by type; for these,
        // the document type being read or saved is reported.
        if (Application.ActiveCommand.GetType().FullName == "ZalsaNia.Pdm.UI.Commands.OpenDocumentCommand")
        {
          sb.Append("Reading Document Type: ");
          sb.AppendLine(DocumentBase.ReadingDocumentType != null ? DocumentBase.ReadingDocumentType.FullName : "None");
        }
        else if (Application.ActiveCommand.GetType() == typeof(Kernel.WX.Commands.SaveCommand) || Application.ActiveCommand.GetType() == typeof(Kernel.WX.Commands.SaveAllCommand))
        {
          sb.Append("Saving Document Type: ");
          sb.AppendLine(DocumentBase.SavingDocumentType != null ? DocumentBase.SavingDocumentType.FullName : "None");
        }
        // Walks from the active command through its SuspendedCommand chain; for each, its dialog
        // chain is listed, and only the dialog equal to Application.ActiveDialog is labelled
        // active.
        for (Kernel.WX.Commands.Command command = Application.ActiveCommand; command != null; command = command.SuspendedCommand)
        {
          sb.Append(command == Application.ActiveCommand ? "Active Command: " : "Suspended Command: ");
          sb.AppendLine(command.GetType().FullName);
          for (Kernel.WX.Dialogs.Dialog dialog = command.ActiveDialog; dialog != null; dialog = dialog.SuspendedDialog)
          {
            sb.Append(dialog == Application.ActiveDialog ? "Active Dialog: " : "Suspended Dialog: ");
            sb.AppendLine(dialog.GetType().FullName);
          }
        }
      }
      // Adds an explicit "None" line, since the loop above writes no active-dialog line in that
      // case.
      if (Application.ActiveDialog == null)
      {
        sb.AppendLine("Active Dialog: None");
      }

      sb.Append("Command Line Arguments: ");
      sb.AppendLine(Application.CommandLineArguments);

      // Windows scale factor
      sb.AppendFormat("Windows scale factor: {0}%", DpiHelper.WindowsScaleFactor * 100.0);
      sb.AppendLine();

      // ProcessMemoryInfo
      sb.AppendLine(TraceInfo.GetProcessMemoryInfo());

      // GUI Resource Info
      sb.AppendLine(TraceInfo.GetGuiResourceInfo());

      // Processor Info
      sb.AppendLine(TraceInfo.GetProcessorInfo());

      // Add-Ins
      sb.AppendLine("Add Ins:");
      foreach (AddIn addIn in AddInStore.AddIns)
      {
        string version = "?";
        if (addIn.Version != null)
        {
          try
          {
            // The cast to the kernel Version type gives its formatting; if the value is another
            // type the cast throws and its plain ToString is used.
            version = ((ZalsaNia.Kernel.SX.Version)addIn.Version).ToString();
          }
          catch
          {
            version = addIn.Version.ToString();
          }
        }
        // Left-aligned columns of 40, 20 and 30 characters keep the add-in table aligned in a
        // monospace view.
        sb.AppendFormat("{0, -40} {1, -20} {2, -30}", addIn.Name, version, addIn.Manufacturer);
        sb.AppendLine();
      }

      // Custom
      sb.Append(Application.GetErrorReportCustomHeaderMessages());

      ApplicationWindow window = Application.Window;
      sb.AppendLine(window != null ? string.Format("Last Windows Msg: {0} LParam: {1} WParam: {2}", window.LastWindowsMessage.Msg.ToString(), window.LastWindowsMessage.LParam.ToString(), window.LastWindowsMessage.WParam.ToString()) : "No ApplicationWindow");

      // ContinueCount
      sb.Append("Continue Count: ");
      sb.AppendLine(continueCount.ToString());

      // Continue is disabled only when the form was created with inTerminating true, so this marks
      // a terminating error.
      if (!this.buttonContinue.Enabled)
      {
        sb.AppendLine("APPLICATION TERMINATED AFTER THIS EXCEPTION");
      }

      sb.AppendLine();
      // Exception
      sb.Append(MakeExceptionMessage(this.exception));
      sb.AppendLine();

      // LogFileEntries
      const int LogFileEntriesCount = 2000;
      sb.AppendLine();
      sb.AppendLine();
      sb.Append("----- Last ");
      sb.Append(LogFileEntriesCount);
      sb.AppendLine(" lines of Log File -----");
      sb.AppendLine();
      string[] logFileEntries = ZalsaNia.Kernel.SX.Diagnostics.Trace.GetLastEntries();
      if (logFileEntries != null)
      {
        foreach (string logFileEntry in logFileEntries)
        {
          if (logFileEntry != null)
          {
            sb.AppendLine(logFileEntry);
          }
        }
      }
      return sb.ToString();
    }
    /// <summary>
    /// Computes the error id as a CRC-32C checksum over the signature from MakeStackTraceText in
    /// its signature mode followed by the exception type name. The same failure on another machine
    /// or build yields the same id, which SendErrorReport uses to find an earlier report of it on
    /// the server. Requires Exception to be set.
    /// </summary>
    private long GetErrorId()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(MakeStackTraceText(this.Exception, true));
      sb.Append(this.Exception.GetType().FullName);
      char[] chars = sb.ToString().ToCharArray();
      byte[] bytes = new byte[chars.Length * 2];
      for (int i = 0; i < chars.Length; ++i)
      {
        short c = (short)chars[i];
        bytes[i] = (byte)(c & 0xFF);
        bytes[i + 1] = (byte)((c >> 8) & 0xFF);
      }
      ICRC32Checksum cRC32Checksum = CRC32Checksum.CreateCRC32C();
      cRC32Checksum.Add(bytes);
      return cRC32Checksum.Checksum;
    }
    /// <summary>
    /// Example: id 123456 and Source "App.Core" give "123456_App.Core.log"; callers add a counter
    /// prefix, so a first report is named "1_123456_App.Core.log".
    /// </summary>
    private string GetErrorNameSuffix()
    {
      return this.GetErrorId().ToString() + "_" + this.Exception.Source + ".log";
    }
    /// <summary>
    /// Creates or overwrites the file with a freshly built report.
    /// </summary>
    private void WriteErrorReport(string inFilePath)
    {
      StreamWriter stream = File.CreateText(inFilePath);
      stream.Write(this.GetErrorReportMessage());
      stream.Close();
    }
    /// <summary>
    /// Validates input, then runs the upload with a wait cursor and a progress bar of RetryCount
    /// steps. Users with the license flag need a valid email and a comment passing IsCommentValid;
    /// others only a valid email. A false result from SendErrorReport shows a message; an exception
    /// shows its full text in a maximized window. On success the dialog gives the known bug number
    /// or the report file name, and Send is then disabled.
    /// </summary>
    private void buttonSend_Click(object sender, EventArgs e)
    {
      if (ZalsaNia.Kernel.SX.Protection.LicenseManager.HasZalsaNiaLicense)
      {
        if (!this.IsEmailValid(this.textBoxContact.Text) || !this.IsCommentValid(this.richTextBoxComment.Text))
        {
          Reporting.ReportError(Resources.Manager.GetString("Please enter a valid Email address and a comment with at least 20 characters containing words."));
          return;
        }
      }
      else if (!(this.IsEmailValid(this.textBoxContact.Text)))
      {
        Reporting.ReportError(Resources.Manager.GetString("Please enter a valid Email address."));
        return;
      }

      this.buttonSend.Visible = false;
      this.labelSending.Visible = true;
      this.progressBarSending.Visible = true;
      this.progressBarSending.Minimum = 0;
      this.progressBarSending.Maximum = RetryCount;
      // Refresh repaints now, since the send below runs on the UI thread.
      this.Refresh();

      try
      {
        // Error report suffix
        string errorReportSuffix = this.GetErrorNameSuffix();
        string errorFirstName = "1_" + errorReportSuffix;

        bool isSent;
        using (WaitCursor waitCursor = new WaitCursor())
        {
          // Passed by reference: SendErrorReport replaces the name when it merges into an existing
          // report, so the dialog shows the final server name.
          isSent = this.SendErrorReport(ref errorFirstName);
        }
        if (!isSent)
        {
          Reporting.ReportError("Failed to send Error Report. Check whether port 21 can be accessed with a FTP connection.");
          return;
        }

        // Success message
        ResultForm resultForm = new ResultForm();
        resultForm.Text = this.Text;
        string message = Resources.Manager.GetString("Error Report successfully sent.") + Environment.NewLine + Environment.NewLine;
        if (this.bugId != -1)
        {
          message += Resources.Manager.GetString("This error has already been reported to ZALSANIA, it is registered as Bug number:") + " " + this.bugId.ToString() + "." + Environment.NewLine + Environment.NewLine;
          resultForm.Height += 20;
          // Licensed users also get a fixed, non-localized note and a link that opens the bug
          // through linkLabel_LinkClicked.
          if (ZalsaNia.Kernel.SX.Protection.LicenseManager.HasZalsaNiaLicense)
          {
            message += "En tant qu'employé de ZALSANIA vous pouvez afficher le Bug Team System avec le lien ci-dessous." + Environment.NewLine + Environment.NewLine + "Utiliser votre \"Compte/Mot de passe\" Team System pour accéder à cette page.";
            resultForm.Width += 300;
            resultForm.Height += 40;
            resultForm.linkLabel.Visible = true;
            resultForm.linkLabel.Text = "Afficher le Bug " + this.bugId.ToString();
            resultForm.linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
          }
        }
        else
        {
          message += Resources.Manager.GetString("Error Report Name:") + " " + errorFirstName;
        }
        resultForm.richTextBox.Text = message;
        resultForm.ShowDialog();
        this.buttonSend.Enabled = false;
      }
      catch (Exception ex)
      {
        Reporting.ReportError("Failed to send Error Report. Click OK to display the error message, you can send a copy of this error to ZALSANIA support.");
        ResultForm errorResultForm = new ResultForm();
        errorResultForm.MaximizeBox = true;
        errorResultForm.Text = this.Text;
        errorResultForm.richTextBox.Text = ex.ToString();
        errorResultForm.WindowState = FormWindowState.Maximized;
        errorResultForm.ShowDialog();
      }
      finally
      {
        // Runs on every path; after success Send is visible again but stays disabled.
        this.buttonSend.Visible = true;
        this.labelSending.Hide();
        this.progressBarSending.Hide();
      }
    }
    /// <summary>
    /// Uploads the report over FTP in steps that move the progress bar from 1 to 5; each server
    /// operation is retried up to RetryCount times, and an exhausted retry returns false. The
    /// target is &lt;major.minor version&gt;/&lt;application name&gt;; both levels are created if
    /// absent, and a registry flag keyed by both names records that they exist so later sends skip
    /// listing and creating them. A file for the same error id already there is merged into this
    /// report and replaced; ioErrorFirstName ends as the uploaded name.
    /// </summary>
    private bool SendErrorReport(ref string ioErrorFirstName)
    {
      string ftpDirectoryName = "error_reports";
      string ftpFilesLogin = "<FTP_PASSWORD>";

      // Create error report
      string tempFilePath = Path.GetTempFileName();
      this.WriteErrorReport(tempFilePath);
      this.progressBarSending.Value = 1;
      // After each step, pending events are processed and the form is brought forward so it keeps
      // repainting during the synchronous transfer.
      Application.DoEventsAndLockUI();
      this.BringToFront();

      // Connect to ftp
      string path = "ftp://ftp.errorreports.example:21";

      // Go to directory
      string subPath = ZalsaNia.Kernel.SX.Version.Current.GetMajorMinorString();
      // Apostrophes in the application name become underscores in the directory name.
      string subPath2 = ZalsaNia.Kernel.SX.UI.Application.Name.Replace("'", "_");
      string ftpDirectoriesExist = null;
      Microsoft.Win32.RegistryKey keyToCheckDirectories = this.GetErrorReportingKey();
      if (keyToCheckDirectories != null)
      {
        ftpDirectoriesExist = keyToCheckDirectories.GetValue("FtpDirectoriesExist_" + subPath + "_" + subPath2) as string;
      }

      System.Collections.Generic.List<string> subDirectories = new System.Collections.Generic.List<string>();
      // When the flag is set, subDirectories stays an empty list and every directory check below
      // is skipped.
      if (ftpDirectoriesExist != "True")
      {
        for (int i = 0; i < RetryCount; i++)
        {
          subDirectories = FtpWebRequest.GetSubDirectories(path, ftpDirectoryName, ftpFilesLogin);
          if (subDirectories != null)
          {
            break;
          }
        }

        if (subDirectories == null)
        {
          return false;
        }
      }

      this.progressBarSending.Value = 2;
      Application.DoEventsAndLockUI();
      this.BringToFront();

      path += "/" + subPath;
      if (ftpDirectoriesExist != "True")
      {
        if (!(subDirectories.Contains(subPath)))
        {
          int ii = 0;
          for (ii = 0; ii < RetryCount; ii++)
          {

            if (FtpWebRequest.MakeDirectory(path, ftpDirectoryName, ftpFilesLogin))
            {
              break;
            }
          }
          // The counter reaching RetryCount means no attempt succeeded; a successful attempt
          // breaks out below that value.
          if (ii == RetryCount)
          {
            return false;
          }

          Application.DoEventsAndLockUI();
          this.BringToFront();
        }

        // Get subdirectories
        for (int ii = 0; ii < RetryCount; ii++)
        {
          // The version directory is listed to learn whether the application-name directory exists
          // under it.
          subDirectories = FtpWebRequest.GetSubDirectories(path, ftpDirectoryName, ftpFilesLogin);
          if (subDirectories != null)
          {
            break;
          }
        }
        if (subDirectories == null)
        {
          return false;
        }
      }

      this.progressBarSending.Value = 3;
      Application.DoEventsAndLockUI();
      this.BringToFront();
      path += "/" + subPath2;

      if (ftpDirectoriesExist != "True")
      {
        if (!(subDirectories.Contains(subPath2)))
        {
          int ii = 0;
          for (ii = 0; ii < RetryCount; ii++)
          {
            if (FtpWebRequest.MakeDirectory(path, ftpDirectoryName, ftpFilesLogin))
            {
              break;
            }
          }
          if (ii == RetryCount)
          {
            return false;
          }

          Application.DoEventsAndLockUI();
          this.BringToFront();
        }

        // The flag is stored only after both levels are known to exist; an earlier failure returns
        // before this, so the next send checks again.
        if (keyToCheckDirectories != null)
        {
          keyToCheckDirectories.SetValue("FtpDirectoriesExist_" + subPath + "_" + subPath2, "True");
        }
      }

      // Find potential error report
      System.Collections.Generic.List<string> directoryFiles = null;
      for (int ii = 0; ii < RetryCount; ii++)
      {
        directoryFiles = FtpWebRequest.GetDirectoryFiles(path, ftpDirectoryName, ftpFilesLogin);
        if (directoryFiles != null)
        {
          break;
        }
      }
      if (directoryFiles == null)
      {
        return false;
      }

      this.progressBarSending.Value = 4;
      Application.DoEventsAndLockUI();
      this.BringToFront();

      if (directoryFiles != null)
      {
        // Matches files named <count>_<id>_..., for example "3_123456_Bug42_App.log" for id
        // 123456.
        string suffix = "_" + this.GetErrorId().ToString() + "_";
        foreach (string file in directoryFiles)
        {
          int firstIndex = file.IndexOf(suffix);
          // A position above 0 requires a non-empty counter before the id.
          if (firstIndex > 0)
          {
            string strNumberInError = file.Substring(0, firstIndex);
            int numberInError;
            // A counter that is not an integer aborts the send.
            if (!(int.TryParse(strNumberInError, out numberInError)))
            {
              return false;
            }

            // Example: counter "3" becomes 4, so the merged report is uploaded as
            // "4_123456_Bug42_App.log".
            numberInError++;

            string tempDownloadFilePath = Path.GetTempFileName();

            // Download file
            int ii = 0;

            for (ii = 0; ii < RetryCount; ii++)
            {
              if (FtpWebRequest.DownloadFile(path + "/" + file, tempDownloadFilePath, ftpDirectoryName, ftpFilesLogin) == Result.Normal)
              {
                break;
              }
            }
            if (ii == RetryCount)
            {
              return false;
            }

            Application.DoEventsAndLockUI();
            this.BringToFront();

            // Merge
            StreamWriter writeFileStream = File.AppendText(tempFilePath);
            StreamReader readFileStream = File.OpenText(tempDownloadFilePath);
            writeFileStream.WriteLine();
            writeFileStream.WriteLine("######################################## Error Report " + strNumberInError + " #############################################");
            writeFileStream.WriteLine();
            {
              string line = readFileStream.ReadLine();
              while (line != null)
              {
                writeFileStream.WriteLine(line);
                line = readFileStream.ReadLine();
              }
            }
            writeFileStream.Close();
            readFileStream.Close();

            // Delete file
            File.Delete(tempDownloadFilePath);

            ii = 0;

            // The old server file is removed before the merged one is uploaded under the new
            // counter; if removal keeps failing the send stops.
            for (ii = 0; ii < RetryCount; ii++)
            {
              // Delete file
              if (FtpWebRequest.DeleteFile(path + "/" + file, ftpDirectoryName, ftpFilesLogin))
              {
                break;
              }
            }
            if (ii == RetryCount)
            {
              return false;
            }
            Application.DoEventsAndLockUI();
            this.BringToFront();

            // Update file name
            ioErrorFirstName = numberInError.ToString() + file.Substring(firstIndex);

            // Bug Id
            int bugIdPos = file.IndexOf("_Bug");
            // A bug number is read from the text between "_Bug" and the next underscore; with
            // "4_123456_Bug42_App.log" it is 42. Without that tag, or with an empty number, bugId
            // stays -1.
            if (bugIdPos == -1)
            {
              break;
            }

            int endbugIdPos = file.IndexOf("_", bugIdPos + 1);
            if (endbugIdPos == -1)
            {
              break;
            }

            string strBugId = file.Substring(bugIdPos + 4, endbugIdPos - bugIdPos - 4);
            if (string.IsNullOrEmpty(strBugId))
            {
              break;
            }

            int.TryParse(strBugId, out this.bugId);
            // Only the first matching file is handled; every path out of this block leaves the
            // loop or returns.
            break;
          }
        }
      }

      // Upload file
      string tempFilePath2 = path + "/" + ioErrorFirstName;
      int iii = 0;

      // Uploads the new or merged temp file under the final name in the application directory.
      for (iii = 0; iii < RetryCount; iii++)
      {
        if (FtpWebRequest.UploadFile(tempFilePath, tempFilePath2, ftpDirectoryName, ftpFilesLogin))
        {
          break;
        }
      }
      if (iii == RetryCount)
      {
        return false;
      }

      this.progressBarSending.Value = 5;
      Application.DoEventsAndLockUI();
      this.BringToFront();

      // Delete file
      File.Delete(tempFilePath);
      return true;
    }
    /// <summary>
    /// Accepts whatever System.Net.Mail.MailAddress can parse, relying on its constructor throwing
    /// on malformed input; null or empty is rejected before that.
    /// </summary>
    private bool IsEmailValid(string inEmail)
    {
      if (string.IsNullOrEmpty(inEmail))
      {
        return false;
      }
      try
      {
        new System.Net.Mail.MailAddress(inEmail);
      }
      catch
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Requires at least 20 characters, at least one space, and at least six distinct characters
    /// once spaces are removed. Example: "aaaaaaaaaa aaaaaaaaaa" has 21 characters and a space but
    /// only one distinct character, so it fails.
    /// </summary>
    private bool IsCommentValid(string inComment)
    {
      if (string.IsNullOrEmpty(inComment))
      {
        return false;
      }
      if (inComment.Length < 20)
      {
        return false;
      }
      if (!(inComment.Contains(" ")))
      {
        return false;
      }
      string commentWithoutSpaces = inComment.Replace(" ", string.Empty);
      if (string.IsNullOrEmpty(commentWithoutSpaces))
      {
        return false;
      }
      Set<char> temp = new Set<char>();
      foreach (char c in commentWithoutSpaces)
      {
        temp.Add(c);
      }
      if (temp.Count < 6)
      {
        return false;
      }
      return true;
    }

    private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // The bug number is appended to the work-item address from Session and opened with the
      // shell's default handler; any failure is ignored.
      string urlToBugTracker = Session.WebAccessAddressForWorkItem + this.bugId.ToString();
      try
      {
        Process.Start(urlToBugTracker);
      }
      catch { }
    }
    /// <summary>
    /// Saves the report to a chosen file, defaulting to the first-report name
    /// "1_&lt;id&gt;_&lt;Source&gt;.log" and to the last folder stored in the registry when it
    /// still exists, then remembers the chosen folder. Cancelling writes nothing.
    /// </summary>
    private void buttonSave_Click(object sender, EventArgs e)
    {
      SaveFileDialog saveFileDialog = new SaveFileDialog();
      saveFileDialog.Title = this.Text;
      saveFileDialog.CheckFileExists = false;
      saveFileDialog.FileName = "1_" + this.GetErrorNameSuffix();

      // Initial directory
      RegistryKey key = GetErrorReportingKey();
      if (key != null)
      {
        string directory = key.GetValue("InitialDirectory") as string;
        if (directory != null && Directory.Exists(directory))
        {
          saveFileDialog.InitialDirectory = directory;
        }
      }

      if (saveFileDialog.ShowDialog() != DialogResult.OK)
      {
        return;
      }

      // Create
      this.WriteErrorReport(saveFileDialog.FileName);

      // Initial directory
      string selectedDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
      if (Directory.Exists(selectedDirectory) && key != null)
      {
        key.SetValue("InitialDirectory", selectedDirectory);
      }
    }
    /// <summary>
    /// Closes with DialogResult.Ignore. The first time a user without the license flag continues, a
    /// warning says continuing may harm documents and ends error reporting; the static counter is
    /// then raised, so every later error form disables Send.
    /// </summary>
    private void buttonContinue_Click(object sender, EventArgs e)
    {
      if (continueCount == 0 && !ZalsaNia.Kernel.SX.Protection.LicenseManager.HasZalsaNiaLicense)
      {
        string message = Resources.Manager.GetString("Please note that if you continue it might damage your documents or make application unstable.") + Environment.NewLine + Environment.NewLine + Resources.Manager.GetString("After continuing you will not be able to send Error Reports again.");
        MessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      this.DialogResult = DialogResult.Ignore;
      this.Close();

      IncrementContinueCount();
    }
    /// <summary>
    /// Closes with DialogResult.Abort for the caller to act on.
    /// </summary>
    private void buttonExit_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Abort;
      this.Close();
    }
    /// <summary>
    /// Opens the ErrorReporting subkey of the application's software key for writing, creating it
    /// when missing. The parent key is disposed and the caller gets the subkey. Any failure yields
    /// null, and callers then skip reading or storing the contact, folder and directory flag.
    /// </summary>
    private RegistryKey GetErrorReportingKey()
    {
      try
      {
        RegistryKey view = Application.GetAldariaSoftwareKey();
        if (view == null)
        {
          return null;
        }

        // ErrorReporting Key
        RegistryKey key = view.OpenSubKey("ErrorReporting", true);
        if (key == null)
        {
          key = view.CreateSubKey("ErrorReporting");
        }
        view.Dispose();
        return key;
      }
      catch { }
      return null;
    }
    private bool HasDevOrTestAccess()
    {
      // ZalsaNia
      RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ZALSANIA", false);
      if (softwareKey == null)
      {
        return false;
      }

      // ZalsaNia'Update
      RegistryKey zalsaNiaUpdateKey = softwareKey.OpenSubKey("ZalsaNia'Update", false);
      if (zalsaNiaUpdateKey == null)
      {
        return false;
      }

      // AccessLevel
      string accessLevel = zalsaNiaUpdateKey.GetValue("AccessLevel") as string;
      return accessLevel == "Dev4MS" || accessLevel == "Test";
    }
    /// <summary>
    /// Persists a non-empty contact so the next error form is pre-filled; an emptied field leaves
    /// the stored value unchanged.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      if (this.textBoxContact.TextLength > 0)
      {
        RegistryKey key = GetErrorReportingKey();
        if (key != null)
        {
          key.SetValue("Contact", this.textBoxContact.Text);
        }
      }

      base.OnClosed(e);
    }
    /// <summary>
    /// Disposes the designer components when disposing, then the form's own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Creates the controls and applies their text, layout and settings from the form's localized
    /// resources; the Exit, Send, Save and Continue click handlers are wired here.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ApplicationErrorForm));
      this.buttonExit = new Button();
      this.buttonSend = new Button();
      this.buttonSave = new Button();
      this.label = new Label();
      this.richTextBoxComment = new RichTextBox();
      this.labelComment = new Label();
      this.labelCommentExtra = new Label();
      this.progressBarSending = new ProgressBar();
      this.labelSending = new Label();
      this.labelContact = new Label();
      this.textBoxContact = new TextBox();
      this.buttonContinue = new Button();
      this.labelContactComment = new Label();
      this.linkLabelShowReport = new LinkLabel();
      SuspendLayout();
      // 
      // buttonExit
      // 
      resources.ApplyResources(this.buttonExit, "buttonExit");
      this.buttonExit.Name = "buttonExit";
      this.buttonExit.UseVisualStyleBackColor = true;
      this.buttonExit.Click += new EventHandler(this.buttonExit_Click);
      // 
      // buttonSend
      // 
      resources.ApplyResources(this.buttonSend, "buttonSend");
      this.buttonSend.Name = "buttonSend";
      this.buttonSend.UseVisualStyleBackColor = true;
      this.buttonSend.Click += new EventHandler(this.buttonSend_Click);
      // 
      // buttonSave
      // 
      resources.ApplyResources(this.buttonSave, "buttonSave");
      this.buttonSave.Name = "buttonSave";
      this.buttonSave.UseVisualStyleBackColor = true;
      this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
      // 
      // label
      // 
      resources.ApplyResources(this.label, "label");
      this.label.Name = "label";
      // 
      // richTextBoxComment
      // 
      resources.ApplyResources(this.richTextBoxComment, "richTextBoxComment");
      this.richTextBoxComment.Name = "richTextBoxComment";
      // 
      // labelComment
      // 
      resources.ApplyResources(this.labelComment, "labelComment");
      this.labelComment.Name = "labelComment";
      // 
      // labelCommentExtra
      // 
      resources.ApplyResources(this.labelCommentExtra, "labelCommentExtra");
      this.labelCommentExtra.Name = "labelCommentExtra";
      // 
      // progressBarSending
      // 
      resources.ApplyResources(this.progressBarSending, "progressBarSending");
      this.progressBarSending.Name = "progressBarSending";
      // 
      // labelSending
      // 
      resources.ApplyResources(this.labelSending, "labelSending");
      this.labelSending.Name = "labelSending";
      // 
      // labelContact
      // 
      resources.ApplyResources(this.labelContact, "labelContact");
      this.labelContact.Name = "labelContact";
      // 
      // textBoxContact
      // 
      resources.ApplyResources(this.textBoxContact, "textBoxContact");
      this.textBoxContact.Name = "textBoxContact";
      // 
      // buttonContinue
      // 
      resources.ApplyResources(this.buttonContinue, "buttonContinue");
      this.buttonContinue.Name = "buttonContinue";
      this.buttonContinue.UseVisualStyleBackColor = true;
      this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
      //
      // labelContactComment
      // 
      resources.ApplyResources(this.labelContactComment, "labelContactComment");
      this.labelContactComment.Name = "labelContactComment";
      // 
      // linkLabelShowReport
      // 
      resources.ApplyResources(this.linkLabelShowReport, "linkLabelShowReport");
      this.linkLabelShowReport.Name = "linkLabelShowReport";
      this.linkLabelShowReport.TabStop = true;

      // ApplicationErrorForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.linkLabelShowReport);
      this.Controls.Add(this.labelContactComment);
      this.Controls.Add(this.buttonContinue);
      this.Controls.Add(this.labelContact);
      this.Controls.Add(this.labelSending);
      this.Controls.Add(this.progressBarSending);
      this.Controls.Add(this.labelCommentExtra);
      this.Controls.Add(this.labelComment);
      this.Controls.Add(this.label);
      this.Controls.Add(this.buttonSave);
      this.Controls.Add(this.buttonSend);
      this.Controls.Add(this.buttonExit);
      this.Controls.Add(this.richTextBoxComment);
      this.Controls.Add(this.textBoxContact);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ApplicationErrorForm";
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
