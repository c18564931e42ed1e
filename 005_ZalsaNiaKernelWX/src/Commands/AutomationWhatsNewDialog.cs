/*
 * Lists the automation contract types or members whose AvailableSinceVersionAttribute version lies
 * in a range the user enters, from "since" inclusive to "before" exclusive. OnLoad fills any unset
 * minor field from the running version, so the default range covers the current minor release. The
 * search handler encodes both four-part versions as single integers and scans every type in
 * SX.Automating.ContractAssemblies by reflection. It then sorts the matches, shows them in the
 * list box and puts their count in the found field.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using ZalsaNia.Kernel.Automating;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.ResourcesManagement;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using static ZalsaNia.Kernel.WX.Resources;

namespace ZalsaNia.Kernel.WX.Commands
{
    [ToolboxItem(false)]
    [Obfuscation(Exclude = true)]
    internal sealed class AutomationWhatsNewDialog : DialogBox
    {
        #region Constructors

        public AutomationWhatsNewDialog(Command inCommand) : base(inCommand)
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (editSinceMinor.Value == -1)
            {
                editSinceMinor.Value = SX.Version.Current.Minor;
            }
            if (editBeforeMinor.Value == -1)
            {
                editBeforeMinor.Value = SX.Version.Current.Minor + 1;
            }

            // Focus goes to the since-minor field because the major fields are read-only and not
            // tab stops.
            editSinceMinor.Select();
        }

        protected override void OnAccepted(EventArgs e)
        {
            base.OnAccepted(e);
        }

        #endregion

        #region Event handlers

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            listBoxResult.Items.Clear();

            int lowerVersion = 
                +editSinceMajor.Value.Value * 100 * 1000 * 1000
                + editSinceMinor.Value.Value * 1000 * 1000 
                + editSinceBuild.Value.Value * 1000
                + editSinceRevision.Value.Value;
            int higherVersion = 
                +editBeforeMajor.Value.Value * 100 * 1000 * 1000
                + editBeforeMinor.Value.Value * 1000 * 1000 
                + editBeforeBuild.Value.Value * 1000
                + editBeforeRevision.Value.Value;

            var listToShow = new StringList();

            // Explore all types of all assemblies
            foreach (Assembly assembly in SX.Automating.ContractAssemblies)
            {
                // Every type is returned, public or not, so internal contract types with the
                // attribute are listed too.
                Type[] types = assembly.GetTypes();

                foreach (Type type in types)
                {
                    // Passing false checks only attributes declared on the type itself. In member
                    // mode a type must carry this attribute before its members are examined, so
                    // attributed members of unattributed types never appear.
                    if (Attribute.GetCustomAttribute(type, typeof(AvailableSinceVersionAttribute), false) is AvailableSinceVersionAttribute typeAtt)
                    {
                        int typeVersion = typeAtt.Version;

                        // In type mode only the type's own version is tested. In member mode the
                        // type's version is ignored and each member is tested on its own.
                        if (radioButtonTypes.Checked)
                        {
                            // The lower bound is inclusive and the upper bound exclusive, so equal
                            // since and before values find nothing.
                            if (typeVersion >= lowerVersion && typeVersion < higherVersion)
                            {
                                // Add type only
                                if (checkBoxVersion.Checked)
                                {
                                    // With the version prefix, the later alphabetical sort orders
                                    // entries by version text before name.
                                    listToShow.Add(typeAtt.VersionText +  " " + type.FullName);
                                }
                                else
                                {
                                    listToShow.Add(type.FullName);
                                }
                            }
                        }   
                        else
                        {
                            // GetMembers without flags returns public instance and static members,
                            // inherited ones included, so the same inherited member can appear
                            // under several types.
                            MemberInfo[] members = type.GetMembers();

                            foreach (MemberInfo member in members)
                            {
                                if (Attribute.GetCustomAttribute(member, typeof(AvailableSinceVersionAttribute), false) is AvailableSinceVersionAttribute memberAtt)
                                {
                                    int memberVersion = memberAtt.Version;

                                    if (memberVersion >= lowerVersion && memberVersion < higherVersion)
                                    {
                                        // Add member
                                        if (checkBoxVersion.Checked)
                                        {
                                            listToShow.Add(memberAtt.VersionText +  " " + type.FullName + "." + member.Name);
                                        }
                                        else
                                        {
                                            listToShow.Add(type.FullName + "." + member.Name);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Sort alphabetically
            listToShow.Sort();

            foreach (string s in listToShow)
            {
                listBoxResult.Items.Add(s);
            }

            // The count covers every entry, including any duplicates collected above.
            editFound.Value = listToShow.Count;
        }

        #endregion

        #region Component Designer generated code

        private Controls.ListBox listBoxResult;

        private Controls.Label labelSinceVersion;
        private IntegerEdit editSinceMajor;
        private IntegerEdit editSinceMinor;
        private IntegerEdit editSinceBuild;
        private IntegerEdit editSinceRevision;

        private Controls.Label labelBeforeVersion;
        private IntegerEdit editBeforeMajor;
        private IntegerEdit editBeforeMinor;
        private IntegerEdit editBeforeBuild;
        private IntegerEdit editBeforeRevision;

        private Controls.Button buttonSearch;
        private Controls.RadioButton radioButtonMembers;
        private Controls.RadioButton radioButtonTypes;
        private Controls.CheckBox checkBoxVersion;
        private IntegerEdit editFound;

        /// <summary>
        /// radioButtonMembers starts checked, so a search lists members unless types are chosen.
        /// Both major edits are read-only, which fixes the range to major 7.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutomationWhatsNewDialog));
            this.listBoxResult = new Controls.ListBox();
            this.labelSinceVersion = new Controls.Label();
            this.editSinceMajor = new IntegerEdit();
            this.editSinceMinor = new IntegerEdit();
            this.editSinceBuild = new IntegerEdit();
            this.editSinceRevision = new IntegerEdit();
            this.labelBeforeVersion = new Controls.Label();
            this.editBeforeMajor = new IntegerEdit();
            this.editBeforeMinor = new IntegerEdit();
            this.editBeforeBuild = new IntegerEdit();
            this.editBeforeRevision = new IntegerEdit();
            this.buttonSearch = new Controls.Button();
            this.radioButtonMembers = new Controls.RadioButton();
            this.radioButtonTypes = new Controls.RadioButton();
            this.checkBoxVersion = new Controls.CheckBox();
            this.editFound = new IntegerEdit();
            this.SuspendLayout();
            // 
            // listBoxResult
            // 
            this.listBoxResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left
            | AnchorStyles.Right;
            resources.ApplyResources(this.listBoxResult, "listBoxResult");
            this.listBoxResult.Name = "listBoxResult";
            this.listBoxResult.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxResult.TabIndex = 10;
            this.listBoxResult.TabStop = false;
            // 
            // labelSinceVersion
            // 
            resources.ApplyResources(this.labelSinceVersion, "labelSinceVersion");
            this.labelSinceVersion.Name = "labelSinceVersion";
            this.labelSinceVersion.TabIndex = 4;
            // 
            // editSinceMajor
            // 
            this.editSinceMajor.DefaultValue = 7;
            resources.ApplyResources(this.editSinceMajor, "editSinceMajor");
            this.editSinceMajor.MaximumValue = 20;
            this.editSinceMajor.MinimumValue = 0;
            this.editSinceMajor.Name = "editSinceMajor";
            this.editSinceMajor.ReadOnly = true;
            this.editSinceMajor.TabIndex = 1;
            this.editSinceMajor.TabStop = false;
            // 
            // editSinceMinor
            // 
            this.editSinceMinor.DefaultValue = -1;
            resources.ApplyResources(this.editSinceMinor, "editSinceMinor");
            this.editSinceMinor.MaximumValue = 99;
            this.editSinceMinor.MinimumValue = 0;
            this.editSinceMinor.Name = "editSinceMinor";
            this.editSinceMinor.TabIndex = 2;
            // 
            // editSinceBuild
            // 
            this.editSinceBuild.DefaultValue = 0;
            resources.ApplyResources(this.editSinceBuild, "editSinceBuild");
            this.editSinceBuild.MaximumValue = 999;
            this.editSinceBuild.MinimumValue = 0;
            this.editSinceBuild.Name = "editSinceBuild";
            this.editSinceBuild.TabIndex = 3;
            // 
            // editSinceRevision
            // 
            this.editSinceRevision.DefaultValue = 0;
            resources.ApplyResources(this.editSinceRevision, "editSinceRevision");
            this.editSinceRevision.MaximumValue = 999;
            this.editSinceRevision.MinimumValue = 0;
            this.editSinceRevision.Name = "editSinceRevision";
            this.editSinceRevision.TabIndex = 4;
            // 
            // labelBeforeVersion
            // 
            this.labelBeforeVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            resources.ApplyResources(this.labelBeforeVersion, "labelBeforeVersion");
            this.labelBeforeVersion.Name = "labelBeforeVersion";
            this.labelBeforeVersion.TabIndex = 4;
            // 
            // editBeforeMajor
            // 
            this.editBeforeMajor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.editBeforeMajor.DefaultValue = 7;
            resources.ApplyResources(this.editBeforeMajor, "editBeforeMajor");
            this.editBeforeMajor.MaximumValue = 20;
            this.editBeforeMajor.MinimumValue = 0;
            this.editBeforeMajor.Name = "editBeforeMajor";
            this.editBeforeMajor.PresetsValue = false;
            this.editBeforeMajor.ReadOnly = true;
            this.editBeforeMajor.RequiresValue = false;
            this.editBeforeMajor.TabIndex = 5;
            this.editBeforeMajor.TabStop = false;
            // 
            // editBeforeMinor
            // 
            this.editBeforeMinor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.editBeforeMinor.DefaultValue = -1;
            resources.ApplyResources(this.editBeforeMinor, "editBeforeMinor");
            this.editBeforeMinor.MaximumValue = 99;
            this.editBeforeMinor.MinimumValue = 0;
            this.editBeforeMinor.Name = "editBeforeMinor";
            this.editBeforeMinor.PresetsValue = false;
            this.editBeforeMinor.RequiresValue = false;
            this.editBeforeMinor.TabIndex = 6;
            // 
            // editBeforeBuild
            // 
            this.editBeforeBuild.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.editBeforeBuild.DefaultValue = 0;
            resources.ApplyResources(this.editBeforeBuild, "editBeforeBuild");
            this.editBeforeBuild.MaximumValue = 999;
            this.editBeforeBuild.MinimumValue = 0;
            this.editBeforeBuild.Name = "editBeforeBuild";
            this.editBeforeBuild.PresetsValue = false;
            this.editBeforeBuild.RequiresValue = false;
            this.editBeforeBuild.TabIndex = 7;
            // 
            // editBeforeRevision
            // 
            this.editBeforeRevision.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.editBeforeRevision.DefaultValue = 0;
            resources.ApplyResources(this.editBeforeRevision, "editBeforeRevision");
            this.editBeforeRevision.MaximumValue = 999;
            this.editBeforeRevision.MinimumValue = 0;
            this.editBeforeRevision.Name = "editBeforeRevision";
            this.editBeforeRevision.PresetsValue = false;
            this.editBeforeRevision.RequiresValue = false;
            this.editBeforeRevision.TabIndex = 8;
            // 
            // buttonSearch
            // 
            this.buttonSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.TabIndex = 12;
            this.buttonSearch.TabStop = false;
            this.buttonSearch.Click += new EventHandler(this.buttonSearch_Click);
            // 
            // radioButtonMembers
            // 
            this.radioButtonMembers.Checked = true;
            resources.ApplyResources(this.radioButtonMembers, "radioButtonMembers");
            this.radioButtonMembers.Name = "radioButtonMembers";
            this.radioButtonMembers.TabIndex = 10;
            this.radioButtonMembers.TabStop = true;
            // 
            // radioButtonTypes
            // 
            resources.ApplyResources(this.radioButtonTypes, "radioButtonTypes");
            this.radioButtonTypes.Name = "radioButtonTypes";
            this.radioButtonTypes.TabIndex = 11;
            // 
            // checkBoxVersion
            // 
            resources.ApplyResources(this.checkBoxVersion, "checkBoxVersion");
            this.checkBoxVersion.Name = "checkBoxVersion";
            this.checkBoxVersion.PresetsValue = false;
            this.checkBoxVersion.TabIndex = 9;
            this.checkBoxVersion.TabStop = false;
            // 
            // editFound
            // 
            this.editFound.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.editFound.DefaultValue = 0;
            resources.ApplyResources(this.editFound, "editFound");
            this.editFound.MaximumValue = 1000000;
            this.editFound.MinimumValue = 0;
            this.editFound.Name = "editFound";
            this.editFound.PresetsValue = false;
            this.editFound.ReadOnly = true;
            this.editFound.RequiresValue = false;
            this.editFound.TabIndex = 13;
            this.editFound.TabStop = false;
            // 
            // AutomationWhatsNewDialog
            // 
            this.Controls.Add(this.checkBoxVersion);
            this.Controls.Add(this.radioButtonMembers);
            this.Controls.Add(this.radioButtonTypes);
            this.Controls.Add(this.buttonSearch);
            this.Controls.Add(this.editFound);
            this.Controls.Add(this.editBeforeRevision);
            this.Controls.Add(this.editSinceRevision);
            this.Controls.Add(this.editBeforeBuild);
            this.Controls.Add(this.editSinceBuild);
            this.Controls.Add(this.editBeforeMinor);
            this.Controls.Add(this.editBeforeMajor);
            this.Controls.Add(this.editSinceMinor);
            this.Controls.Add(this.labelBeforeVersion);
            this.Controls.Add(this.editSinceMajor);
            this.Controls.Add(this.labelSinceVersion);
            this.Controls.Add(this.listBoxResult);
            this.IsCancelButtonVisible = false;
            resources.ApplyResources(this, "$this");
            this.Name = "AutomationWhatsNewDialog";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
