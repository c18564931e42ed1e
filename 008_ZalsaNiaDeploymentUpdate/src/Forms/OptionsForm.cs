/*
 * Lets the user edit the updater's settings (mode, startup checking, a weekly scheduled run with
 * optional installing, server or download folders, updates to keep, platforms and which update
 * groups to follow) and saves them both to the static UpdateManager and to a registry key. The
 * constructor loads current UpdateManager values into the controls and wires handlers that keep
 * dependent controls consistent, and OnLoad rebuilds the platform combo and the version-grouped
 * tree of update groups. ButtonOK_Click validates the choices, writes each value as it goes, and
 * creates or deletes the Windows scheduled task by running Schtasks.exe. CheckScheduledTaskPath
 * queries Schtasks.exe under several task names and, on certain results, deletes and recreates the
 * task through an unshown instance of this form.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;

using Microsoft.Win32;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX;
using ZalsaNia.Deployment.TX.Updates;
using ZalsaNia.Deployment.Update.Updates;

using UpdatesUpdateManager = ZalsaNia.Deployment.Update.Updates.UpdateManager;

using Application = System.Windows.Forms.Application;
using Version = ZalsaNia.Kernel.SX.Version;
using Trace = ZalsaNia.Kernel.SX.Diagnostics.Trace;
using MessageBox = ZalsaNia.Kernel.WX.MessageBox;
using Environment = System.Environment;
using Process = System.Diagnostics.Process;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace ZalsaNia.Deployment.Update.Forms
{
	/// <summary>
	/// Options dialog; Restart becomes true as soon as OK reaches a mode case, even if a later
	/// check then returns and leaves the dialog open.
	/// </summary>
	internal class OptionsForm : BaseForm
	{
		/// <summary>
		/// Backing field for Restart; only ButtonOK_Click sets it.
		/// </summary>
		private bool restart;

		private System.ComponentModel.IContainer components;
    private Button buttonOK;
		private Button buttonBrowseNetworkFolder;
		private TextBox textBoxRemoteFolder;
		private Label labelFolder;
		private Button buttonBrowseDownloadFolder;
		private TextBox textBoxDownloadFolder;
		private GroupBox groupBoxMode;
		private Button buttonCancel;
    private Label labelModeHelp;
		private System.Windows.Forms.CheckBox checkBoxCheckAtStartup;
		private System.Windows.Forms.ComboBox comboBoxFrequency;
		private System.Windows.Forms.Label labelFrequency;
		private System.Windows.Forms.ComboBox comboBoxHour;
		private System.Windows.Forms.CheckBox checkBoxIsScheduled;
    private System.Windows.Forms.GroupBox groupBoxApplications;
    private Label labelUpdatableGroups;
    private Label labelVersionsHelp;
    private Label labelPlatformsToUpdate;
    private System.Windows.Forms.ComboBox comboBoxPlatformsToUpdate;
    private ThreeStateTreeView treeViewUpdatableGroups;
    private System.Windows.Forms.ComboBox comboBoxUpdatesToKeep;
    private System.Windows.Forms.Label labelUpdatesToKeep;
    private System.Windows.Forms.GroupBox groupBoxProxy;
    private System.Windows.Forms.LinkLabel linkLabelProxyCredentials;
    private System.Windows.Forms.LinkLabel linkLabelProxySettings;
    private System.Windows.Forms.CheckBox checkBoxInstallUpdates;
    private System.Windows.Forms.ComboBox comboBoxMode;

    /// <summary>
    /// Runs up to four Schtasks /Query calls with one ProcessStartInfo, changing only Arguments. A
    /// query counts as a hit when the process exits with code 0 within 10 seconds. Exceptions are
    /// traced and reported, then the next query still runs.
    /// </summary>
    internal static void CheckScheduledTaskPath()
    {
      ProcessStartInfo psi = new ProcessStartInfo("Schtasks.exe");

      // Windows versions with major number 6 or above get a hidden console window; older ones keep
      // the default style.
      if (System.Environment.OSVersion.Version.Major >= 6)
        psi.WindowStyle = ProcessWindowStyle.Hidden;

      // On major 5 with minor below 2, a bundled Schtasks.exe under the startup folder replaces
      // the system one.
      if (System.Environment.OSVersion.Version.Major == 5 && System.Environment.OSVersion.Version.Minor < 2)
        psi.FileName = Application.StartupPath + "/../Deployment/Update/WinXP32/Schtasks.exe";

      // Redirecting standard output requires UseShellExecute to be false; only the fourth query
      // reads the output.
      psi.RedirectStandardOutput = true;
      psi.UseShellExecute = false;

      bool wasQueryScheduled = false;

      // On major 6 or above the task name includes a task folder path; older systems use a flat
      // name. The first three queries differ only in these names.
      psi.Arguments = "/Query " +
        (System.Environment.OSVersion.Version.Major >= 6 ? "/TN \"Aldaria Software\\ZalsaNia'Update\\Download Updates\" " : "/TN \"ZalsaNia'Update - Download\" ") +
        " /V /FO CSV";

			try
			{
        Process process = Process.Start(psi);

        // The && short-circuit matters: ExitCode is read only after WaitForExit returned true,
        // because reading it from a running process throws.
        if (process.WaitForExit(10000)
          && process.ExitCode == 0)
        {
          wasQueryScheduled = true;
        }
			}
			catch(Exception ex)
			{
        Trace.WriteTimeAndLine("OptionsForm.CheckScheduledTaskPath: "
          + ex.ToString());
        Reporting.ReportError(ex.Message);
			}

      // Second task-name variant; any hit among the first three leaves wasQueryScheduled true.
      psi.Arguments = "/Query " +
        (System.Environment.OSVersion.Version.Major >= 6 ? "/TN \"Aldaria Software\\ZalsaNia Update\\Download Updates\" " : "/TN \"ZalsaNia'Update - Download\" ") +
        " /V /FO CSV";

			try
			{
        Process process = Process.Start(psi);

        if (process.WaitForExit(10000)
          && process.ExitCode == 0)
        {
          wasQueryScheduled = true;
        }
			}
			catch(Exception ex)
			{
        Trace.WriteTimeAndLine("OptionsForm.CheckScheduledTaskPath: "
          + ex.ToString());
        Reporting.ReportError(ex.Message);
			}

      // Third task-name variant, under a different top-level task folder.
      psi.Arguments = "/Query " +
        (System.Environment.OSVersion.Version.Major >= 6 ? "/TN \"ZALSANIA\\ZalsaNia'Update\\Download Updates\" " : "/TN \"ZalsaNia'Update - Download\" ") +
        " /V /FO CSV";

			try
			{
        Process process = Process.Start(psi);

        if (process.WaitForExit(10000)
          && process.ExitCode == 0)
        {
          wasQueryScheduled = true;
        }
			}
			catch(Exception ex)
			{
        Trace.WriteTimeAndLine("OptionsForm.CheckScheduledTaskPath: "
          + ex.ToString());
        Reporting.ReportError(ex.Message);
			}

      bool wasTargetFound = false;

      // The fourth name is queried only when none of the first three matched, and its verbose CSV
      // output is searched instead of relying on the exit code alone.
      if (!wasQueryScheduled)
      {
        psi.Arguments = "/Query " +
          (System.Environment.OSVersion.Version.Major >= 6 ? "/TN \"ZALSANIA\\ZalsaNia Update\\Download Updates\" " : "/TN \"ZalsaNia Update - Download\" ") +
          " /V /FO CSV";

        try
        {
          Process process = Process.Start(psi);

          if (process.WaitForExit(10000)
            && process.ExitCode == 0)
          {
            string s = process.StandardOutput.ReadToEnd();

            // wasTargetFound is set when the executable's path does not appear in the task details
            // (case-insensitive), meaning the existing task runs some other file.
            if (s.IndexOf(Application.ExecutablePath, 0, StringComparison.CurrentCultureIgnoreCase) == -1)
              wasTargetFound = true;
          }
        }
        catch (Exception ex)
        {
          Trace.WriteTimeAndLine("OptionsForm.CheckScheduledTaskPath: "
            + ex.ToString());
          Reporting.ReportError(ex.Message);
        }
      }

      // A new OptionsForm is built but never shown. Its constructor fills comboBoxHour, which
      // CreateScheduledTask needs for the hour text. Delete runs first so the task is recreated
      // from UpdateManager's stored frequency and hour.
      if (wasQueryScheduled || wasTargetFound)
      {
				System.Windows.Forms.MessageBox.Show(Resources.Manager.GetString("Target path of Scheduled Task is no more valid. Please provide your password in the following dialog in order to fix the Scheduled Task."), "ZalsaNia'Update",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);

        OptionsForm opt = new OptionsForm();

        opt.DeleteScheduledTask();
        opt.CreateScheduledTask(UpdateManager.ScheduledFrequency, UpdateManager.ScheduledHour);
      }
    }

		#region Windows Form Designer generated code
		/// <summary>
		/// Order matters here: each control's value is set before its handler is attached, then
		/// handlers are called by hand with null arguments to apply dependent state once.
		/// </summary>
		public OptionsForm()
		{
			InitializeComponent();

      Font = System.Windows.Forms.SystemInformation.MenuFont;
			Text = Text + " 7.18.400.0 - " + Resources.Manager.GetString("Options");
			Icon = BaseForm.GetIcon();

      // The numeric value of UpdateManager.Mode is used directly as the combo index, so the
      // combo's items must stay in UpdateMode order.
      comboBoxMode.SelectedIndex = (int)(byte)UpdateManager.Mode;

      comboBoxMode.SelectedIndexChanged += new EventHandler(ComboBoxMode_SelectedIndexChanged);
      // This call also runs FillApplicationsToUpdate, so the tree is filled here once before the
      // AfterCheck handler exists, and again in OnLoad.
      ComboBoxMode_SelectedIndexChanged(null, null);
			
			checkBoxCheckAtStartup.Checked = UpdateManager.ChecksAtStartup;
			checkBoxIsScheduled.Checked = UpdateManager.IsScheduled;
      checkBoxInstallUpdates.Checked = UpdateManager.InstallUpdates;
      checkBoxIsScheduled.CheckedChanged += new EventHandler(CheckBoxScheduledSearch_CheckedChanged);
      // CheckBoxInstallUpdates_CheckedChanged is attached only after this call, so this call can
      // change the install checkbox without triggering the install rule.
      CheckBoxScheduledSearch_CheckedChanged(null, null);
      checkBoxInstallUpdates.CheckedChanged += new EventHandler(CheckBoxInstallUpdates_CheckedChanged);

			// Frequency indexes 0 to 7 map to the eight frequency items; hour indexes 0 to 23 map
			// to the 24 hour items.
			comboBoxFrequency.SelectedIndex = UpdateManager.ScheduledFrequency;
			comboBoxHour.SelectedIndex = UpdateManager.ScheduledHour;
			
			textBoxRemoteFolder.Text = UpdateManager.RemoteFolder;
      textBoxDownloadFolder.Text = UpdateManager.ServerModeDownloadFolder;
      // UpdatesToKeep is 1-based while the combo is 0-based: a stored value of 3 selects index 2.
      // The six items cover values 1 to 6.
      comboBoxUpdatesToKeep.SelectedIndex = (int)UpdateManager.UpdatesToKeep - 1;

      treeViewUpdatableGroups.AfterCheck += new TreeViewEventHandler(TreeViewUpdatableGroups_AfterCheck);
      // Aligns the label once now and again whenever the combo moves.
      ComboBoxPlatformsToUpdate_LocationChanged(null, null);
      comboBoxPlatformsToUpdate.LocationChanged += new EventHandler(ComboBoxPlatformsToUpdate_LocationChanged);
     }
		/// <summary>
		/// Read by the caller after the dialog closes.
		/// </summary>
		public bool Restart
		{
			get
			{
				return restart;
			}
		}

		/// <summary>
		/// Rebuilds the platform combo and tree after the form loads, when AfterCheck is attached
		/// and parent check states can follow their children.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

      FillApplicationsToUpdate();
		}

    /// <summary>
    /// Centres the two buttons with a 10-pixel gap: with Width 400 and buttonOK.Width 75, OK goes
    /// to 120 and Cancel to 205.
    /// </summary>
    protected override void OnCreateControl()
    {
      base.OnCreateControl();

      buttonOK.Left = this.Width / 2 - buttonOK.Width - 5;
      buttonCancel.Left = this.Width / 2 + 5;
    }

    /// <summary>
    /// Keeps the label's right edge 5 pixels left of the combo.
    /// </summary>
    void ComboBoxPlatformsToUpdate_LocationChanged(object sender, EventArgs e)
    {
      labelPlatformsToUpdate.Left
        = comboBoxPlatformsToUpdate.Left 
        - labelPlatformsToUpdate.Width
        - 5;
    }

    /// <summary>
    /// Fills the platform combo and then the tree of update groups; both depend on the selected
    /// mode, so ComboBoxMode_SelectedIndexChanged calls this again on every mode change.
    /// </summary>
    private void FillApplicationsToUpdate()
    {
      comboBoxPlatformsToUpdate.BeginUpdate();

      comboBoxPlatformsToUpdate.Items.Clear();
      comboBoxPlatformsToUpdate.Items.Add(Resources.Manager.GetString("64-bit and 32-bit"));
      comboBoxPlatformsToUpdate.Items.Add(Resources.Manager.GetString("64-bit only"));
      comboBoxPlatformsToUpdate.Items.Add(Resources.Manager.GetString("32-bit only"));
      
      // Starts at None. If the final value matches none of the three branches below, no item is
      // selected, since Items.Clear dropped the previous selection.
      Deployment.TX.Platform platformsToUpdate = Deployment.TX.Platform.None;
      
      // In server mode the user chooses platforms freely; otherwise the combo is disabled and only
      // shows the platforms of installed groups.
      if (comboBoxMode.SelectedIndex == (int)UpdateMode.Server)
      {
        comboBoxPlatformsToUpdate.Enabled = true;
        platformsToUpdate = UpdateManager.PlatformsToUpdate;
      }
      else
      {
        comboBoxPlatformsToUpdate.Enabled = false;

        foreach (UpdateGroup updateGroup in UpdateManager.InstalledGroups)
        {
          if (updateGroup.UpdateType == UpdateType.None)
            continue;
          
          // Platforms of every update in installed groups with a real UpdateType are combined with
          // bitwise OR.
          foreach (BaseUpdate update in updateGroup.Updates)
            platformsToUpdate |= update.Platform;
        }
      }

      if (platformsToUpdate == Deployment.TX.Platform.Both)
        comboBoxPlatformsToUpdate.SelectedIndex = 0;
      else if (platformsToUpdate == Deployment.TX.Platform.x64)
        comboBoxPlatformsToUpdate.SelectedIndex = 1;
      else if (platformsToUpdate == Deployment.TX.Platform.x86)
        comboBoxPlatformsToUpdate.SelectedIndex = 2;
      
      comboBoxPlatformsToUpdate.EndUpdate();

      // Roots are version nodes created on demand; children are update groups, each under the root
      // whose text matches its major.minor version.
      treeViewUpdatableGroups.Nodes.Clear();

      foreach (KeyValuePair<UpdateGroup, bool> updatableGroup in UpdateManager.UpdatableGroups)
      {
        UpdateGroup updatableGroup2 = updatableGroup.Key;

        if (updatableGroup2.UpdateType == UpdateType.None)
          continue;

        // Outside server mode only groups that are installed are listed.
        if (comboBoxMode.SelectedIndex != (int)UpdateMode.Server
          && !UpdateManager.InstalledGroups.Contains(updatableGroup2))
        {
          continue;
        }

        ThreeStateTreeNode updatableGroupVersionNode = GetVersionNode(updatableGroup2.Version);

        if (updatableGroupVersionNode == null)
        {
          updatableGroupVersionNode = new ThreeStateTreeNode(updatableGroup2.Version.GetMajorMinorString());

          treeViewUpdatableGroups.Nodes.Add(updatableGroupVersionNode);
        }

        // Node text is the UpdateType, a tab, then distinct product names joined by commas. Names
        // already contained in the text are skipped.
        string updatableGroupTip = updatableGroup2.UpdateType + ":\t";

        for (int i = 0; i < updatableGroup2.Updates.Count; i++)
        {
          string updatableGroupProductName = updatableGroup2.Updates[i].ProductName;

          if (updatableGroupTip.Contains(updatableGroupProductName))
            continue;

          if (i > 0)
            updatableGroupTip += ", ";

          updatableGroupTip += updatableGroupProductName;

          // When the text grows wider than the tree minus 100 pixels, the last name is dropped and
          // "..." appended: "Full:\tA, B" that is too wide becomes "Full:\tA...".
          if (TextRenderer.MeasureText(updatableGroupTip, Font).Width
            > treeViewUpdatableGroups.Width - 100)
          {
            updatableGroupTip = updatableGroupTip.Replace(", " + updatableGroupProductName, "") + "...";
            break;
          }              
        }

        ThreeStateTreeNode updatableGroupNode
          = new ThreeStateTreeNode(updatableGroupTip);

        // The Tag links the node back to its UpdateGroup; AfterCheck uses it to tell children from
        // roots, and ButtonOK_Click uses it to find each group's node.
        updatableGroupNode.Tag = updatableGroup2;

        updatableGroupVersionNode.Nodes.Add(updatableGroupNode);

        // Set after the node joins its parent, so a hooked AfterCheck can recompute the version
        // node's state.
        updatableGroupNode.Checked = updatableGroup.Value;
      }
    }

    /// <summary>
    /// Returns the root node whose text equals the version's major.minor string, or null when there
    /// is none yet.
    /// </summary>
    private ThreeStateTreeNode GetVersionNode(Version inVersion)
    {
      string text = inVersion.GetMajorMinorString();
      
      foreach (ThreeStateTreeNode rootNode in treeViewUpdatableGroups.Nodes)
      {
        if (rootNode != null && rootNode.Text == text)
          return rootNode;
      }
      
      return null;
    }

    /// <summary>
    /// Keeps checks consistent: a child change updates its siblings and the parent's three-way
    /// state, and a parent change is copied to every child.
    /// </summary>
    private void TreeViewUpdatableGroups_AfterCheck(object sender, TreeViewEventArgs e)
    {
      ThreeStateTreeNode node = e.Node as ThreeStateTreeNode;

      if (node == null)
        return;

      UpdateGroup updateGroup = node.Tag as UpdateGroup;
      
      if (updateGroup != null)
      {// child node
        ThreeStateTreeNode parentNode = node.Parent as ThreeStateTreeNode;
        
        if (parentNode == null)
          return;

        ThreeStateTreeNode nodeAll = null;
        List<ThreeStateTreeNode> nodeManuals = new List<ThreeStateTreeNode>();

        int nCheckedNodes = 0;

        foreach (ThreeStateTreeNode childNode in parentNode.Nodes)
        {
          // When the changed group's UpdateType is not Custom, the first sibling becomes nodeAll
          // and the others go to nodeManuals; for a Custom group every sibling goes to nodeManuals
          // and nodeAll stays null.
          if (updateGroup.UpdateType != UpdateType.Custom
            && nodeAll == null)
          {
            nodeAll = childNode;
          }
          else
          {
            nodeManuals.Add(childNode);
          }
          
          if (childNode.Checked)
            nCheckedNodes++;
        }
        
        // Parent state comes from the child count: 3 children with 2 checked gives Indeterminate.
        // The count is taken before the cascade below changes any siblings.
        CheckState parentCheckState = CheckState.Unchecked;
        
        if (nCheckedNodes == parentNode.Nodes.Count)
          parentCheckState = CheckState.Checked;
        else if (nCheckedNodes > 0)
          parentCheckState = CheckState.Indeterminate;

        // Detaching the handler stops the programmatic Checked changes below from re-entering this
        // method.
        treeViewUpdatableGroups.AfterCheck -= new TreeViewEventHandler(TreeViewUpdatableGroups_AfterCheck);

        // Unchecking nodeAll unchecks the rest; checking any other sibling also checks nodeAll.
        if (node == nodeAll)
        {
          if (node.Checked == false)
          {
            foreach (ThreeStateTreeNode nodeManual in nodeManuals)
              nodeManual.Checked = false;
          }
        }
        else if (node.Checked == true && nodeAll != null)
        {
          nodeAll.Checked = true;
        }

        parentNode.CheckState = parentCheckState;
        treeViewUpdatableGroups.AfterCheck += new TreeViewEventHandler(TreeViewUpdatableGroups_AfterCheck);

        return;
      }
      
      // parent node
      foreach (ThreeStateTreeNode childNode in node.Nodes)
      {
        // The handler is detached around each child so copying the parent's state does not start
        // the child branch for every child.
        treeViewUpdatableGroups.AfterCheck -= new TreeViewEventHandler(TreeViewUpdatableGroups_AfterCheck);
        childNode.Checked = node.Checked;
        treeViewUpdatableGroups.AfterCheck += new TreeViewEventHandler(TreeViewUpdatableGroups_AfterCheck);
      }
    }

    /// <summary>
    /// Shows only the folder controls the chosen mode uses, then refills the tree because the
    /// listed groups depend on the mode.
    /// </summary>
    private void ComboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch ((UpdateMode)(byte)comboBoxMode.SelectedIndex) 
			{
			case UpdateMode.Single:

        labelModeHelp.Text = Resources.Manager.GetString("$SingleMode");
        labelFolder.Visible = false;
        textBoxRemoteFolder.Visible = false;
        buttonBrowseNetworkFolder.Visible = false;
        textBoxDownloadFolder.Visible = false;
        buttonBrowseDownloadFolder.Visible = false;
        labelUpdatesToKeep.Visible = false;
        comboBoxUpdatesToKeep.Visible = false;

				break;

			case UpdateMode.Client:

        labelModeHelp.Text = Resources.Manager.GetString("$ClientMode");
				labelFolder.Visible = true;
				textBoxRemoteFolder.Visible = true;
				buttonBrowseNetworkFolder.Visible = true;
        textBoxDownloadFolder.Visible = false;
				buttonBrowseDownloadFolder.Visible = false;
        labelUpdatesToKeep.Visible = false;
        comboBoxUpdatesToKeep.Visible = false;

        // Applies the client rule at once: with install unchecked, scheduling is cleared.
        CheckBoxInstallUpdates_CheckedChanged(null, null);

				break;

			case UpdateMode.Server: 

        labelModeHelp.Text = Resources.Manager.GetString("$ServerMode");
				labelFolder.Visible = true;
				textBoxRemoteFolder.Visible = false;
				buttonBrowseNetworkFolder.Visible = false;
				textBoxDownloadFolder.Visible = true;
				buttonBrowseDownloadFolder.Visible = true;
        labelUpdatesToKeep.Visible = true;
        comboBoxUpdatesToKeep.Visible = true;

				break;
			}

      FillApplicationsToUpdate();
		}

		/// <summary>
		/// Scheduling enables the hour, frequency and install controls. In client mode install
		/// follows the schedule checkbox; in any mode, unscheduling also clears install.
		/// </summary>
		private void CheckBoxScheduledSearch_CheckedChanged(object sender, EventArgs e)
		{
      comboBoxHour.Enabled = checkBoxIsScheduled.Checked;
      checkBoxInstallUpdates.Enabled = checkBoxIsScheduled.Checked;
      labelFrequency.Enabled = 
        comboBoxFrequency.Enabled =
        checkBoxIsScheduled.Checked;

      if (comboBoxMode.SelectedIndex == (int)UpdateMode.Client
        || !checkBoxIsScheduled.Checked)
      {
        checkBoxInstallUpdates.Checked = checkBoxIsScheduled.Checked;
      }
    }

    /// <summary>
    /// In client mode, unchecking install unchecks scheduling. That in turn runs
    /// CheckBoxScheduledSearch_CheckedChanged, which sets install to false again; since it is
    /// already false, no further event fires.
    /// </summary>
    private void CheckBoxInstallUpdates_CheckedChanged(object sender, EventArgs e)
    {
      if (comboBoxMode.SelectedIndex == (int)UpdateMode.Client
        && !checkBoxInstallUpdates.Checked)
      {
        checkBoxIsScheduled.Checked = false;
      }
    }

		/// <summary>
		/// Saves values to UpdateManager and the registry in order. Each early return keeps the
		/// dialog open with the values written before it already saved.
		/// </summary>
		private void ButtonOK_Click(object sender, EventArgs e)
		{
			// The key is opened writable; without it nothing is saved and the dialog stays open.
			RegistryKey zalsaniaUpdateKey = Program.GetZalsaNiaUpdateKey(true);
			
			if (zalsaniaUpdateKey == null)
				return;

			UpdateManager.ChecksAtStartup = checkBoxCheckAtStartup.Checked;
			zalsaniaUpdateKey.SetValue("ChecksAtStartup", checkBoxCheckAtStartup.Checked);

      // The platform choice is saved only when the combo is enabled, that is, in server mode.
      if (comboBoxPlatformsToUpdate.Enabled)
      {
        if (comboBoxPlatformsToUpdate.SelectedIndex == 0)
          UpdateManager.PlatformsToUpdate = Deployment.TX.Platform.Both;
        else if (comboBoxPlatformsToUpdate.SelectedIndex == 1)
          UpdateManager.PlatformsToUpdate = Deployment.TX.Platform.x64;
        else if (comboBoxPlatformsToUpdate.SelectedIndex == 2)
          UpdateManager.PlatformsToUpdate = Deployment.TX.Platform.x86;
      }

      bool isAtLeastOneGroupToUpdateChecked = false;

      // Keys are copied first so the loop can assign through the indexer without enumerating the
      // collection it changes.
      UpdateGroup[] updateGroups = new UpdateGroup[UpdateManager.UpdatableGroups.Keys.Count];
      UpdateManager.UpdatableGroups.Keys.CopyTo(updateGroups, 0);

      foreach (UpdateGroup updateGroup in updateGroups)
      {
        ThreeStateTreeNode versionNode = GetVersionNode(updateGroup.Version);

        if (versionNode == null)
          continue;

        ThreeStateTreeNode updatableGroupNode = null;

        foreach (ThreeStateTreeNode childNode in versionNode.Nodes)
        {
          // Matches by reference to the UpdateGroup stored in the node's Tag.
          if (childNode.Tag == updateGroup)
          {
            updatableGroupNode = childNode;
            break;
          }
        }
      
        // Groups with no node, such as uninstalled ones outside server mode, keep their stored
        // value.
        if (updatableGroupNode == null)
          continue;

        UpdateManager.UpdatableGroups[updateGroup] = updatableGroupNode.Checked;        
        // Each group is saved under the value name from its GetKey.
        zalsaniaUpdateKey.SetValue(updateGroup.GetKey(), updatableGroupNode.Checked);

        if (updatableGroupNode.Checked)
          isAtLeastOneGroupToUpdateChecked = true;
      }

			switch (comboBoxMode.SelectedIndex)
			{
			case (int) UpdateMode.Single:
				UpdateManager.Mode = UpdateMode.Single;
				zalsaniaUpdateKey.SetValue("Mode", "Single");
				restart = true;
				break;

			case (int) UpdateMode.Client:
				UpdateManager.Mode = UpdateMode.Client;
				zalsaniaUpdateKey.SetValue("Mode", "Client");
				restart = true;
				
				string remoteFolder = textBoxRemoteFolder.Text;

				// A missing server folder asks the user: Yes returns to edit it, No carries on
				// without saving the folder. An existing folder is saved only when it differs.
				if (!Directory.Exists(remoteFolder))
				{
					if (System.Windows.Forms.MessageBox.Show(this, Resources.Manager.GetString("The server folder doesn't exist, it will be ignored. Do you want to specify another folder?"), 
						Resources.Manager.GetString("Error"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
						return;
				}
				else if (UpdateManager.RemoteFolder != remoteFolder)
				{
					zalsaniaUpdateKey.SetValue("RemoteFolder", remoteFolder);
					UpdateManager.RemoteFolder = remoteFolder;
					restart = true;
				}
				break;

			case (int) UpdateMode.Server:
        // Server mode needs at least one checked group; the check runs before Mode is written.
        if (!isAtLeastOneGroupToUpdateChecked)
        {
          MessageBox.Show(Resources.Manager.GetString("At least one application to update must be selected in Server Mode."),
            ZalsaNia.Kernel.SX.UI.Application.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }

				UpdateManager.Mode = UpdateMode.Server;
				zalsaniaUpdateKey.SetValue("Mode", "Server");
				restart = true;
				
				// Trailing separators are trimmed so the paths compare equal: "D:\Updates\"
				// becomes "D:\Updates".
				string downloadFolder = textBoxDownloadFolder.Text.TrimEnd('\\').TrimEnd('/');
				string tempFolder = Path.GetTempPath().TrimEnd('\\').TrimEnd('/');

				if (tempFolder != null)
				{
					DirectoryInfo tempDirInfo = new DirectoryInfo(tempFolder);
					DirectoryInfo downloadDirInfo = null;

					try
					{
						// DirectoryInfo throws ArgumentException for malformed paths, including an
						// empty text box.
						downloadDirInfo = new DirectoryInfo(downloadFolder);
					}
					catch (ArgumentException)
					{
						MessageBox.Show(Resources.Manager.GetString("The server folder format is not correct."),
              ZalsaNia.Kernel.SX.UI.Application.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				
					// Walks from the download folder up through its parents: with temp "C:\Temp",
					// "C:\Temp\Srv" is rejected when its parent matches. Directory.GetParent
					// returns null at the root, which ends the loop.
					while (downloadDirInfo != null)
					{
						if (downloadDirInfo.FullName == tempDirInfo.FullName)
						{
							MessageBox.Show(Resources.Manager.GetString("The server folder cannot be located in the temporary directory."), 
								ZalsaNia.Kernel.SX.UI.Application.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					
						downloadDirInfo = Directory.GetParent(downloadDirInfo.FullName);
					}
				}
				
				// Retries creation while the user picks Retry; Cancel returns with the dialog
				// open.
				while (!Directory.Exists(downloadFolder))
				{
					try
					{
						Directory.CreateDirectory(downloadFolder);
					}
					catch
					{
						if (MessageBox.Show(Resources.Manager.GetString("Unable to create the server folder. Please grant write access then click Retry."), 
							Resources.Manager.GetString("Warning"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
							continue;
						else
							return;
					}
				}
				
				if (!Directory.Exists(downloadFolder))
				{
					if (MessageBox.Show(Resources.Manager.GetString("The server folder doesn't exist, it will be ignored. Do you want to specify another folder?"), 
						Resources.Manager.GetString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
						return;
				}
				else
				{
					zalsaniaUpdateKey.SetValue("ServerModeDownloadFolder", downloadFolder);
					UpdateManager.ServerModeDownloadFolder = downloadFolder;
				}

				// Two marker files in the download folder. They are created only when neither
				// exists: the .dat file gets "1" and the .txt file gets the header lines from
				// UpdateDeployer.AddHeader.
				string zalsaNiaUpdateFile = downloadFolder + @"\ZalsaNia'Update.dat";
				string zalsaNiaUpdateFileTxt = downloadFolder + @"\ZalsaNia'Update.txt";
				
				while (!File.Exists(zalsaNiaUpdateFile) && !File.Exists(zalsaNiaUpdateFileTxt))
				{
					try
					{
						StreamWriter sw = File.CreateText(zalsaNiaUpdateFile);
          
						sw.Write("1");
          
						sw.Close();

            List<string> lines = new List<string>();
            UpdateDeployer.AddHeader(lines);
            File.WriteAllLines(zalsaNiaUpdateFileTxt, lines.ToArray());
          }
					catch
					{
						if (MessageBox.Show(Resources.Manager.GetString("You must grant write access to the server folder. Please grant write access then click Retry."), 
							Resources.Manager.GetString("Warning"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
							continue;
						else
							return;
					}
				}

        // Combo index + 1 gives the enum value, saved in the registry by name.
        if (UpdateManager.UpdatesToKeep != (UpdatesToKeep)(byte)(comboBoxUpdatesToKeep.SelectedIndex + 1))
        {
          UpdateManager.UpdatesToKeep = (UpdatesToKeep)(byte)(comboBoxUpdatesToKeep.SelectedIndex + 1);
          zalsaniaUpdateKey.SetValue("UpdatesToKeep", UpdateManager.UpdatesToKeep.ToString());
        }

				break;
			}

			// Choosing No to the install warning returns before any schedule setting is saved.
			if (checkBoxInstallUpdates.Checked
        && MessageBox.Show(Resources.Manager.GetString("$InstallUpdatesWarning"), Resources.Manager.GetString("Warning"), 
          MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			// The old state is captured before being overwritten, to decide later whether a task
			// must be deleted.
			bool wasScheduled = UpdateManager.IsScheduled;
			bool isScheduledModified = (UpdateManager.IsScheduled != checkBoxIsScheduled.Checked);
			
			/* Planning */UpdateManager.IsScheduled = checkBoxIsScheduled.Checked;
			zalsaniaUpdateKey.SetValue("IsScheduled", checkBoxIsScheduled.Checked);

      // InstallUpdates is saved only while scheduled; otherwise it is cleared in memory only.
      if (UpdateManager.IsScheduled)
      {
        if (UpdateManager.InstallUpdates != checkBoxInstallUpdates.Checked)
        {
          UpdateManager.InstallUpdates = checkBoxInstallUpdates.Checked;
          zalsaniaUpdateKey.SetValue("InstallUpdates", checkBoxInstallUpdates.Checked);
        }
      }
      else
      {
        UpdateManager.InstallUpdates = false;
      }

			// A change of frequency or hour marks the schedule modified so the task is recreated
			// with the new values.
			if (UpdateManager.ScheduledFrequency != comboBoxFrequency.SelectedIndex)
			{
				/* Planning */UpdateManager.ScheduledFrequency = comboBoxFrequency.SelectedIndex;
				zalsaniaUpdateKey.SetValue("ScheduledFrequency", comboBoxFrequency.SelectedIndex);
				isScheduledModified = true;
			}

			if (UpdateManager.ScheduledHour != comboBoxHour.SelectedIndex)
			{
				/* Planning */UpdateManager.ScheduledHour = comboBoxHour.SelectedIndex;
				zalsaniaUpdateKey.SetValue("ScheduledHour", comboBoxHour.SelectedIndex);
				isScheduledModified = true;
			}

			// Creation uses /F, so an existing task is replaced. Deletion runs only when a
			// schedule existed before.
			if (isScheduledModified)
			{
				if (checkBoxIsScheduled.Checked)
				{
					CreateScheduledTask(comboBoxFrequency.SelectedIndex, comboBoxHour.SelectedIndex);
				}
				else if (wasScheduled)
				{
					DeleteScheduledTask();
				}
			}			

			zalsaniaUpdateKey.Close();

			// Setting DialogResult before Close lets a caller of ShowDialog see OK; the trace
			// lines run after closing.
			DialogResult = DialogResult.OK;
			Close();

			Trace.WriteLine();						
			Trace.WriteTimeAndLine("UpdateManager.Mode: " + Enum.GetName(typeof(UpdateMode), UpdateManager.Mode));
			Trace.WriteTimeAndLine("OptionsForm.buttonOK_Click: Succeeded");
			Trace.WriteLine();
		}

    /// <summary>
    /// Escapes text for placing inside double quotes on a Windows command line. Backslashes before
    /// a quote are doubled plus one, so a\"b becomes a\\\"b. Trailing backslashes are doubled, so
    /// dir\ becomes dir\\ and does not escape the closing quote. Null or empty input is returned
    /// unchanged.
    /// </summary>
    private static string EscapeArgument(string inValue)
    {
      if (string.IsNullOrEmpty(inValue))
        return inValue;

      StringBuilder escaped = new StringBuilder();
      int backslashes = 0;

      foreach (char c in inValue)
      {
        if (c == '\\')
        {
          backslashes++;
          continue;
        }

        if (c == '"')
          escaped.Append('\\', backslashes * 2 + 1);
        else
          escaped.Append('\\', backslashes);

        escaped.Append(c);
        backslashes = 0;
      }

      escaped.Append('\\', backslashes * 2);

      return escaped.ToString();
    }

    /// <summary>
    /// Builds a weekly schedule: frequency 0 gives every day (*), 1 to 7 give MON to SUN, and any
    /// other value leaves /D without a day. The start time is the text of the hour item at
    /// inHourIdx.
    /// </summary>
    internal void CreateScheduledTask(int inFrequency, int inHourIdx)
    {
      ProcessStartInfo psi = new ProcessStartInfo("Schtasks.exe");

      if (Environment.OSVersion.Version.Major >= 6)
				psi.WindowStyle = ProcessWindowStyle.Hidden;
			
			if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor < 2)
				psi.FileName = Application.StartupPath + "/../Deployment/Update/WinXP32/Schtasks.exe";
			
			StringBuilder args = new StringBuilder("/SC ");
			
			args.Append("WEEKLY /MO 1 /D ");

			switch (inFrequency)
			{
				case 0: args.Append("*"); break;
				case 1: args.Append("MON"); break;
				case 2: args.Append("TUE"); break;
				case 3: args.Append("WED"); break;
				case 4: args.Append("THU"); break;
				case 5: args.Append("FRI"); break;
				case 6: args.Append("SAT"); break;
				case 7: args.Append("SUN"); break;
			}
			
			args.Append(" ");
			
			string hour = (string)comboBoxHour.Items[inHourIdx];

      CredentialsForm credentialsForm = new CredentialsForm();

      credentialsForm.label.Text = Resources.Manager.GetString("Please provide your password for running the scheduled task:");
      credentialsForm.textBoxAccount.Text = Environment.UserDomainName + "\\" + Environment.UserName;
      credentialsForm.textBoxAccount.Enabled = false;
      credentialsForm.StartPosition = FormStartPosition.CenterParent;
      
			credentialsForm.ShowDialog();
			
			// /TR wraps the executable path in escaped quotes and adds /scheduled; /RL HIGHEST is
			// added only on major 6 or above. Account and password are escaped before being
			// quoted.
			psi.Arguments = 
        "/Create /TN " + 
        (Environment.OSVersion.Version.Major >= 6 ? "\"ZALSANIA\\ZalsaNia Update\\Download Updates\" " : "\"ZalsaNia Update - Download\" ") + 
        "/TR \"\\\"" + Application.ExecutablePath + "\\\" /scheduled\" " +
        args.ToString() +
				"/ST " + hour + " " +
        (Environment.OSVersion.Version.Major >= 6 ? "/RL HIGHEST " : string.Empty) +
        "/RU \"" + EscapeArgument(credentialsForm.textBoxAccount.Text) + "\" " +
        "/RP \"" + EscapeArgument(credentialsForm.textBoxPassword.Text) + "\" " +
        "/F";
			
			Process process = Process.Start(psi);
								
			// Waits up to 300000 ms (5 minutes); a timeout or non-zero exit shows an error chosen
			// by OS version.
			if (!process.WaitForExit(300000) || process.ExitCode != 0)
			{
				if (Environment.OSVersion.Version.Major < 6)
				{
					MessageBox.Show("Scheduled tasks cannot be created on your XP or Server 2003 x64 OS:" 
						+ Environment.NewLine + Environment.NewLine 
						+ "For solving this problem visit www.microsoft.com, search, download and install the Microsoft Hotfix 960608.", 
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{				
					MessageBox.Show(Resources.Manager.GetString("Unable to create a Scheduled Task on this computer."), Resources.Manager.GetString("Error"));
				}
			}
    }
    
    /// <summary>
    /// Tries the same four task names as CheckScheduledTaskPath, in the same order, and stops at
    /// the first delete that exits 0 within 10 seconds. The error appears only if all four fail.
    /// CreateScheduledTask uses the fourth name.
    /// </summary>
    internal void DeleteScheduledTask()
    {
      ProcessStartInfo psi = new ProcessStartInfo("Schtasks.exe");

			if (Environment.OSVersion.Version.Major >= 6)
				psi.WindowStyle = ProcessWindowStyle.Hidden;
      
      if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor < 2)
				psi.FileName = Application.StartupPath + "/../Deployment/Update/WinXP32/Schtasks.exe";
			
      psi.Arguments = "/Delete " +
        (System.Environment.OSVersion.Version.Major >= 6 ? "/TN \"Aldaria Software\\ZalsaNia'Update\\Download Updates\" " : "/TN \"ZalsaNia'Update - Download\" ") +
				" /F";
			
			Process process = Process.Start(psi);

      if (!process.WaitForExit(10000) || process.ExitCode != 0)
      {
        psi.Arguments = "/Delete " +
          (System.Environment.OSVersion.Version.Major >= 6 ? "/TN \"Aldaria Software\\ZalsaNia Update\\Download Updates\" " : "/TN \"ZalsaNia'Update - Download\" ") +
          " /F";

        process = Process.Start(psi);

        if (!process.WaitForExit(10000) || process.ExitCode != 0)
        {
          psi.Arguments = "/Delete " +
            (System.Environment.OSVersion.Version.Major >= 6 ? "/TN \"ZALSANIA\\ZalsaNia'Update\\Download Updates\" " : "/TN \"ZalsaNia'Update - Download\" ") +
            " /F";

          process = Process.Start(psi);

          if (!process.WaitForExit(10000) || process.ExitCode != 0)
          {
            psi.Arguments = "/Delete " +
              (System.Environment.OSVersion.Version.Major >= 6 ? "/TN \"ZALSANIA\\ZalsaNia Update\\Download Updates\" " : "/TN \"ZalsaNia Update - Download\" ") +
              " /F";

            process = Process.Start(psi);

            if (!process.WaitForExit(10000) || process.ExitCode != 0)
            {
              MessageBox.Show(Resources.Manager.GetString("Unable to delete the Scheduled Task on this computer."), Resources.Manager.GetString("Error"));
            }
          }
        }
      }
    }

    /// <summary>
    /// The designer also gives buttonCancel DialogResult.Cancel, so closing reports Cancel.
    /// </summary>
    private void ButtonCancel_Click(object sender, EventArgs e)
		{
			Close();

			Trace.WriteLine();			
			Trace.WriteTimeAndLine("OptionsForm.buttonCancel_Click: Succeeded");
			Trace.WriteLine();
		}

    /// <summary>
    /// Picks the server-mode download folder; cancelling leaves the text unchanged.
    /// </summary>
    private void ButtonBrowseDownloadFolder_Click(object sender, EventArgs e)
    {
      FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
      
      folderBrowserDialog.Description = labelFolder.Text;
      
      if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
        textBoxDownloadFolder.Text = folderBrowserDialog.SelectedPath;
    }

    /// <summary>
    /// Picks the client-mode remote folder; cancelling leaves the text unchanged.
    /// </summary>
    private void ButtonBrowse_Click(object sender, EventArgs e)
    {
      FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
      
      folderBrowserDialog.Description = labelFolder.Text;
      
      if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
        textBoxRemoteFolder.Text = folderBrowserDialog.SelectedPath;
    }

    /// <summary>
    /// Hands proxy editing to UpdateManager, passing this form.
    /// </summary>
    private void LinkLabelProxySettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      UpdatesUpdateManager.ModifyProxySettings(this);
    }

    /// <summary>
    /// Hands proxy credential editing to UpdateManager, passing this form.
    /// </summary>
    private void LinkLabelProxyCredentials_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      UpdatesUpdateManager.ModifyProxyCredentials(this);
    }

    /// <summary>
    /// Sets only the root nodes directly; any effect on children comes from ThreeStateTreeNode.
    /// </summary>
    private void Uncheck_Clicked(object sender, EventArgs e)
    {
      foreach (ThreeStateTreeNode rootNode in treeViewUpdatableGroups.Nodes)
        rootNode.CheckState = CheckState.Unchecked;
    }

    private void Check_Clicked(object sender, EventArgs e)
    {
      foreach (ThreeStateTreeNode rootNode in treeViewUpdatableGroups.Nodes)
        rootNode.CheckState = CheckState.Checked;
    }

		#region Dispose
		/// <summary>
		/// Disposes designer components only when called from Dispose rather than a finalizer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
    }
    #endregion
    /// <summary>
    /// Creates and lays out the controls, with text, sizes and positions from localized resources.
    /// The frequency and hour items fix the index ranges used elsewhere. The Check all and Uncheck
    /// all menu is assigned to the form's ContextMenu, not to the tree's.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
      this.buttonOK = new System.Windows.Forms.Button();
      this.comboBoxUpdatesToKeep = new System.Windows.Forms.ComboBox();
      this.labelUpdatesToKeep = new System.Windows.Forms.Label();
      this.labelFolder = new System.Windows.Forms.Label();
      this.textBoxDownloadFolder = new System.Windows.Forms.TextBox();
      this.buttonBrowseDownloadFolder = new System.Windows.Forms.Button();
      this.buttonBrowseNetworkFolder = new System.Windows.Forms.Button();
      this.textBoxRemoteFolder = new System.Windows.Forms.TextBox();
      this.groupBoxMode = new System.Windows.Forms.GroupBox();
      this.checkBoxInstallUpdates = new System.Windows.Forms.CheckBox();
      this.checkBoxCheckAtStartup = new System.Windows.Forms.CheckBox();
      this.comboBoxMode = new System.Windows.Forms.ComboBox();
      this.checkBoxIsScheduled = new System.Windows.Forms.CheckBox();
      this.comboBoxFrequency = new System.Windows.Forms.ComboBox();
      this.labelModeHelp = new System.Windows.Forms.Label();
      this.labelFrequency = new System.Windows.Forms.Label();
      this.comboBoxHour = new System.Windows.Forms.ComboBox();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.groupBoxApplications = new System.Windows.Forms.GroupBox();
      this.treeViewUpdatableGroups = new ZalsaNia.Deployment.Update.Forms.ThreeStateTreeView();
      this.labelPlatformsToUpdate = new System.Windows.Forms.Label();
      this.comboBoxPlatformsToUpdate = new System.Windows.Forms.ComboBox();
      this.labelVersionsHelp = new System.Windows.Forms.Label();
      this.labelUpdatableGroups = new System.Windows.Forms.Label();
      this.groupBoxProxy = new System.Windows.Forms.GroupBox();
      this.linkLabelProxyCredentials = new System.Windows.Forms.LinkLabel();
      this.linkLabelProxySettings = new System.Windows.Forms.LinkLabel();
      this.groupBoxMode.SuspendLayout();
      this.groupBoxApplications.SuspendLayout();
      this.groupBoxProxy.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
      // 
      // comboBoxUpdatesToKeep
      // 
      resources.ApplyResources(this.comboBoxUpdatesToKeep, "comboBoxUpdatesToKeep");
      this.comboBoxUpdatesToKeep.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxUpdatesToKeep.FormattingEnabled = true;
      this.comboBoxUpdatesToKeep.Items.AddRange(new object[] {
            resources.GetString("comboBoxUpdatesToKeep.Items"),
            resources.GetString("comboBoxUpdatesToKeep.Items1"),
            resources.GetString("comboBoxUpdatesToKeep.Items2"),
            resources.GetString("comboBoxUpdatesToKeep.Items3"),
            resources.GetString("comboBoxUpdatesToKeep.Items4"),
            resources.GetString("comboBoxUpdatesToKeep.Items5")});
      this.comboBoxUpdatesToKeep.Name = "comboBoxUpdatesToKeep";
      // 
      // labelUpdatesToKeep
      // 
      resources.ApplyResources(this.labelUpdatesToKeep, "labelUpdatesToKeep");
      this.labelUpdatesToKeep.Name = "labelUpdatesToKeep";
      // 
      // labelFolder
      // 
      resources.ApplyResources(this.labelFolder, "labelFolder");
      this.labelFolder.Name = "labelFolder";
      // 
      // textBoxDownloadFolder
      // 
      resources.ApplyResources(this.textBoxDownloadFolder, "textBoxDownloadFolder");
      this.textBoxDownloadFolder.Name = "textBoxDownloadFolder";
      // 
      // buttonBrowseDownloadFolder
      // 
      resources.ApplyResources(this.buttonBrowseDownloadFolder, "buttonBrowseDownloadFolder");
      this.buttonBrowseDownloadFolder.Name = "buttonBrowseDownloadFolder";
      this.buttonBrowseDownloadFolder.UseVisualStyleBackColor = true;
      this.buttonBrowseDownloadFolder.Click += new System.EventHandler(this.ButtonBrowseDownloadFolder_Click);
      // 
      // buttonBrowseNetworkFolder
      // 
      resources.ApplyResources(this.buttonBrowseNetworkFolder, "buttonBrowseNetworkFolder");
      this.buttonBrowseNetworkFolder.Name = "buttonBrowseNetworkFolder";
      this.buttonBrowseNetworkFolder.UseVisualStyleBackColor = true;
      this.buttonBrowseNetworkFolder.Click += new System.EventHandler(this.ButtonBrowse_Click);
      // 
      // textBoxRemoteFolder
      // 
      resources.ApplyResources(this.textBoxRemoteFolder, "textBoxRemoteFolder");
      this.textBoxRemoteFolder.Name = "textBoxRemoteFolder";
      // 
      // groupBoxMode
      // 
      resources.ApplyResources(this.groupBoxMode, "groupBoxMode");
      this.groupBoxMode.BackColor = System.Drawing.Color.Transparent;
      this.groupBoxMode.Controls.Add(this.comboBoxUpdatesToKeep);
      this.groupBoxMode.Controls.Add(this.checkBoxInstallUpdates);
      this.groupBoxMode.Controls.Add(this.checkBoxCheckAtStartup);
      this.groupBoxMode.Controls.Add(this.labelUpdatesToKeep);
      this.groupBoxMode.Controls.Add(this.comboBoxMode);
      this.groupBoxMode.Controls.Add(this.textBoxRemoteFolder);
      this.groupBoxMode.Controls.Add(this.checkBoxIsScheduled);
      this.groupBoxMode.Controls.Add(this.buttonBrowseNetworkFolder);
      this.groupBoxMode.Controls.Add(this.comboBoxFrequency);
      this.groupBoxMode.Controls.Add(this.labelFolder);
      this.groupBoxMode.Controls.Add(this.textBoxDownloadFolder);
      this.groupBoxMode.Controls.Add(this.labelModeHelp);
      this.groupBoxMode.Controls.Add(this.buttonBrowseDownloadFolder);
      this.groupBoxMode.Controls.Add(this.labelFrequency);
      this.groupBoxMode.Controls.Add(this.comboBoxHour);
      this.groupBoxMode.Name = "groupBoxMode";
      this.groupBoxMode.TabStop = false;
      // 
      // checkBoxInstallUpdates
      // 
      resources.ApplyResources(this.checkBoxInstallUpdates, "checkBoxInstallUpdates");
      this.checkBoxInstallUpdates.Name = "checkBoxInstallUpdates";
      this.checkBoxInstallUpdates.UseVisualStyleBackColor = true;
      // 
      // checkBoxCheckAtStartup
      // 
      resources.ApplyResources(this.checkBoxCheckAtStartup, "checkBoxCheckAtStartup");
      this.checkBoxCheckAtStartup.Checked = true;
      this.checkBoxCheckAtStartup.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxCheckAtStartup.Name = "checkBoxCheckAtStartup";
      this.checkBoxCheckAtStartup.UseVisualStyleBackColor = true;
      // 
      // comboBoxMode
      // 
      resources.ApplyResources(this.comboBoxMode, "comboBoxMode");
      this.comboBoxMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxMode.FormattingEnabled = true;
      this.comboBoxMode.Items.AddRange(new object[] {
            resources.GetString("comboBoxMode.Items"),
            resources.GetString("comboBoxMode.Items1"),
            resources.GetString("comboBoxMode.Items2")});
      this.comboBoxMode.Name = "comboBoxMode";
      // 
      // checkBoxIsScheduled
      // 
      resources.ApplyResources(this.checkBoxIsScheduled, "checkBoxIsScheduled");
      this.checkBoxIsScheduled.Name = "checkBoxIsScheduled";
      this.checkBoxIsScheduled.UseVisualStyleBackColor = true;
      // 
      // comboBoxFrequency
      // 
      this.comboBoxFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxFrequency.FormattingEnabled = true;
      this.comboBoxFrequency.Items.AddRange(new object[] {
            resources.GetString("comboBoxFrequency.Items"),
            resources.GetString("comboBoxFrequency.Items1"),
            resources.GetString("comboBoxFrequency.Items2"),
            resources.GetString("comboBoxFrequency.Items3"),
            resources.GetString("comboBoxFrequency.Items4"),
            resources.GetString("comboBoxFrequency.Items5"),
            resources.GetString("comboBoxFrequency.Items6"),
            resources.GetString("comboBoxFrequency.Items7")});
      resources.ApplyResources(this.comboBoxFrequency, "comboBoxFrequency");
      this.comboBoxFrequency.Name = "comboBoxFrequency";
      // 
      // labelModeHelp
      // 
      resources.ApplyResources(this.labelModeHelp, "labelModeHelp");
      this.labelModeHelp.ForeColor = System.Drawing.SystemColors.HotTrack;
      this.labelModeHelp.Name = "labelModeHelp";
      // 
      // labelFrequency
      // 
      resources.ApplyResources(this.labelFrequency, "labelFrequency");
      this.labelFrequency.Name = "labelFrequency";
      // 
      // comboBoxHour
      // 
      this.comboBoxHour.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxHour.FormattingEnabled = true;
      this.comboBoxHour.Items.AddRange(new object[] {
            resources.GetString("comboBoxHour.Items"),
            resources.GetString("comboBoxHour.Items1"),
            resources.GetString("comboBoxHour.Items2"),
            resources.GetString("comboBoxHour.Items3"),
            resources.GetString("comboBoxHour.Items4"),
            resources.GetString("comboBoxHour.Items5"),
            resources.GetString("comboBoxHour.Items6"),
            resources.GetString("comboBoxHour.Items7"),
            resources.GetString("comboBoxHour.Items8"),
            resources.GetString("comboBoxHour.Items9"),
            resources.GetString("comboBoxHour.Items10"),
            resources.GetString("comboBoxHour.Items11"),
            resources.GetString("comboBoxHour.Items12"),
            resources.GetString("comboBoxHour.Items13"),
            resources.GetString("comboBoxHour.Items14"),
            resources.GetString("comboBoxHour.Items15"),
            resources.GetString("comboBoxHour.Items16"),
            resources.GetString("comboBoxHour.Items17"),
            resources.GetString("comboBoxHour.Items18"),
            resources.GetString("comboBoxHour.Items19"),
            resources.GetString("comboBoxHour.Items20"),
            resources.GetString("comboBoxHour.Items21"),
            resources.GetString("comboBoxHour.Items22"),
            resources.GetString("comboBoxHour.Items23")});
      resources.ApplyResources(this.comboBoxHour, "comboBoxHour");
      this.comboBoxHour.Name = "comboBoxHour";
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
      // 
      // groupBoxApplications
      // 
      resources.ApplyResources(this.groupBoxApplications, "groupBoxApplications");
      this.groupBoxApplications.Controls.Add(this.treeViewUpdatableGroups);
      this.groupBoxApplications.Controls.Add(this.labelPlatformsToUpdate);
      this.groupBoxApplications.Controls.Add(this.comboBoxPlatformsToUpdate);
      this.groupBoxApplications.Controls.Add(this.labelVersionsHelp);
      this.groupBoxApplications.Controls.Add(this.labelUpdatableGroups);
      this.groupBoxApplications.Name = "groupBoxApplications";
      this.groupBoxApplications.TabStop = false;
      // 
      // treeViewUpdatableGroups
      // 
      resources.ApplyResources(this.treeViewUpdatableGroups, "treeViewUpdatableGroups");
      this.treeViewUpdatableGroups.CheckBoxes = true;
      this.treeViewUpdatableGroups.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
      this.treeViewUpdatableGroups.Name = "treeViewUpdatableGroups";
      MenuItem[] contextMenus = new MenuItem[2];
      contextMenus[0] = new MenuItem(Resources.Manager.GetString("Uncheck all"),
        new EventHandler(Uncheck_Clicked));
      contextMenus[1] = new MenuItem(Resources.Manager.GetString("Check all"),
        new EventHandler(Check_Clicked));
      this.ContextMenu = new ContextMenu(contextMenus);
      // 
      // labelPlatformsToUpdate
      // 
      resources.ApplyResources(this.labelPlatformsToUpdate, "labelPlatformsToUpdate");
      this.labelPlatformsToUpdate.Name = "labelPlatformsToUpdate";
      // 
      // comboBoxPlatformsToUpdate
      // 
      resources.ApplyResources(this.comboBoxPlatformsToUpdate, "comboBoxPlatformsToUpdate");
      this.comboBoxPlatformsToUpdate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxPlatformsToUpdate.FormattingEnabled = true;
      this.comboBoxPlatformsToUpdate.Name = "comboBoxPlatformsToUpdate";
      // 
      // labelVersionsHelp
      // 
      resources.ApplyResources(this.labelVersionsHelp, "labelVersionsHelp");
      this.labelVersionsHelp.Name = "labelVersionsHelp";
      // 
      // labelUpdatableGroups
      // 
      resources.ApplyResources(this.labelUpdatableGroups, "labelUpdatableGroups");
      this.labelUpdatableGroups.Name = "labelUpdatableGroups";
      // 
      // groupBoxProxy
      // 
      resources.ApplyResources(this.groupBoxProxy, "groupBoxProxy");
      this.groupBoxProxy.Controls.Add(this.linkLabelProxyCredentials);
      this.groupBoxProxy.Controls.Add(this.linkLabelProxySettings);
      this.groupBoxProxy.Name = "groupBoxProxy";
      this.groupBoxProxy.TabStop = false;
      // 
      // linkLabelProxyCredentials
      // 
      resources.ApplyResources(this.linkLabelProxyCredentials, "linkLabelProxyCredentials");
      this.linkLabelProxyCredentials.Name = "linkLabelProxyCredentials";
      this.linkLabelProxyCredentials.TabStop = true;
      this.linkLabelProxyCredentials.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelProxyCredentials_LinkClicked);
      // 
      // linkLabelProxySettings
      // 
      resources.ApplyResources(this.linkLabelProxySettings, "linkLabelProxySettings");
      this.linkLabelProxySettings.Name = "linkLabelProxySettings";
      this.linkLabelProxySettings.TabStop = true;
      this.linkLabelProxySettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelProxySettings_LinkClicked);
      // 
      // OptionsForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBoxProxy);
      this.Controls.Add(this.groupBoxApplications);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.groupBoxMode);
      this.MinimizeBox = false;
      this.Name = "OptionsForm";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.groupBoxMode.ResumeLayout(false);
      this.groupBoxMode.PerformLayout();
      this.groupBoxApplications.ResumeLayout(false);
      this.groupBoxApplications.PerformLayout();
      this.groupBoxProxy.ResumeLayout(false);
      this.groupBoxProxy.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
