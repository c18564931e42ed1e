using System.Collections.Generic;
using ZalsaNia.Kernel.SX.Deployment;

namespace ZalsaNia.Deployment.TX.Setups
{
    /// <summary>
    /// A feature represents the installation options we can offer to  advanced user..
    /// Little details about installation, let say (like help, example that the user can ok or remove).
    /// </summary>
    internal class SetupFeature
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetupFeature" /> class.
        /// </summary>
        /// <param name="inTitle">The title is showned in the installer dialog like: Help files, Samples ...</param>
        /// <param name="inDescription">The description the help bubble.</param>
        /// <param name="inOptional">if set to <c>true</c> then the icon is not show.</param>
        /// <param name="inLevel">The level: 1 auto install, 2-3 options, 0 never install.</param>
        /// <param name="inComponents">The component included in the feature.</param>
        public SetupFeature(string inTitle, string inDescription, bool inOptional, int inLevel, params SetupComponent[] inComponents)
        {
            title = inTitle;
            description = inDescription;
            isOptional = inOptional;
            level = inLevel;
            // The params array is kept as passed. Even an empty array is non-null, so
            // GetComponents yields nothing from it and never falls back to componentIds.
            components = inComponents;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupFeature" /> class.
        /// </summary>
        /// <param name="inTitle">The title is showned in the installer dialog like: Help files, Samples ...</param>
        /// <param name="inDescription">The description the help bubble.</param>
        /// <param name="inLevel">The level: 1 auto install, 2-3 options, 0 never install</param>
        /// <param name="inComponents">The component included in the feature.</param>
        public SetupFeature(string inTitle, string inDescription, int inLevel, params SetupComponent[] inComponents)
            : this(inTitle, inDescription, false, inLevel, inComponents)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupFeature" /> class.
        /// </summary>
        /// <param name="inTitle">The title is showned in the installer dialog like: Help files, Samples ...</param>
        /// <param name="inDescription">The description the help bubble.</param>
        /// <param name="inOptional">if set to <c>true</c> then the icon is not show.</param>
        /// <param name="inLevel">The level: 1 auto install, 2-3 options, 0 never install.</param>
        /// <param name="inComponentIds">The component included in the feature.</param>
        public SetupFeature(string inTitle, string inDescription, bool inOptional, int inLevel, params int[] inComponentIds)
        {
            title = inTitle;
            description = inDescription;
            isOptional = inOptional;
            level = inLevel;
            // Only one of components and componentIds is set by any constructor. The other stays
            // null.
            componentIds = inComponentIds;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupFeature" /> class.
        /// </summary>
        /// <param name="inTitle">The title is showned in the installer dialog like: Help files, Samples ...</param>
        /// <param name="inDescription">The description the help bubble.</param>
        /// <param name="inLevel">The level: 1 auto install, 2-3 options, 0 never install.</param>
        /// <param name="inComponentIds">The component included in the feature.</param>
        public SetupFeature(string inTitle, string inDescription, int inLevel, params int[] inComponentIds)
            : this(inTitle, inDescription, false, inLevel, inComponentIds)
        {
        }

        #region Properties

        /// <summary>
        /// Gets the title is showned in the installer dialog like: Help files, Samples ...
        /// </summary>
        public string Title
        {
            get { return title; }
        }

        /// <summary>
        /// Gets the description the help bubble.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SetupFeature" /> is optional.
        /// </summary>
        /// <value>
        ///   <c>true</c> if optional; otherwise, <c>false</c>.
        /// </value>
        public bool IsOptional
        {
            get { return isOptional; }
        }

        /// <summary>
        /// Gets The level: 1 auto install, 2-3 options, 0 never install.
        /// </summary>
        public int Level
        {
            get { return level; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the component ids.
        /// </summary>
        /// <returns>The enumerable of the component ids.</returns>
        public IEnumerable<int> GetComponents()
        {
            // Typed components take priority over raw ids. If neither was set, the sequence is
            // empty rather than null.
            if (components != null)
            {
                foreach (SetupComponent evSetupComponent in components)
                {
                    // Each SetupComponent is converted to its underlying integer so both storage
                    // forms yield the same kind of value.
                    yield return (int)evSetupComponent;
                }
            }
            else if (componentIds != null)
            {
                foreach (int evID in componentIds)
                {
                    yield return evID;
                }
            }
            else
            {
                yield break;
            }
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// The title is showned in the installer dialog like: Help files, Samples ...
        /// </summary>
        private string title;

        /// <summary>
        /// The description the help bubble.
        /// </summary>
        private string description;

        /// <summary>
        /// Whether the feature is optional.
        /// </summary>
        private bool isOptional;

        /// <summary>
        /// The level: 1 auto install, 2-3 options, 0 never install
        /// </summary>
        private int level;

        private SetupComponent[] components;

        private int[] componentIds;

        #endregion Fields
    }
}
