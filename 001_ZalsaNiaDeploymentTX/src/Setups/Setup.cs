/*
 * Holds the settings of one setup: names, MSI product and upgrade codes for x86 and x64,
 * shortcuts, features, file associations and install or uninstall actions. The constructor fixes
 * the codes, shortcuts and install folder type, which have no setters afterwards, while the
 * remaining options are plain read-write properties that callers set after construction. The
 * constructor normalizes the codes by removing braces and rejects shortcut keys with forward
 * slashes. When no features are passed, Features stays null, so readers must check for null before
 * enumerating it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ZalsaNia.Deployment.TX.Setups
{
    /// <summary>
    /// Describes a setup and the files it contains.
    /// </summary>
    [DebuggerDisplay("Name={Name}, SetupType={SetupType}")]
    internal class Setup
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Setup" /> class.
        /// </summary>
        /// <param name="inProductName">The product setupName.</param>
        /// <param name="inSetupName">The setup name.</param>
        /// <param name="inProductCodeX86">The product code X86. whithout curly brackets.</param>
        /// <param name="inUpgradeCodeX86">The upgrade code X86. whithout curly brackets.</param>
        /// <param name="inProductCodeX64">The product code X64. whithout curly brackets.</param>
        /// <param name="inUpgradeCodeX64">The upgrade code X64. whithout curly brackets.</param>
        /// <param name="inShortcutPaths">The start menu or desktop shortcuts if any.</param>
        /// <param name="inInstallDirType">Type of the install dir.</param>
        /// <param name="inFeatures">If needed, features represent the installation options we can offer to  advanced user.. Little details about installation, let say (like help, example that the user can ok or remove).</param>
        public Setup(string inProductName, string inSetupName, string inProductCodeX86, string inUpgradeCodeX86, string inProductCodeX64, string inUpgradeCodeX64, Dictionary<string, string> inShortcutPaths, InstallDirType inInstallDirType, params SetupFeature[] inFeatures)
        {
            productName = inProductName;
            setupName = inSetupName;

            // Every curly brace anywhere in the string is removed, not just at the ends, so
            // "{ABC}" becomes "ABC" and "ABC" is left as it is; a null code stays null instead of
            // throwing.
            productCodeX86 = inProductCodeX86 != null ? inProductCodeX86.Replace("{", "").Replace("}", "") : null;
            upgradeCodeX86 = inUpgradeCodeX86 != null ? inUpgradeCodeX86.Replace("{", "").Replace("}", "") : null;
            productCodeX64 = inProductCodeX64 != null ? inProductCodeX64.Replace("{", "").Replace("}", "") : null;
            upgradeCodeX64 = inUpgradeCodeX64 != null ? inUpgradeCodeX64.Replace("{", "").Replace("}", "") : null;

            // A null dictionary is accepted and stored as null. Only the keys are checked, never
            // the values, so a value containing "/" passes.
            if (inShortcutPaths != null)
            {
                foreach (string evShortcut in inShortcutPaths.Keys)
                {
                    if (evShortcut != null && evShortcut.Contains("/"))
                    {
                        // Throwing here leaves the instance unfinished, but the caller never
                        // receives it because construction fails.
                        throw new ArgumentException("inShortcutPaths must contain only backslashes.");
                    }
                }
            }

            // The caller's dictionary reference is stored, not a copy, so changes the caller makes
            // to it later also show through ShortcutPaths.
            shortcutPaths = inShortcutPaths;
            // Merge modules always start as None here; they can change only through the
            // MergeModules setter.
            mergeModules = MergeModule.None;
            installDirType = inInstallDirType;

            // A null or empty feature array leaves features null. A non-empty array is copied into
            // a new list, so later changes to the caller's array do not reach this setup.
            if (inFeatures != null)
            {
                if (inFeatures.Length != 0)
                {
                    features = new List<SetupFeature>(inFeatures);
                }
            }

            // The file associations list starts empty, so callers can add to the public field
            // straight away without a null check.
            fileAssociations = new List<FileAssociation>();
        }

        #endregion

        #region FileAssociation

        /// <summary>
        /// Plain data holder whose constructor copies its six arguments into public fields without
        /// validating them.
        /// </summary>
        public class FileAssociation
        {
            #region Constructor

            public FileAssociation(string inExtension, string inAssociationName, string inAssociationDescription, string inDefaultIcon, int inIconIndex, string inFileToExecute)
            {
                extension = inExtension;
                associationName = inAssociationName;
                associationDescription = inAssociationDescription;
                defaultIcon = inDefaultIcon;
                iconIndex = inIconIndex;
                fileToExecute = inFileToExecute;
            }

            #endregion

            public string extension;
            public string associationName;
            public string associationDescription;
            public string defaultIcon;
            public int iconIndex;
            public string fileToExecute;
        }

        #endregion

        #region Properties

        public string ProductName
        {
            get
            {
                return productName;
            }

            set
            {
                productName = value;
            }
        }

        public string SetupName
        {
            get
            {
                return setupName;
            }

            set
            {
                setupName = value;
            }
        }

        /// <summary>
        /// The constructor never assigns SetupType, so it holds the enum's default value until this
        /// setter is called.
        /// </summary>
        public SetupType SetupType
        {
            get
            {
                return setupType;
            }

            set
            {
                setupType = value;
            }
        }

        /// <summary>
        /// The four code properties are read-only and return the brace-free strings built in the
        /// constructor, or null.
        /// </summary>
        public string ProductCodeX86
        {
            get
            {
                return productCodeX86;
            }
        }

        public string UpgradeCodeX86
        {
            get
            {
                return upgradeCodeX86;
            }
        }

        public string ProductCodeX64
        {
            get
            {
                return productCodeX64;
            }
        }

        public string UpgradeCodeX64
        {
            get
            {
                return upgradeCodeX64;
            }
        }

        /// <summary>
        /// No setter exists and no member of this class assigns the field again, so this always
        /// returns the DotNet.Net4 value from the field initializer.
        /// </summary>
        public DotNet RequiredFrameWork
        {
            get
            {
                return requiredFrameWork;
            }
        }

        public MergeModule MergeModules
        {
            get
            {
                return mergeModules;
            }

            set
            {
                mergeModules = value;
            }
        }

        /// <summary>
        /// Returns the stored dictionary itself, which may be null when the constructor received
        /// null.
        /// </summary>
        public Dictionary<string, string> ShortcutPaths
        {
            get { return shortcutPaths; }
        }

        public bool HasDesktopShortcut
        {
            get
            {
                return hasDesktopShortcut;
            }
            set
            {
                hasDesktopShortcut = value;
            }
        }

        /// <summary>
        /// May return null, as the constructor leaves features null for an empty or missing array;
        /// the setter replaces the whole list and accepts null too.
        /// </summary>
        public List<SetupFeature> Features
        {
            get { return features; }
            set { features = value; }
        }

        /// <summary>
        /// Fixed at construction; there is no setter.
        /// </summary>
        public InstallDirType InstallDirType
        {
            get { return installDirType; }
        }

        public bool CanInstallSeveralMinors
        {
            get
            {
                return canInstallSeveralMinors;
            }
            set
            {
                canInstallSeveralMinors = value;
            }
        }

        public bool HasIISService
        {
            get
            {
                return hasIISService;
            }
            set
            {
                hasIISService = value;
            }
        }

        public string PublishPath
        {
            get
            {
                return publishPath;
            }
            set
            {
                publishPath = value;
            }
        }

        public string RelativePublishPath
        {
            get
            {
                return relativePublishPath;
            }
            set
            {
                relativePublishPath = value;
            }
        }

        public string ExecOnInstall
        {
            get
            {
                return execOnInstall;
            }
            set
            {
                execOnInstall = value;
            }
        }

        public bool ExecOnUpdate
        {
            get
            {
                return execOnUpdate;
            }
            set
            {
                execOnUpdate = value;
            }
        }

        public string ExecArgsOnInstall
        {
            get
            {
                return execArgsOnInstall;
            }
            set
            {
                execArgsOnInstall = value;
            }
        }

        public string ExecOnUninstall
        {
            get
            {
                return execOnUninstall;
            }
            set
            {
                execOnUninstall = value;
            }
        }

        public string ExecArgsOnUninstall
        {
            get
            {
                return execArgsOnUninstall;
            }
            set
            {
                execArgsOnUninstall = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether cabinets should be built.
        /// </summary>
        public bool BuildCabinets
        {
            get { return buildCabinets; }
            set { buildCabinets = value; }
        }

        public bool SetHighDPIAware
        {
            get { return setHighDPIAware;}
            set { setHighDPIAware = value;}
        }

        #endregion

        #region Fields

        private string productName;
        private string setupName;
        private SetupType setupType;
        private string productCodeX86;
        private string upgradeCodeX86;
        private string productCodeX64;
        private string upgradeCodeX64;
        /// <summary>
        /// Default framework requirement; the RequiredFrameWork property has no setter to change
        /// it.
        /// </summary>
        private DotNet requiredFrameWork = DotNet.Net4;
        private MergeModule mergeModules;
        private Dictionary<string, string> shortcutPaths;
        /// <summary>
        /// A desktop shortcut is enabled by default until a caller sets HasDesktopShortcut to
        /// false.
        /// </summary>
        private bool hasDesktopShortcut = true;
        private List<SetupFeature> features;
        private InstallDirType installDirType;
        /// <summary>
        /// Installing several minor versions is allowed by default.
        /// </summary>
        private bool canInstallSeveralMinors = true;
        private bool hasIISService = false;
        private string publishPath = null;
        private string relativePublishPath = null;
        private string execOnInstall = null;
        private bool execOnUpdate = false;
        private string execArgsOnInstall = null;
        private string execOnUninstall = null;
        private string execArgsOnUninstall = null;
        /// <summary>
        /// Public field rather than a property, so callers can also replace the list or set it to
        /// null.
        /// </summary>
        public List<FileAssociation> fileAssociations;
        private bool buildCabinets = false;
        private bool setHighDPIAware = false;
        #endregion
    }
}
