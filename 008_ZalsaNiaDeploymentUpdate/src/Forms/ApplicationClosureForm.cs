/*
 * Shows which running processes belong to the updates being applied and, on Continue, can stop
 * them before the update goes on. UpdateExecutables matches each update's Executable entries to
 * live processes by name, bitness and, optionally, file version. It stores the matched Process on
 * the Executable and fills the list box, which HasRunningExecutables and its return value both
 * read. CloseExecutables walks that list and, for each entry, stops its service, closes its main
 * window or kills it. It then waits for the process to exit and marks the row closed. The Close
 * automatically choice is saved in the update registry key and reloaded when the form is next
 * built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Deployment.Update.Updates;
using ZalsaNia.Kernel.WX;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using Process = System.Diagnostics.Process;

namespace ZalsaNia.Deployment.Update.Forms
{
  /// <summary>
  /// Informs user of closing applications
  /// </summary>
  internal class ApplicationClosureForm : BaseForm
  {
    #region fields
    /// <summary>
    /// Updates whose executables must be closed
    /// </summary>
    private List<BaseUpdate> _updatesToClose;

    /// <summary>
    /// Required designer variable
    /// </summary>
    private System.ComponentModel.IContainer components;

    private Button buttonContinue;
    private Button buttonCancel;
    private Label label1;
    private ListBox listBoxApplications;
    private CheckBox checkBoxClose;
    private Label labelCloseHelp1;
    private Label labelCloseHelp2;

    #endregion fields

    /// <summary>
    /// Constructor
    /// </summary>
    public ApplicationClosureForm(List<BaseUpdate> inUpdatesToClose)
    {
      InitializeComponent();

      // set colors
      buttonContinue.ForeColor = TextColor;
      buttonCancel.ForeColor = TextColor;

      this.Icon = BaseForm.GetIcon();
      this.StartPosition = FormStartPosition.CenterScreen;
      this.ShowInTaskbar = false;
      _updatesToClose = inUpdatesToClose;

      // Filling the list here lets HasRunningExecutables be read as soon as the form is built.
      UpdateExecutables();
      //
      // Check or uncheck CheckBoxClose depending on registry
      // Previous option will be chosen next time by default.
      RegistryKey lKey = Program.GetZalsaNiaUpdateKey(false);
      if (lKey != null)
      {
        // buttonContinue_Click writes this value as a bool, which the registry stores in its
        // string form, so it is compared with true.ToString(); a missing value keeps the designer
        // default of checked.
        object lObject = lKey.GetValue(@"CloseAutomatically");
        if (lObject != null)
          this.checkBoxClose.Checked = ((lObject as string) == true.ToString());
        lKey.Close();
      }
    }

    #region internal properties
    /// <summary>
    /// True while at least one row is in the list; rows that CloseExecutables rewrote as status
    /// strings still count until UpdateExecutables rebuilds the list.
    /// </summary>
    internal bool HasRunningExecutables
    {
      get { return this.listBoxApplications.Items.Count > 0; }
    }
    #endregion internal properties

    #region internal methods

    /// <summary>
    /// Rebuilds the list from scratch and returns true when no matching process is running;
    /// buttonContinue_Click uses this to decide whether it can close with OK.
    /// </summary>
    internal bool UpdateExecutables()
    {
      this.listBoxApplications.Items.Clear();

      foreach (var lBaseUpdate in _updatesToClose)
      {
        if (!lBaseUpdate.CheckExecutableProcess || lBaseUpdate.Executables == null)
          continue;

        foreach (Executable lExecutable in lBaseUpdate.Executables)
        {
          // GetProcessesByName expects the name without its extension, so App.exe, for example, is
          // looked up as App.
          Process[] lProcessArray = Process.GetProcessesByName(lExecutable.ProcessName.Replace(@".exe", string.Empty));
          if (lProcessArray.Length != 0)
          {
            bool lFound = false;
            foreach (Process lProcess in lProcessArray)
            {
              try
              {
                Platform lPlatform = Platform.Win32;
                // On a 64-bit OS a process running under WOW64 is 32-bit, so it maps to Win32, and
                // any other maps to Win64; on a 32-bit OS every process stays Win32.
                if (Environment.Is64BitOperatingSystem)
                {
                  bool lWow64Process = false;
                  IsWow64Process(lProcess.Handle, ref lWow64Process);
                  lPlatform = lWow64Process ? Platform.Win32 : Platform.Win64;
                }
                if (lExecutable.Platform != lPlatform)
                  continue;

                FileVersionInfo lFileVersionInfo = lProcess.MainModule.FileVersionInfo;
                if (lFileVersionInfo == null)
                  continue;

                // When the version matters, a process counts only if its file major and minor
                // parts equal the update's: for an update 5.2, a running 5.1 build is skipped.
                if (lExecutable.IsVersionRelevant &&
                    (lFileVersionInfo.FileMajorPart != lBaseUpdate.MajorVersion ||
                     lFileVersionInfo.FileMinorPart != lBaseUpdate.MinorVersion))
                  continue;

                // The first matching process is kept on the Executable so CloseExecutables can act
                // on it; further instances with the same name are not recorded.
                lExecutable.Process = lProcess;
                lFound = true;
                break;
              }
              catch (Win32Exception) { continue; }
              catch (InvalidOperationException) { continue; }
              catch (Exception lException)
              {
                // Other errors are logged, and the loop moves on to the next process.
                Trace.WriteTimeAndLine(@"ApplicationClosureForm.UpdateExecutables: " + lException);
              }
            }
            if (lFound)
            {
              // Several updates can list the same Executable object, so it is added only once.
              if (!this.listBoxApplications.Items.Contains(lExecutable))
                this.listBoxApplications.Items.Add(lExecutable);
            }
          }
        }
      }

      Trace.WriteTimeAndLine(@"ApplicationClosureForm.UpdateExecutables: Succeeded - Item Count " + listBoxApplications.Items.Count);
      return this.listBoxApplications.Items.Count == 0;
    }
    #endregion internal methods

    #region events
    private void buttonContinue_Click(object sender, EventArgs e)
    {
      // Write option in the registry
      RegistryKey lKey = Program.GetZalsaNiaUpdateKey(true);
      if (lKey != null)
      {
        // The choice is stored before any closing is tried, so it becomes the default next time
        // even if closing fails.
        lKey.SetValue(@"CloseAutomatically", checkBoxClose.Checked);
        lKey.Close();
      }

      if (checkBoxClose.Checked)
      {
        Cursor.Current = Cursors.WaitCursor;
        CloseExecutables();
        Cursor.Current = Cursors.Default;
      }
      // The list is rebuilt after closing. The dialog ends with OK only when no matching process
      // still runs; otherwise it stays open with a warning, unless the program runs silently.
      if (UpdateExecutables())
      {
        DialogResult = DialogResult.OK;
        Close();
      }
      else if (!Program.IsSilent)
      {
        if (checkBoxClose.Checked)
          ZalsaNia.Kernel.WX.MessageBox.Show(Resources.Manager.GetString(@"ZalsaNia'Update is unable to close automatically the applications to update. Please close these applications by yourself then click continue."),
                        Resources.Manager.GetString(@"Warning"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        else
          ZalsaNia.Kernel.WX.MessageBox.Show(Resources.Manager.GetString(@"All applications must be closed before continuing."),
                              Resources.Manager.GetString(@"Warning"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }

      Trace.WriteTimeAndLine(@"ApplicationClosureForm.buttonContinue_Click: Succeeded");
    }

    /// <summary>
    /// Works on the rows UpdateExecutables filled. Each processed row is replaced by a status
    /// string, so on a later pass, until the list is rebuilt, those rows are no longer Executable
    /// objects and are skipped.
    /// </summary>
    internal void CloseExecutables()
    {
      for (int lIndex = 0; lIndex < listBoxApplications.Items.Count; lIndex++)
      {
        Executable lExecutable = listBoxApplications.Items[lIndex] as Executable;
        if (lExecutable == null)
          continue;

        var lProcess = lExecutable.Process;
        // A process that has already exited is only marked closed.
        if (lProcess == null || lProcess.HasExited)
        {
          listBoxApplications.Items.RemoveAt(lIndex);
          listBoxApplications.Items.Insert(lIndex, lExecutable.ToString() + @" (" + Resources.Manager.GetString(@"Closed") + @")");
          listBoxApplications.Refresh();
          continue;
        }

        listBoxApplications.Items.RemoveAt(lIndex);
        listBoxApplications.Items.Insert(lIndex, lExecutable.ToString() + @" (" + Resources.Manager.GetString(@"closing...") + @")");
        listBoxApplications.Refresh();

        ServiceController lServiceToStop = null;
        // A service that reports it cannot stop, or whose state cannot be read, is left running;
        // its process is then only waited on.
        if (lExecutable.ServiceName != null)
        {
          //
          // Check if we can stop the service
          lServiceToStop = new ServiceController(lExecutable.ServiceName);
          try
          {
            if (!lServiceToStop.CanStop)
            {
              lServiceToStop.Dispose();
              lServiceToStop = null;
            }
          }
          catch (Exception lException)
          {
            lServiceToStop.Dispose();
            lServiceToStop = null;
            Trace.WriteTimeAndLine(@"ApplicationClosureForm.buttonContinue_Click serviceToStop.CanStop: " + lException);
          }
        }

        // Service would be long to stop: wait for 5 minutes
        // The other process might be waiting for external programs possibly too long
        int lMillisecondsTimeout = 30000;
        if (lExecutable.ServiceName != null)
        {
          if (lServiceToStop != null)
          {
            // The executable path is captured before stopping, while the process is still alive,
            // as in the other two branches.
            UpdateFileNameToRestart(lExecutable, lProcess);
            try
            {
              lServiceToStop.Stop();
              lServiceToStop.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 60));
            }
            catch (Exception lException)
            {
              Trace.WriteTimeAndLine(@"ApplicationClosureForm.buttonContinue_Click serviceToStop.Stop: " + lException);
            }
            lServiceToStop.Dispose();
            lMillisecondsTimeout = 300000;
          }
        }
        else if (lProcess.MainWindowHandle != IntPtr.Zero)
        {
          UpdateFileNameToRestart(lExecutable, lProcess);
          // CloseMainWindow only asks the application to close, so it may prompt or refuse; the
          // wait below decides whether the row is marked closed.
          lProcess.CloseMainWindow();
        }
        else if (lExecutable.ProcessName.Contains("ServerServiceAdmin") || lExecutable.ToKill)
        {
          UpdateFileNameToRestart(lExecutable, lProcess);
          try
          {
            lProcess.Kill();
          }
          catch (Exception lException)
          {
            Trace.WriteTimeAndLine(@"ApplicationClosureForm.buttonContinue_Click serviceToKill: " + lException);
          }
        }

        // Waits 30 seconds, or 5 minutes after a service stop; on timeout the row keeps its
        // closing text, and the next UpdateExecutables call will still find the process.
        if (lProcess.WaitForExit(lMillisecondsTimeout))
        {
          listBoxApplications.Items.RemoveAt(lIndex);
          listBoxApplications.Items.Insert(lIndex, lExecutable.ToString() + @" (" + Resources.Manager.GetString(@"Closed") + @")");
          listBoxApplications.Refresh();
        }
      }
    }

    private static void UpdateFileNameToRestart(Executable inExecutable, Process inProcess)
    {
      try
      {
        // Modules[0] is the main module, and its full path is stored in FileNameToRestart.
        inExecutable.FileNameToRestart = inProcess.Modules[0].FileName;
      }
      catch (Win32Exception lException)
      {
        // 
        // Not allowed for 64 bits processes
        inExecutable.FileNameToRestart = null;
        Trace.WriteTimeAndLine("ApplicationClosureForm.UpdateFileNameToRestart inProcess.Modules: " + lException);
      }
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void checkBoxClose_CheckedChanged(object sender, EventArgs e)
    {
      // The help labels are greyed out whenever automatic closing is unchecked.
      this.labelCloseHelp1.Enabled = this.labelCloseHelp2.Enabled = this.checkBoxClose.Checked;
    }
    #endregion events

    #region dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion dispose

    #region Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ApplicationClosureForm));
      this.buttonContinue = new Button();
      this.buttonCancel = new Button();
      this.label1 = new Label();
      this.listBoxApplications = new ListBox();
      this.checkBoxClose = new CheckBox();
      this.labelCloseHelp1 = new Label();
      this.labelCloseHelp2 = new Label();
      this.SuspendLayout();
      // 
      // buttonContinue
      // 
      resources.ApplyResources(this.buttonContinue, "buttonContinue");
      this.buttonContinue.Name = "buttonContinue";
      this.buttonContinue.UseVisualStyleBackColor = true;
      this.buttonContinue.Click += new EventHandler(this.buttonContinue_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // listBoxApplications
      // 
      resources.ApplyResources(this.listBoxApplications, "listBoxApplications");
      this.listBoxApplications.FormattingEnabled = true;
      this.listBoxApplications.Name = "listBoxApplications";
      // 
      // checkBoxClose
      // 
      resources.ApplyResources(this.checkBoxClose, "checkBoxClose");
      this.checkBoxClose.Checked = true;
      this.checkBoxClose.CheckState = CheckState.Checked;
      this.checkBoxClose.Name = "checkBoxClose";
      this.checkBoxClose.UseVisualStyleBackColor = true;
      this.checkBoxClose.CheckedChanged += new EventHandler(checkBoxClose_CheckedChanged);
      // 
      // labelCloseHelp1
      // 
      resources.ApplyResources(this.labelCloseHelp1, "labelCloseHelp1");
      this.labelCloseHelp1.Name = "labelCloseHelp1";
      // 
      // labelCloseHelp2
      // 
      resources.ApplyResources(this.labelCloseHelp2, "labelCloseHelp2");
      this.labelCloseHelp2.Name = "labelCloseHelp2";
      // 
      // ApplicationClosureForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.labelCloseHelp2);
      this.Controls.Add(this.labelCloseHelp1);
      this.Controls.Add(this.checkBoxClose);
      this.Controls.Add(this.listBoxApplications);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonContinue);
      this.MinimizeBox = false;
      this.Name = "ApplicationClosureForm";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion Designer generated code

    /// <summary>
    /// UpdateExecutables uses this to tell 32-bit processes from 64-bit ones. Reading
    /// Process.Handle can throw for processes the user cannot open, and UpdateExecutables catches
    /// that.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "IsWow64Process")]
    private static extern bool IsWow64Process(IntPtr hProcess, ref bool Wow64Process);
  }
}
