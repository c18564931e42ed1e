using System;
using System.IO;
using System.Diagnostics;
using ZalsaNia.Kernel.SX.Deployment;
using ZalsaNia.Kernel.SX.Reflection;

namespace ZalsaNia.Deployment.TX.Setups
{
    /// <summary>
    /// Describes a file to set up.
    /// </summary>
    [DebuggerDisplay("{relativePath}")]
    internal class SetupFile : ICloneable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupFile" /> class.
        /// </summary>
        /// <param name="inFilePath">The full path to the file to set up.</param>
        /// <param name="inRelativePath">The relative path the file will be set up under.</param>
        /// <param name="inComponent">The setupComponent the file belongs to.</param>
        public SetupFile(string inFilePath, string inRelativePath, int inComponent)
            : this(inFilePath, inRelativePath, inComponent, Sign.None, ObfuscationGroup.None, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupFile" /> class.
        /// </summary>
        /// <param name="inFilePath">The full path to the file to set up.</param>
        /// <param name="inRelativePath">The relative path the file will be set up under.</param>
        /// <param name="inComponent">The setupComponent the file belongs to.</param>
        /// <param name="inSigning">The kind of signing to apply to the file.</param>
        /// <param name="inObfuscationGroup">The obfuscationGroup of the file.</param>
        public SetupFile(string inFilePath, string inRelativePath, int inComponent, Sign inSigning, ObfuscationGroup inObfuscationGroup)
            : this(inFilePath, inRelativePath, inComponent, inSigning, inObfuscationGroup, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupFile" /> class.
        /// </summary>
        /// <param name="inFilePath">The full path to the file to set up.</param>
        /// <param name="inRelativePath">The relative path the file will be set up under.</param>
        /// <param name="inComponent">The setupComponent the file belongs to.</param>
        /// <param name="inSigning">The kind of signing to apply to the file.</param>
        /// <param name="inObfuscationGroup">The obfuscationGroup of the file.</param>
        /// <param name="inAttribute">The attribute associated with the file.</param>
        public SetupFile(string inFilePath, string inRelativePath, int inComponent, Sign inSigning, ObfuscationGroup inObfuscationGroup, Attribute inAttribute)
        {
            // Forward slashes are turned into backslashes so path comparisons and splitting
            // elsewhere can rely on backslashes. A null argument throws here.
            filePath = inFilePath.Replace("/", "\\");
            relativePath = inRelativePath.Replace("/", "\\");
            component = inComponent;
            signing = inSigning;
            obfuscationGroup = inObfuscationGroup;
            attribute = inAttribute;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the full path of the file to set up.
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        /// <summary>
        /// Gets or sets the path (relative to installation folder) the file will be set up under.
        /// </summary>
        public string RelativePath
        {
            get { return relativePath; }
            set { relativePath = value; }
        }

        /// <summary>
        /// Gets or sets the setupId.
        /// </summary>
        /// <value>
        /// The setupId.
        /// </value>
        public string SetupId
        {
            get { return setupId; }
            set { setupId = value; }
        }

        /// <summary>
        /// Gets or sets the setupGuid.
        /// </summary>
        /// <value>
        /// The setupGuid.
        /// </value>
        public string SetupGuid
        {
            get { return setupGuid; }
            set { setupGuid = value; }
        }

        /// <summary>
        /// Gets or sets the setupComponent the file belongs to.
        /// </summary>
        public int Component
        {
            get { return component; }
            set { component = value; }
        }

        /// <summary>
        /// Gets or sets the MSI component id of the file.
        /// </summary>
        public int MsiComponentId
        {
            get { return msiComponentId; }
            set { msiComponentId = value; }
        }

        /// <summary>
        /// Gets or sets the obfuscationGroup.
        /// </summary>
        /// <value>
        /// The obfuscationGroup.
        /// </value>
        public ObfuscationGroup ObfuscationGroup
        {
            get { return obfuscationGroup; }
            set { obfuscationGroup = value; }
        }

        /// <summary>
        /// Gets or sets the kind of signing to apply to the file.
        /// </summary>
        public Sign Signing
        {
            get { return signing; }
            set { signing = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the file need to be removed.
        /// </summary>
        public bool RemovedFile
        {
            get { return removedFile; }
            set { removedFile = value; }
        }

        /// <summary>
        /// Gets or sets the attribute associated with the file.
        /// </summary>
        /// <value>
        /// The attribute.
        /// </value>
        public Attribute Attribute
        {
            get { return attribute; }
            set { attribute = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the sources paths.
        /// </summary>
        /// <param name="inPlatform">The platform.</param>
        /// <returns>The relative path of the file in the sources folder.</returns>
        internal virtual string GetSourcesRelativePath(Platform inPlatform)
        {
            // This builds Sources, then the platform name, then the component's SetupComponent
            // name, then the relative path. A component number with no SetupComponent name shows
            // up as its number.
            return Path.Combine("Sources", inPlatform.ToString(), ((SetupComponent)Component).ToString(), RelativePath);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Full path of the file to set up.
        /// </summary>
        private string filePath;

        /// <summary>
        /// Path the file will be set up under.
        /// </summary>
        private string relativePath;

        /// <summary>
        /// The setupId.
        /// </summary>
        private string setupId;

        /// <summary>
        /// The setupGuid.
        /// </summary>
        private string setupGuid;

        /// <summary>
        /// The setupComponent the file belongs to.
        /// </summary>
        private int component;

        /// <summary>
        /// The MSI component id of the file.
        /// </summary>
        private int msiComponentId;

        /// <summary>
        /// The obfuscationGroup.
        /// </summary>
        private ObfuscationGroup obfuscationGroup;

        /// <summary>
        /// The kind of signing to apply to the file.
        /// </summary>
        private Sign signing;

        /// <summary>
        /// The value indicating whether the file need to be removed.
        /// </summary>
        private bool removedFile;

        /// <summary>
        /// The attribute associated to the file.
        /// </summary>
        private Attribute attribute;

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a clone.
        /// </summary>
        /// <returns>The clone.</returns>
        public virtual object Clone()
        {
            // Only the constructor arguments are copied. SetupId, SetupGuid, MsiComponentId and
            // RemovedFile go back to their defaults in the clone, and the attribute object is
            // shared rather than copied.
            return new SetupFile(filePath, relativePath, component, signing, obfuscationGroup, attribute);
        }

        #endregion
    }
}
