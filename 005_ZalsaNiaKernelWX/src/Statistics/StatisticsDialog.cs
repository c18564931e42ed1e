/*
 * Shows usage statistics from the local statistics file, an imported *.TopSta file or files
 * downloaded over FTP, merged into the StatisticsDocument held in the document field. Every load
 * path ends in FillResults(), which rebuilds the application list and sets the statistic menu
 * button text, and that text change drives FillStatistic. Each filter control (application,
 * CAD/CAM boxes, statistic-and-value filter, command kind) also re-runs FillStatistic, which asks
 * GetFilteredDataSet to merge the matching data sets and then rebuilds the grid rows. The two menu
 * buttons build their menus on demand from the data sets of the chosen application, and each item
 * keeps its full "Category/Name" key in Tag. Export writes the grid rows, as currently filtered
 * and sorted, to a semicolon-separated file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

using static ZalsaNia.Kernel.SX.String;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Cursors;
using ZalsaNia.Kernel.WX.Dialogs;

using TSDiagnostics = ZalsaNia.Kernel.SX.Diagnostics;
using TSNet = ZalsaNia.Kernel.SX.Net;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using DataGridViewCellStyle = System.Windows.Forms.DataGridViewCellStyle;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;

namespace ZalsaNia.Kernel.WX.Statistics
{
    /// <summary>
    /// ZalsaNia User Statistics dialog box
    /// </summary>
    internal sealed class StatisticsDialog : DialogBox
    {
        #region Handling Methods

        /// <summary>
        /// Window constructor.
        /// </summary>
        /// <param name="inCommand">Creating command</param>
        public StatisticsDialog(Command inCommand) : base(inCommand)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // Handlers are attached only after InitializeComponent, so the designer's initial
            // values (checked CAD/CAM boxes, placeholder filter text) do not trigger a refresh
            // while the dialog is being built.
            comboBoxApplication.SelectedIndexChanged += new EventHandler(comboBoxApplication_SelectedIndexChanged);
            menuButtonStatistic.ContextMenuStripShowing += new ContextMenuStripShowingEventHandler(menuButtonStatistic_ContextMenuStripShowing);
            menuButtonStatistic.TextChanged += new EventHandler(menuButtonStatistic_TextChanged);
            labelStatisticDescriptionTitle.ForeColor = Color.Blue;
            labelStatisticDescription.ForeColor = Color.Blue;
            labelUserCountTitle.ForeColor = labelUserCount.ForeColor = Color.Green;
            // Replaces the grid's default comparison for every column, including the programmatic
            // descending sort by rate that FillStatistic performs.
            dataGridView.SortCompare += new DataGridViewSortCompareEventHandler(dataGridView_SortCompare);

            // Index 1 is "Show Menu Commands" in the designer's item list; it is set before the
            // handler is attached, so no FillStatistic runs against the still-empty document.
            comboBoxCommandsFilter.SelectedIndex = 1;
            comboBoxCommandsFilter.SelectedIndexChanged += new EventHandler(comboBoxCommandsFilter_SelectedIndexChanged);

            // The filter statistic and its value are chosen in two steps: picking a statistic here
            // fills comboBoxValueToFilter, and both changes re-run FillStatistic.
            menuButtonStatisticToFilter.ContextMenuStripShowing += new ContextMenuStripShowingEventHandler(menuButtonStatisticToFilter_ContextMenuStripShowing);
            menuButtonStatisticToFilter.TextChanged += new EventHandler(menuButtonStatisticToFilter_TextChanged);
            comboBoxValueToFilter.SelectedIndexChanged += new EventHandler(comboBoxValueToFilter_SelectedIndexChanged);

            // Both boxes share one handler because GetFilteredDataSet reads the two states
            // together to decide which data sets count as CAD or CAM.
            checkBoxCad.CheckedChanged += new EventHandler(checkBoxCadCam_CheckedChanged);
            checkBoxCam.CheckedChanged += new EventHandler(checkBoxCadCam_CheckedChanged);

            // Download only if the developer registry message is good
            bool isDeveloper = false;
            // The download controls are shown only when the "Download" value under the statistics
            // registry key exactly matches the expected string; a missing key, a missing value or
            // a non-string value (the "as string" cast gives null) leaves them hidden.
            if (!isDeveloper)
            {
                RegistryKey key = StatisticsManager.GetStatisticsKey();
                if (key != null)
                {
                    string value = key.GetValue("Download") as string;
                    if (value == "<download-key>")
                        isDeveloper = true;
                    // The key is disposed as soon as the value has been read, releasing the
                    // registry handle.
                    key.Dispose();
                }
            }
            // Hiding the group alone would leave the inner controls' own IsShown flags as they
            // were, so all three are set from the same flag.
            groupBoxDownload.IsShown = isDeveloper;
            buttonDownload.IsShown = isDeveloper;
            labelDownload.IsShown = isDeveloper;
        }

        #endregion

        /// <summary>
        /// Event called when the user wishes to show his own statistics
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void buttonShowMyStatistics_Click(object sender, EventArgs e)
        {
            // Check if there are statistics saved on the computer
            FillResults(StatisticsManager.GetStatisticsFilePath());
        }

        /// <summary>
        /// Lets the user pick a *.TopSta file and hands it to FillResults(string), which replaces
        /// the current document. If the dialog is cancelled, the data already shown stays
        /// unchanged.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            // Import a statistics saved on the computer
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // With AddExtension off, the chosen name is used exactly as the dialog returns it.
            openFileDialog.AddExtension = false;
            openFileDialog.DefaultExt = "TopSta";
            openFileDialog.Filter = "Statistics file (*.TopSta)|*.TopSta";
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                FillResults(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Opens a dialog allowing the user to download statistics
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void buttonDownload_Click(object sender, EventArgs e)
        {
            // Empty the current data
            document.DataSets.Clear();

            // Display wait messages
            labelDownload.Text = "Scanning FTP folders...";
            // The FTP calls that follow run on the UI thread and block it, so the label is
            // repainted now, before the first call, so that its message can be seen.
            labelDownload.Refresh();

            // Get the subfolders which list all the used stage for statistics
            string rootUrl = "ftp://ftp.vendor.example:21/" + SX.Version.Current.GetMajorMinorString();
            // The root URL ends in the current major.minor version string, so only statistics
            // folders of the running version are scanned.
            List<string> subFolders = null;
            using (new WaitCursor())
            {
                // A null list means the listing failed, as opposed to an empty list, which means
                // there are no stage folders.
                subFolders = TSNet.FtpWebRequest.GetSubDirectories(rootUrl, "<ftp-user>", "<ftp-password>");
            }
            // Returning here leaves document.DataSets already cleared while the grid still shows
            // the rows from the previous load.
            if (subFolders == null)
            {
                labelDownload.Text = "Failed to list the version folder on FTP: " + rootUrl;
                return;
            }

            // Show a download dialog window
            DownloadForm downloadForm = new DownloadForm(subFolders);
            // Cancelling the download form also returns with the data sets already cleared.
            if (downloadForm.ShowDialog(this) != DialogResult.OK)
                return;

            // If only one stage is to be download, update the subfolders variable
            if (downloadForm.comboBox.SelectedIndex != 0)
            {
                // Index 0 keeps every listed folder; any other index narrows the loop to that one
                // folder. For example, choosing the third entry downloads only that stage.
                subFolders.Clear();
                subFolders.Add((string)downloadForm.comboBox.SelectedItem);
            }

            // For each stage folder
            foreach (string subFolder in subFolders)
            {
                // Compute the stage folder url
                string versionUrl = rootUrl + "/" + subFolder;

                // Show wait messages
                labelDownload.Text = "Scanning: " + subFolder + " statistics...";
                labelDownload.Refresh();

                // Get the files
                // Check the number of files in the folder
                List<string> files = null;
                using (new WaitCursor())
                {
                    files = TSNet.FtpWebRequest.GetDirectoryFiles(versionUrl, "<ftp-user>", "<ftp-password>");
                }
                // A failed listing stops the whole download, including the folders not yet
                // visited; data sets already added from earlier folders stay in document, but
                // FillResults is not called.
                if (files == null)
                {
                    labelDownload.Text = "Failed to list the statistics folder on FTP: " + versionUrl;
                    return;
                }
                // An empty folder is skipped without a save prompt, because localDocument is never
                // created for it.
                if (files.Count == 0)
                    continue;

                // For each valid file: download it, read it and keep it in memory
                StatisticsDocument localDocument = null;
                // The wait cursor covers the whole per-file loop of timestamp checks, downloads
                // and reads.
                using (new WaitCursor())
                {
                    for (int i = 0; i < files.Count; i++)
                    {
                        // Show wait messages
                        labelDownload.Text = subFolder + " statistics: Downloading " + i.ToString() + " of " + files.Count.ToString() + " files...";
                        // i is zero-based, so with five files the label reads "Downloading 0 of 5"
                        // for the first file and "4 of 5" for the last.
                        labelDownload.Refresh();

                        // Get a temp filename and compute the file url
                        string filePath = Path.GetTempFileName();
                        string fileUrl = versionUrl + "/" + files[i];

                        // The file must have been modified in the last 120 days
                        DateTime dateTime = TSNet.FtpWebRequest.GetDateTimestamp(fileUrl, "<ftp-user>", "<ftp-password>");
                        // The age is measured against the local clock. For example, a file stamped
                        // 130 days ago gives TotalDays 130 > 120 and is skipped, while a file
                        // stamped exactly 120 days ago is kept.
                        TimeSpan timeSpan = DateTime.Now - dateTime;
                        if (timeSpan.TotalDays > 120)
                            continue;

                        // Download the files
                        if (TSNet.FtpWebRequest.DownloadFile(fileUrl, filePath, "<ftp-user>", "<ftp-password>") != TSNet.Result.Success)
                        {
                            // A single failed download aborts the remaining files and folders, and
                            // the grid is not refreshed.
                            labelDownload.Text = "Failed to download: " + fileUrl;
                            return;
                        }
                        StatisticsDocument statisticsDocument = new StatisticsDocument();
                        // Only files that Read accepts contribute data; the temporary copy is
                        // deleted only on this successful path.
                        if (statisticsDocument.Read(filePath))
                        {
                            // Delete the temp file
                            if (File.Exists(filePath))
                                File.Delete(filePath);

                            // Add the read statistics to the current results
                            document.DataSets.Add(statisticsDocument.UniqueDataSet);

                            // Add in a local document to use if the download of a particular folder is to be saved in a file
                            if (localDocument == null)
                                localDocument = new StatisticsDocument();
                            // The same UniqueDataSet object goes into both the dialog's document
                            // and the per-folder document, so the saved file holds exactly what
                            // this folder added to the results.
                            localDocument.DataSets.Add(statisticsDocument.UniqueDataSet);
                        }
                    }
                }

                // If the local document is not null, asks the user to save it on the computer
                if (localDocument != null)
                {
                    // Show a save file dialog
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    // AddExtension is off, so the proposed name already carries the .TopSta
                    // suffix, e.g. "<folder> Statistics.TopSta".
                    saveFileDialog.AddExtension = false;
                    saveFileDialog.DefaultExt = "TopSta";
                    saveFileDialog.FileName = subFolder + " Statistics.TopSta";
                    saveFileDialog.Title = "Save " + subFolder + " Statistics File";
                    if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        string filePath = saveFileDialog.FileName;
                        string folderPath = Path.GetDirectoryName(filePath);
                        // The chosen folder is created when it is missing, so Write does not fail
                        // on a missing directory.
                        if (!Directory.Exists(folderPath))
                        {
                            Directory.CreateDirectory(folderPath);
                        }
                        localDocument.Write(filePath);
                    }
                }
            }

            // Clear wait message
            labelDownload.Text = "...";

            // Fill the document results
            FillResults();

            // Result sucessful message
            MessageBox.Show("Successful Download", "Download", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Fill the statistics path indicated into the user interfacr
        /// </summary>
        /// <param name="inStatisticsPath">Path to the statistics</param>
        private void FillResults(string inStatisticsPath)
        {
            // Check previous download
            if (!File.Exists(inStatisticsPath))
            {
                // A missing file leaves the current document and grid as they were.
                MessageBox.Show("Statistics file doesn't exist.", "Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Read the local statistics
            document = new StatisticsDocument(); // Empty the current data
            // A fresh document is created first, so data from a previous download or import is
            // never merged with this file.
            document.Read(inStatisticsPath);

            // Fill the document results
            FillResults();

            // Result sucessful message
            MessageBox.Show("Successful Import", "Statistics", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Fill the statistics result into the user interface
        /// </summary>
        private void FillResults()
        {
            // Fille the comboxBoxApplication
            comboBoxApplication.Items.Clear();
            // Emptying the statistic text first means that any FillStatistic call it triggers
            // returns at its empty-text check, rather than rebuilding the grid against the old
            // selection.
            menuButtonStatistic.Text = string.Empty;
            dataGridView.Rows.Clear();

            comboBoxApplication.Items.Add("All Applications");
            foreach (StatisticDataSet dataset in document.DataSets)
            {
                // Several data sets can share an application name, and each name is listed once.
                // All of those data sets are still merged when that name is selected.
                if (!comboBoxApplication.Items.Contains(dataset.ApplicationName))
                    comboBoxApplication.Items.Add(dataset.ApplicationName);
            }
            // The handler is detached around the index change so that selecting "All Applications"
            // does not set the statistic text early; the default statistic is set once, below,
            // after the list is complete.
            comboBoxApplication.SelectedIndexChanged -= new EventHandler(comboBoxApplication_SelectedIndexChanged);
            comboBoxApplication.SelectedIndex = 0;
            comboBoxApplication.SelectedIndexChanged += new EventHandler(comboBoxApplication_SelectedIndexChanged);

            // Fille the statistic statistic
            menuButtonStatistic.Text = "Commands/Commands Use";

            // Both group boxes start disabled in the designer and are enabled only once data has
            // been loaded.
            groupBoxResults.Enabled = true;
            groupBoxExport.Enabled = true;
        }

        /// <summary>
        /// Get the current filtered dataset
        /// </summary>
        /// <returns>Filtered dataset</returns>
        private StatisticDataSet GetFilteredDataSet()
        {
            // The default form applies all filters; the menus call the overload with false, so
            // that they list everything the chosen application has.
            return GetFilteredDataSet(true);
        }

        /// <summary>
        /// Get the current dataset
        /// </summary>
        /// <param name="inFilterValues">True to indicate that also the values filter shall be filtered too</param>
        /// <returns>Filtered dataset</returns>
        private StatisticDataSet GetFilteredDataSet(bool inFilterValues)
        {
            // Chekc if there is a document to show
            StatisticDataSet set = new StatisticDataSet(null);
            // The result is built by merging, through set.Add(dataset, true), every data set that
            // passes the filters into one new StatisticDataSet. With no matching data set, an
            // empty set is returned.
            foreach (StatisticDataSet dataset in document.DataSets)
            {
                // "All Applications" is item 0, added by FillResults(), and selecting it lets
                // every data set through this first test.
                string applicationName = comboBoxApplication.SelectedItem as string;
                if (applicationName == "All Applications" || dataset.ApplicationName == applicationName)
                {
                    // CAD/CAM and value filters apply only when inFilterValues is true; otherwise
                    // the application is the only criterion.
                    if (inFilterValues)
                    {
                        string statisticToFilter = menuButtonStatisticToFilter.Text as string;
                        // A data set counts as CAM when its "CAM/Post-Processors Use" statistic
                        // exists with at least one value. Both boxes unchecked gives an empty
                        // result, CAD only drops CAM data sets, CAM only keeps just CAM data sets,
                        // and both checked keeps all.
                        if (!checkBoxCad.Checked && !checkBoxCam.Checked)
                        {
                            // No kind of statistics to show
                            continue;
                        }
                        else if (checkBoxCad.Checked && !checkBoxCam.Checked)
                        {
                            // Cad, not Cam
                            StatisticData statisticCam = null;
                            // In CAD-only mode, a missing statistic or one with no values both
                            // count as CAD, so such a data set is kept.
                            dataset.TryGetValue("CAM/Post-Processors Use", out statisticCam);
                            if (statisticCam != null && statisticCam.ValuesAndUseCount.Count > 0)
                                continue;
                        }
                        else if (!checkBoxCad.Checked && checkBoxCam.Checked)
                        {
                            // Cam, not Cad
                            StatisticData statisticCam = null;
                            // In CAM-only mode, the data set must have at least one post-processor
                            // value to be kept.
                            dataset.TryGetValue("CAM/Post-Processors Use", out statisticCam);
                            if (statisticCam == null || statisticCam.ValuesAndUseCount.Count == 0)
                                continue;
                        }

                        // Check the values of the statistic to filter
                        if (!string.IsNullOrEmpty(statisticToFilter) &&
                            statisticToFilter != "Click to select a filter..." &&
                            !string.IsNullOrEmpty(comboBoxValueToFilter.Text))
                        {
                            // The value filter applies only when a real statistic is selected (not
                            // empty and not the placeholder) and a value is chosen. For example,
                            // with filter "A/B" equal to "X", a data set that lacks "A/B", or
                            // whose "A/B" has no "X" key, is left out.
                            StatisticData statisticData;
                            bool statisticFoundInFilter = dataset.TryGetValue(statisticToFilter, out statisticData);
                            if (!statisticFoundInFilter || !statisticData.ValuesAndUseCount.ContainsKey(comboBoxValueToFilter.Text))
                                continue;
                        }
                    }

                    // Add tis value to the result
                    set.Add(dataset, true);
                }
            }
            // The returned object is always the freshly built set, even when it is empty.
            return set;
        }

        /// <summary>
        /// Event called when the context menu strip of the menu button statistic is opening
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void menuButtonStatistic_ContextMenuStripShowing(object sender, ContextMenuStripShowingEventArgs e)
        {
            // The menu lists every statistic of the selected application, whatever the CAD/CAM and
            // value filters are, so the user can pick a statistic the filters currently hide.
            StatisticDataSet statisticDataSet = GetFilteredDataSet(false);
            if (statisticDataSet == null)
                return;

            string category = null;
            ToolStripMenuItem categoryMenuItem = null;
            foreach (string statisticKey in statisticDataSet.Keys)
            {
                // Keys have the form "Category/Name": part 0 names the submenu and part 1 the
                // item.
                string[] categoryStatisticOpen = statisticKey.Split('/');

                // Check the category
                if (categoryStatisticOpen[0] != category)
                {
                    // A new category submenu is opened whenever the category differs from that of
                    // the previous key. Keys of one category must therefore come one after another
                    // in Keys order to share a single submenu.
                    category = categoryStatisticOpen[0];
                    categoryMenuItem = e.ContextMenuStrip.AddMenuItem(category);
                }

                // Create the menu item
                ToolStripMenuItem statisticMenuItem = categoryMenuItem.DropDownItems.Add(categoryStatisticOpen[1]) as ToolStripMenuItem;
                // The full key is stored in Tag, because the item text holds only the part after
                // the slash, and menuItemStatistic_Click needs the whole key.
                statisticMenuItem.Tag = statisticKey;
                statisticMenuItem.Click += new EventHandler(menuItemStatistic_Click);

                // Within "Commands", the two general usage statistics are shown in bold.
                if (category == "Commands")
                {
                    if (categoryStatisticOpen[1] == "Commands Use" ||
                        categoryStatisticOpen[1] == "Cam NC Commands Use")
                        statisticMenuItem.Font = new Font(statisticMenuItem.Font, FontStyle.Bold);
                }

                // The current selection is ticked by comparing the full key with the button text.
                if (statisticKey == menuButtonStatistic.Text)
                    statisticMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// Event called when the context menu strip of the menu button statistic to filter is opening
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void menuButtonStatisticToFilter_ContextMenuStripShowing(object sender, ContextMenuStripShowingEventArgs e)
        {
            // "No filter" has no Tag, which makes menuItemStatisticToFilter_Click reset the button
            // to its placeholder text.
            ToolStripMenuItem noFilterMenuItem = e.ContextMenuStrip.AddMenuItem("No filter");
            noFilterMenuItem.Click += new EventHandler(menuItemStatisticToFilter_Click);

            // Like the statistic menu, this uses the application filter only, so the available
            // filter statistics don't depend on the current filter.
            StatisticDataSet statisticDataSet = GetFilteredDataSet(false);
            if (statisticDataSet == null)
                return;

            string category = null;
            ToolStripMenuItem categoryMenuItem = null;
            foreach (KeyValuePair<string, StatisticData> statistic in statisticDataSet)
            {
                // Check statistics with one value per logging
                int count = 0;
                // The counts of all values of the statistic are summed to test whether each user
                // logged exactly one value.
                foreach (UseCount useCount in statistic.Value.ValuesAndUseCount.Values)
                {
                    count += useCount.OverallCount;
                }

                // A statistic is offered as a filter only when that sum is non-zero and equals
                // UserCount. For example, 3 users with values A:2 and B:1 give 3 = 3 and the
                // statistic is listed; A:5 and B:1 give 6 ≠ 3 and it is not.
                if (count != 0 && count == statistic.Value.UserCount)
                {
                    // The same adjacency rule as in the statistic menu applies to the category
                    // submenus here.
                    string[] categoryStatisticOpen = statistic.Key.Split('/');

                    // Check the category
                    if (categoryStatisticOpen[0] != category)
                    {
                        category = categoryStatisticOpen[0];
                        categoryMenuItem = e.ContextMenuStrip.AddMenuItem(category);
                    }

                    // Create the menu item
                    ToolStripMenuItem statisticMenuItem = categoryMenuItem.DropDownItems.Add(categoryStatisticOpen[1]) as ToolStripMenuItem;
                    // The full key in Tag is what ends up in menuButtonStatisticToFilter.Text and
                    // is later looked up by GetFilteredDataSet.
                    statisticMenuItem.Tag = statistic.Key;
                    statisticMenuItem.Click += new EventHandler(menuItemStatisticToFilter_Click);
                }
            }
        }

        /// <summary>
        /// Event called when the use changes the selection inside the combo box Application
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void comboBoxApplication_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any change of application resets the view to the default command statistic, because
            // the chosen statistic may not exist in the new application.
            menuButtonStatistic.Text = "Commands/Commands Use";
        }

        /// <summary>
        /// Event called when the use changes the selected statistic into the menu buttom
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void menuItemStatistic_Click(object sender, EventArgs e)
        {
            // Shared by all statistic items; an item without a string Tag is ignored.
            ToolStripItem item = sender as ToolStripItem;
            if (item == null)
                return;

            string statistic = item.Tag as string;
            if (statistic == null)
                return;

            // Setting the text raises TextChanged, which runs FillStatistic; this is the only
            // refresh this click causes.
            menuButtonStatistic.Text = statistic;
        }

        /// <summary>
        /// Event called when the users select a new filter
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void menuItemStatisticToFilter_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item == null)
                return;

            // Clearing the values first leaves no value selected, so the new statistic acts as a
            // filter only after the user picks a value.
            comboBoxValueToFilter.Items.Clear();

            string statistic = item.Tag as string;
            if (statistic != null)
            {
                // Fill the menu button
                menuButtonStatisticToFilter.Text = statistic;

                // Fill the combox box
                StatisticDataSet statisticDataSet = GetFilteredDataSet(false);
                if (statisticDataSet == null)
                    return;

                StatisticData statisticData;
                // The values come from the application-filtered data, so they list every value the
                // statistic takes for that application.
                if (statisticDataSet.TryGetValue(statistic, out statisticData))
                {
                    foreach (string value in statisticData.ValuesAndUseCount.Keys)
                    {
                        comboBoxValueToFilter.Items.Add(value);
                    }
                }

                // The list is opened at once so the user can choose a value right after choosing
                // the statistic.
                if (comboBoxValueToFilter.Items.Count > 0)
                    comboBoxValueToFilter.DroppedDown = true;
            }
            else
            {
                // The placeholder text is what GetFilteredDataSet treats as "no value filter".
                menuButtonStatisticToFilter.Text = "Click to select a filter...";
            }
        }

        /// <summary>
        /// Event called when the user uses another statistic on the statistic menu button
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void menuButtonStatistic_TextChanged(object sender, EventArgs e)
        {
            // Each change of statistic, command filter, filter statistic, CAD/CAM box or filter
            // value ends up in the same full rebuild done by FillStatistic.
            FillStatistic();
        }

        /// <summary>
        /// Event called when the user uses another row command filter
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void comboBoxCommandsFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillStatistic();
        }

        /// <summary>
        /// Event called when the user uses another statistic to filter on the columns of the data grid view
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void menuButtonStatisticToFilter_TextChanged(object sender, EventArgs e)
        {
            FillStatistic();
        }

        /// <summary>
        /// Event called when the user check / uncheck the check box Cad / Cam
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void checkBoxCadCam_CheckedChanged(object sender, EventArgs e)
        {
            FillStatistic();
        }

        /// <summary>
        /// Event called when the user uses another value of the filter combo box
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void comboBoxValueToFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillStatistic();
        }

        /// <summary>
        /// Check the statistics to display and fill them into the user interface
        /// </summary>
        private void FillStatistic()
        {
            // Check if there is a statistic to show
            if (string.IsNullOrEmpty(menuButtonStatistic.Text))
                return;

            // Check if the filter combox commands filter shall be displayed
            comboBoxCommandsFilter.IsShown = menuButtonStatistic.Text.StartsWith("Commands/");

            // Check if there is a document to show
            StatisticDataSet statisticDataSet = GetFilteredDataSet();
            // GetFilteredDataSet always returns a set, so an empty result reaches the lookup below
            // and not this return.
            if (statisticDataSet == null)
                return;

            // Fill the datagridview
            using (new WaitCursor())
            {
                // Rows are cleared before the lookup, so a statistic missing from the filtered
                // data leaves an empty grid.
                dataGridView.Rows.Clear();

                // Check the statictic to show
                StatisticData statisticData;
                // When the filters remove every data set holding the statistic, the lookup fails;
                // the user count shows 0 and the description label keeps its previous text.
                if (!statisticDataSet.TryGetValue(menuButtonStatistic.Text, out statisticData))
                {
                    labelUserCount.Text = "0";
                    return;
                }

                // Update the statistic description
                labelStatisticDescriptionTitle.Text = "Statistic description:";
                labelStatisticDescription.Text = statisticData.Description;

                // Fille the grid view datas
                int overallCount = 0;
                // overallCount sums every value of the statistic before the command filter is
                // applied, so after that filter the shown rates no longer add up to 100%.
                foreach (UseCount overall in statisticData.ValuesAndUseCount.Values)
                {
                    overallCount += overall.OverallCount;
                }

                // UserCount comes from the merged statistic, so it covers every data set that
                // passed the filters.
                labelUserCount.Text = statisticData.UserCount.ToString();

                foreach (KeyValuePair<string, UseCount> valueAndUse in statisticData.ValuesAndUseCount)
                {
                    // Check commands
                    if (comboBoxCommandsFilter.IsShown)
                    {
                        // Index 1 keeps only keys containing " > " (menu paths), index 2 keeps
                        // only keys without it, and index 0 keeps all. The test runs only while
                        // the combo box is shown, that is, for "Commands/" statistics.
                        if (comboBoxCommandsFilter.SelectedIndex == 1)
                        {
                            // Menu only: show only menu commands
                            if (!valueAndUse.Key.Contains(" > "))
                                continue;
                        }
                        else if (comboBoxCommandsFilter.SelectedIndex == 2)
                        {
                            // Not Menu only: skip menu commands
                            if (valueAndUse.Key.Contains(" > "))
                                continue;
                        }
                    }

                    // Display the current value
                    double rate = valueAndUse.Value.OverallCount * 100.0 / overallCount;
                    // rate is this value's share of all uses, e.g. 25 of 200 gives 12.50%;
                    // userRate is the share of users who used it at least once, e.g. 3 of 12 gives
                    // 25.00%, and it is 0 when there are no users.
                    double userRate = statisticData.UserCount > 0 ? valueAndUse.Value.UsedOnce * 100.0 / statisticData.UserCount : 0;
                    string value;
                    // For command and menu-context statistics, " - " in the key is shown as ": ".
                    if (menuButtonStatistic.Text.Contains("Commands Use") || menuButtonStatistic.Text.Contains("Menu Contexts Use"))
                        value = valueAndUse.Key.Replace(" - ", ": ");
                    else
                        value = valueAndUse.Key;
                    // The cells are added in column order: rate, value, count, user rate. Rates
                    // are formatted with the invariant culture, so they always use a dot and a
                    // trailing '%'.
                    dataGridView.AddRow(new List<object>(new object[] { rate.ToString("0.00", CultureInfo.InvariantCulture) + '%', value, valueAndUse.Value.OverallCount, userRate.ToString("0.00", CultureInfo.InvariantCulture) + '%' }));
                }
                // The user-rate column is hidden when the total count equals the user count (one
                // value per user, where it would repeat the rate) or when there are no users.
                UsedOnce.Visible = overallCount != statisticData.UserCount && statisticData.UserCount > 0;
                // Columns are sized to their content only after all rows exist, so the widest cell
                // sets each width.
                dataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

                // Sort by the rate by default
                dataGridView.Sort(columnRate, ListSortDirection.Descending);
                // Sorting can select a row, so the selection is cleared to leave no row
                // highlighted.
                dataGridView.ClearSelection();

                // Enable export
                buttonExport.Enabled = true;
            }
        }

        /// <summary>
        /// Event called when the data grid view needs to sort two values
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void dataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Both cells are compared as text (null stays null) with LogicalComparer, so the
            // formatted percent strings and the integer counts all go through the same string
            // comparison.
            e.SortResult = LogicalComparer.Compare(e.CellValue1?.ToString(), e.CellValue2?.ToString());
            // Handled tells the grid to use SortResult instead of its own comparison.
            e.Handled = true;
        }

        /// <summary>
        /// Event called when the use wishes to export the current statistics
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Event arguments</param>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            // Check export data
            StatisticDataSet statisticDataSet = GetFilteredDataSet();
            // GetFilteredDataSet never returns null, so this message is never shown. An empty
            // selection still exports whatever rows the grid holds.
            if (statisticDataSet == null)
            {
                MessageBox.Show("No data to export", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Ask for the save file as
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.AddExtension = false;
            saveFileDialog.DefaultExt = "csv";
            // The default name joins application and statistic, e.g. "All Applications" and
            // "Commands/Commands Use" give "All Applications Statistic - Commands Commands
            // Use.csv".
            saveFileDialog.FileName = comboBoxApplication.Text + " Statistic - " + menuButtonStatistic.Text.Replace("/", " ") + ".csv";
            saveFileDialog.Title = "Save " + menuButtonStatistic.Text + " as CSV file";
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                string path = saveFileDialog.FileName;
                string directory = Path.GetDirectoryName(path);
                // The target folder is created when it is missing, and an existing file is deleted
                // before writing.
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                // Delete the file if it already exists
                if (File.Exists(path))
                    File.Delete(path);

                // Export data
                using (TextWriter tw = File.CreateText(path))
                {
                    // The export reads the grid rather than the data set, so it keeps the command
                    // filter and the current sort order. No header row is written.
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < row.Cells.Count; i++)
                        {
                            // Each cell is written with ToString, so rates keep their '%' suffix
                            // and invariant decimal dot.
                            sb.Append(row.Cells[i].Value.ToString());
                            if (i < row.Cells.Count - 1)
                                sb.Append(";");
                        }
                        // Cells are joined with ';', and each grid row becomes one line.
                        tw.WriteLine(sb);
                    }
                }

                // Open the file
                if (TSDiagnostics.Process.CanStartWithShellExecute(path))
                    TSDiagnostics.Process.StartWithShellExecute(path);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Dispose method : dispose the resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components container when disposing, before the base dialog
            // disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is automatically generated by the code dom generator
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.groupBoxDownload = new Controls.GroupBox();
            this.labelDownload = new Controls.Label();
            this.buttonDownload = new Controls.Button();
            this.groupBoxImport = new Controls.GroupBox();
            this.buttonImport = new Controls.Button();
            this.labelStatisticDescriptionTitle = new Controls.Label();
            this.menuButtonStatistic = new Controls.MenuButton();
            this.labelStatisticToShow = new Controls.Label();
            this.comboBoxApplication = new Controls.ComboBox();
            this.dataGridView = new Controls.DataGridView();
            this.columnRate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UsedOnce = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelApplication = new Controls.Label();
            this.groupBoxResults = new Controls.GroupBox();
            this.labelUserCountTitle = new Controls.Label();
            this.groupBoxFilter = new Controls.GroupBox();
            this.checkBoxCam = new Controls.CheckBox();
            this.checkBoxCad = new Controls.CheckBox();
            this.labelEquality = new Controls.Label();
            this.comboBoxValueToFilter = new Controls.ComboBox();
            this.menuButtonStatisticToFilter = new Controls.MenuButton();
            this.comboBoxCommandsFilter = new Controls.ComboBox();
            this.labelStatisticDescription = new Controls.Label();
            this.labelUserCount = new Controls.Label();
            this.buttonExport = new Controls.Button();
            this.groupBoxMyStatistics = new Controls.GroupBox();
            this.buttonShowMyStatistics = new Controls.Button();
            this.groupBoxExport = new Controls.GroupBox();
            this.groupBoxDownload.SuspendLayout();
            this.groupBoxImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.groupBoxResults.SuspendLayout();
            this.groupBoxFilter.SuspendLayout();
            this.groupBoxMyStatistics.SuspendLayout();
            this.groupBoxExport.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxDownload
            // 
            this.groupBoxDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDownload.Controls.Add(this.labelDownload);
            this.groupBoxDownload.Controls.Add(this.buttonDownload);
            this.groupBoxDownload.Location = new System.Drawing.Point(626, 3);
            this.groupBoxDownload.Name = "groupBoxDownload";
            this.groupBoxDownload.Size = new System.Drawing.Size(475, 54);
            this.groupBoxDownload.TabIndex = 4;
            this.groupBoxDownload.TabStop = false;
            this.groupBoxDownload.Text = "Download";
            // 
            // labelDownload
            // 
            this.labelDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDownload.ForeColor = System.Drawing.Color.Red;
            this.labelDownload.Location = new System.Drawing.Point(197, 22);
            this.labelDownload.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelDownload.Name = "labelDownload";
            this.labelDownload.Size = new System.Drawing.Size(272, 16);
            this.labelDownload.TabIndex = 2;
            this.labelDownload.Text = "...";
            // 
            // buttonDownload
            // 
            this.buttonDownload.Location = new System.Drawing.Point(6, 19);
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new System.Drawing.Size(185, 23);
            this.buttonDownload.TabIndex = 0;
            this.buttonDownload.Text = "Download Statistics";
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // groupBoxImport
            // 
            this.groupBoxImport.Controls.Add(this.buttonImport);
            this.groupBoxImport.Location = new System.Drawing.Point(209, 3);
            this.groupBoxImport.Name = "groupBoxImport";
            this.groupBoxImport.Size = new System.Drawing.Size(205, 54);
            this.groupBoxImport.TabIndex = 3;
            this.groupBoxImport.TabStop = false;
            this.groupBoxImport.Text = "Import";
            // 
            // buttonImport
            // 
            this.buttonImport.Location = new System.Drawing.Point(6, 19);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(185, 23);
            this.buttonImport.TabIndex = 2;
            this.buttonImport.Text = "Import a Statistics File (*.TopSta)";
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // labelStatisticDescriptionTitle
            // 
            this.labelStatisticDescriptionTitle.Location = new System.Drawing.Point(7, 78);
            this.labelStatisticDescriptionTitle.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelStatisticDescriptionTitle.Name = "labelStatisticDescriptionTitle";
            this.labelStatisticDescriptionTitle.Size = new System.Drawing.Size(101, 16);
            this.labelStatisticDescriptionTitle.TabIndex = 8;
            this.labelStatisticDescriptionTitle.Text = "Description:";
            // 
            // menuButtonStatistic
            // 
            this.menuButtonStatistic.Appearance = System.Windows.Forms.Appearance.Button;
            this.menuButtonStatistic.Location = new System.Drawing.Point(100, 47);
            this.menuButtonStatistic.Name = "menuButtonStatistic";
            this.menuButtonStatistic.Size = new System.Drawing.Size(311, 23);
            this.menuButtonStatistic.TabIndex = 7;
            // 
            // labelStatisticToShow
            // 
            this.labelStatisticToShow.Location = new System.Drawing.Point(7, 49);
            this.labelStatisticToShow.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelStatisticToShow.Name = "labelStatisticToShow";
            this.labelStatisticToShow.Size = new System.Drawing.Size(87, 16);
            this.labelStatisticToShow.TabIndex = 6;
            this.labelStatisticToShow.Text = "Statistic to show:";
            // 
            // comboBoxApplication
            // 
            this.comboBoxApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxApplication.Location = new System.Drawing.Point(101, 19);
            this.comboBoxApplication.Name = "comboBoxApplication";
            this.comboBoxApplication.RequiresValue = false;
            this.comboBoxApplication.Size = new System.Drawing.Size(310, 21);
            this.comboBoxApplication.TabIndex = 5;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnRate,
            this.columnValue,
            this.columnCount,
            this.UsedOnce});
            this.dataGridView.Location = new System.Drawing.Point(6, 123);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RequiresValue = false;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(1086, 380);
            this.dataGridView.TabIndex = 10;
            // 
            // columnRate
            // 
            this.columnRate.HeaderText = "Rate (%)";
            this.columnRate.Name = "columnRate";
            this.columnRate.ReadOnly = true;
            this.columnRate.Width = 70;
            // 
            // columnValue
            // 
            this.columnValue.HeaderText = "Value";
            this.columnValue.Name = "columnValue";
            this.columnValue.ReadOnly = true;
            this.columnValue.Width = 700;
            // 
            // columnCount
            // 
            this.columnCount.HeaderText = "Count";
            this.columnCount.Name = "columnCount";
            this.columnCount.ReadOnly = true;
            // 
            // UsedOnce
            // 
            this.UsedOnce.HeaderText = "Users having used it at least once (%)";
            this.UsedOnce.Name = "UsedOnce";
            this.UsedOnce.ReadOnly = true;
            this.UsedOnce.Width = 200;
            // 
            // labelApplication
            // 
            this.labelApplication.Location = new System.Drawing.Point(7, 20);
            this.labelApplication.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelApplication.Name = "labelApplication";
            this.labelApplication.Size = new System.Drawing.Size(62, 16);
            this.labelApplication.TabIndex = 3;
            this.labelApplication.Text = "Application:";
            // 
            // groupBoxResults
            // 
            this.groupBoxResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxResults.Controls.Add(this.labelUserCountTitle);
            this.groupBoxResults.Controls.Add(this.menuButtonStatistic);
            this.groupBoxResults.Controls.Add(this.groupBoxFilter);
            this.groupBoxResults.Controls.Add(this.comboBoxCommandsFilter);
            this.groupBoxResults.Controls.Add(this.labelStatisticDescription);
            this.groupBoxResults.Controls.Add(this.labelUserCount);
            this.groupBoxResults.Controls.Add(this.labelStatisticDescriptionTitle);
            this.groupBoxResults.Controls.Add(this.labelApplication);
            this.groupBoxResults.Controls.Add(this.dataGridView);
            this.groupBoxResults.Controls.Add(this.labelStatisticToShow);
            this.groupBoxResults.Controls.Add(this.comboBoxApplication);
            this.groupBoxResults.Enabled = false;
            this.groupBoxResults.Location = new System.Drawing.Point(3, 63);
            this.groupBoxResults.Name = "groupBoxResults";
            this.groupBoxResults.Size = new System.Drawing.Size(1098, 509);
            this.groupBoxResults.TabIndex = 4;
            this.groupBoxResults.TabStop = false;
            this.groupBoxResults.Text = "Results";
            // 
            // labelUserCountTitle
            // 
            this.labelUserCountTitle.Location = new System.Drawing.Point(8, 102);
            this.labelUserCountTitle.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelUserCountTitle.Name = "labelUserCountTitle";
            this.labelUserCountTitle.Size = new System.Drawing.Size(86, 16);
            this.labelUserCountTitle.TabIndex = 13;
            this.labelUserCountTitle.Text = "User count:";
            // 
            // groupBoxFilter
            // 
            this.groupBoxFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxFilter.Controls.Add(this.checkBoxCam);
            this.groupBoxFilter.Controls.Add(this.checkBoxCad);
            this.groupBoxFilter.Controls.Add(this.labelEquality);
            this.groupBoxFilter.Controls.Add(this.comboBoxValueToFilter);
            this.groupBoxFilter.Controls.Add(this.menuButtonStatisticToFilter);
            this.groupBoxFilter.Location = new System.Drawing.Point(423, 14);
            this.groupBoxFilter.Name = "groupBoxFilter";
            this.groupBoxFilter.Size = new System.Drawing.Size(669, 56);
            this.groupBoxFilter.TabIndex = 5;
            this.groupBoxFilter.TabStop = false;
            this.groupBoxFilter.Text = "Filter";
            // 
            // checkBoxCam
            // 
            this.checkBoxCam.Checked = true;
            this.checkBoxCam.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCam.Location = new System.Drawing.Point(60, 22);
            this.checkBoxCam.MinimumSize = new System.Drawing.Size(0, 18);
            this.checkBoxCam.Name = "checkBoxCam";
            this.checkBoxCam.Size = new System.Drawing.Size(49, 18);
            this.checkBoxCam.TabIndex = 15;
            this.checkBoxCam.Text = "CAM";
            // 
            // checkBoxCad
            // 
            this.checkBoxCad.Checked = true;
            this.checkBoxCad.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCad.Location = new System.Drawing.Point(6, 22);
            this.checkBoxCad.MinimumSize = new System.Drawing.Size(0, 18);
            this.checkBoxCad.Name = "checkBoxCad";
            this.checkBoxCad.Size = new System.Drawing.Size(48, 18);
            this.checkBoxCad.TabIndex = 14;
            this.checkBoxCad.Text = "CAD";
            // 
            // labelEquality
            // 
            this.labelEquality.Location = new System.Drawing.Point(366, 22);
            this.labelEquality.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelEquality.Name = "labelEquality";
            this.labelEquality.Size = new System.Drawing.Size(53, 16);
            this.labelEquality.TabIndex = 13;
            this.labelEquality.Text = "equals to:";
            // 
            // comboBoxValueToFilter
            // 
            this.comboBoxValueToFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxValueToFilter.Location = new System.Drawing.Point(425, 21);
            this.comboBoxValueToFilter.Name = "comboBoxValueToFilter";
            this.comboBoxValueToFilter.RequiresValue = false;
            this.comboBoxValueToFilter.Size = new System.Drawing.Size(232, 21);
            this.comboBoxValueToFilter.TabIndex = 13;
            // 
            // menuButtonStatisticToFilter
            // 
            this.menuButtonStatisticToFilter.Appearance = System.Windows.Forms.Appearance.Button;
            this.menuButtonStatisticToFilter.Location = new System.Drawing.Point(115, 19);
            this.menuButtonStatisticToFilter.Name = "menuButtonStatisticToFilter";
            this.menuButtonStatisticToFilter.Size = new System.Drawing.Size(245, 23);
            this.menuButtonStatisticToFilter.TabIndex = 13;
            this.menuButtonStatisticToFilter.Text = "Click to select a filter...";
            // 
            // comboBoxCommandsFilter
            // 
            this.comboBoxCommandsFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxCommandsFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCommandsFilter.IsShown = false;
            this.comboBoxCommandsFilter.Items.AddRange(new object[] {
            "Show All Commands",
            "Show Menu Commands",
            "Show Contextual, Double-Click, Drag... Commands"});
            this.comboBoxCommandsFilter.Location = new System.Drawing.Point(835, 76);
            this.comboBoxCommandsFilter.Name = "comboBoxCommandsFilter";
            this.comboBoxCommandsFilter.RequiresValue = false;
            this.comboBoxCommandsFilter.Size = new System.Drawing.Size(257, 21);
            this.comboBoxCommandsFilter.TabIndex = 12;
            // 
            // labelStatisticDescription
            // 
            this.labelStatisticDescription.Location = new System.Drawing.Point(100, 78);
            this.labelStatisticDescription.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelStatisticDescription.Name = "labelStatisticDescription";
            this.labelStatisticDescription.Size = new System.Drawing.Size(729, 16);
            this.labelStatisticDescription.TabIndex = 11;
            this.labelStatisticDescription.Text = "No description";
            // 
            // labelUserCount
            // 
            this.labelUserCount.Location = new System.Drawing.Point(100, 102);
            this.labelUserCount.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelUserCount.Name = "labelUserCount";
            this.labelUserCount.Size = new System.Drawing.Size(311, 16);
            this.labelUserCount.TabIndex = 9;
            this.labelUserCount.Text = "0";
            // 
            // buttonExport
            // 
            this.buttonExport.Enabled = false;
            this.buttonExport.Location = new System.Drawing.Point(6, 19);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(188, 23);
            this.buttonExport.TabIndex = 4;
            this.buttonExport.Text = "Export Statistic as CSV file (*.csv)";
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // groupBoxMyStatistics
            // 
            this.groupBoxMyStatistics.Controls.Add(this.buttonShowMyStatistics);
            this.groupBoxMyStatistics.Location = new System.Drawing.Point(3, 3);
            this.groupBoxMyStatistics.Name = "groupBoxMyStatistics";
            this.groupBoxMyStatistics.Size = new System.Drawing.Size(200, 54);
            this.groupBoxMyStatistics.TabIndex = 4;
            this.groupBoxMyStatistics.TabStop = false;
            this.groupBoxMyStatistics.Text = "My Statistics";
            // 
            // buttonShowMyStatistics
            // 
            this.buttonShowMyStatistics.Location = new System.Drawing.Point(6, 19);
            this.buttonShowMyStatistics.Name = "buttonShowMyStatistics";
            this.buttonShowMyStatistics.Size = new System.Drawing.Size(185, 23);
            this.buttonShowMyStatistics.TabIndex = 2;
            this.buttonShowMyStatistics.Text = "Show my Statistics";
            this.buttonShowMyStatistics.Click += new System.EventHandler(this.buttonShowMyStatistics_Click);
            // 
            // groupBoxExport
            // 
            this.groupBoxExport.Controls.Add(this.buttonExport);
            this.groupBoxExport.Enabled = false;
            this.groupBoxExport.Location = new System.Drawing.Point(420, 3);
            this.groupBoxExport.Name = "groupBoxExport";
            this.groupBoxExport.Size = new System.Drawing.Size(200, 54);
            this.groupBoxExport.TabIndex = 4;
            this.groupBoxExport.TabStop = false;
            this.groupBoxExport.Text = "Export";
            // 
            // StatisticsDialog
            // 
            this.Controls.Add(this.groupBoxExport);
            this.Controls.Add(this.groupBoxMyStatistics);
            this.Controls.Add(this.groupBoxResults);
            this.Controls.Add(this.groupBoxDownload);
            this.Controls.Add(this.groupBoxImport);
            this.IsCancelButtonVisible = false;
            this.IsHelpButtonVisible = false;
            this.Name = "StatisticsDialog";
            this.Size = new System.Drawing.Size(1104, 575);
            this.Text = "Statistics - ZalsaNia Improvement Program";
            this.groupBoxDownload.ResumeLayout(false);
            this.groupBoxImport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.groupBoxResults.ResumeLayout(false);
            this.groupBoxFilter.ResumeLayout(false);
            this.groupBoxFilter.PerformLayout();
            this.groupBoxMyStatistics.ResumeLayout(false);
            this.groupBoxExport.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private Controls.Label labelApplication;
        /// <summary>
        /// The results grid; FillStatistic refills it on every filter change, and export reads its
        /// rows.
        /// </summary>
        private Controls.DataGridView dataGridView;
        private Controls.Button buttonImport;
        private Controls.Button buttonDownload;
        private Controls.GroupBox groupBoxDownload;
        private Controls.GroupBox groupBoxImport;
        /// <summary>
        /// Shows download progress and errors; its designer text "..." is put back after a
        /// download.
        /// </summary>
        private Controls.Label labelDownload;
        private Controls.Label labelStatisticDescriptionTitle;
        /// <summary>
        /// Its Text holds the full key of the shown statistic, and every change of it re-runs
        /// FillStatistic.
        /// </summary>
        private MenuButton menuButtonStatistic;
        private Controls.Label labelStatisticToShow;
        /// <summary>
        /// Item 0 is always "All Applications"; the other items are the distinct application names
        /// of the loaded data sets.
        /// </summary>
        private Controls.ComboBox comboBoxApplication;
        private Controls.GroupBox groupBoxResults;
        /// <summary>
        /// Shows the UserCount of the displayed statistic, or "0" when the filtered data lacks it.
        /// </summary>
        private Controls.Label labelUserCount;
        private Controls.Label labelStatisticDescription;
        private Controls.Button buttonExport;
        /// <summary>
        /// Rate column, used as the default descending sort key.
        /// </summary>
        private DataGridViewTextBoxColumn columnRate;
        private DataGridViewTextBoxColumn columnValue;
        private DataGridViewTextBoxColumn columnCount;
        /// <summary>
        /// Users-at-least-once column, hidden whenever it would repeat the rate or there are no
        /// users.
        /// </summary>
        private DataGridViewTextBoxColumn UsedOnce;
        private Controls.GroupBox groupBoxMyStatistics;
        private Controls.Button buttonShowMyStatistics;
        /// <summary>
        /// Command-kind filter, shown only for "Commands/" statistics; its index selects all,
        /// menu-only or non-menu rows.
        /// </summary>
        private Controls.ComboBox comboBoxCommandsFilter;
        private Controls.GroupBox groupBoxFilter;
        /// <summary>
        /// Holds the values of the chosen filter statistic; an empty text turns the value filter
        /// off.
        /// </summary>
        private Controls.ComboBox comboBoxValueToFilter;
        /// <summary>
        /// Its Text is a full statistic key or the placeholder text that means "no filter".
        /// </summary>
        private MenuButton menuButtonStatisticToFilter;
        private Controls.GroupBox groupBoxExport;
        private Controls.Label labelEquality;
        /// <summary>
        /// CAM box; together with the CAD box it decides which data sets GetFilteredDataSet keeps.
        /// </summary>
        private Controls.CheckBox checkBoxCam;
        private Controls.CheckBox checkBoxCad;
        /// <summary>
        /// The loaded statistics. Download clears and refills it in place, while
        /// FillResults(string) replaces it with a new document.
        /// </summary>
        private StatisticsDocument document = new StatisticsDocument();
        private Controls.Label labelUserCountTitle;
    }
}
