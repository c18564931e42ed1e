using System;
using ZalsaNia.Kernel.SX;
using Version = ZalsaNia.Kernel.SX.Version;
using Guid = System.Guid;

namespace ZalsaNia.Deployment.TX.Setups
{
    /// <summary>
    /// Describes a setup MSI component.
    /// </summary>
    internal class SetupFileInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetupFileInfo" /> class.
        /// </summary>
        /// <param name="inMSIComponentId">The MS i component id.</param>
        /// <param name="inGuid">The GUID.</param>
        /// <param name="inComponent">The setup component.</param>
        /// <param name="inVersion">The version.</param>
        public SetupFileInfo(int inMSIComponentId, Guid inGuid, int inComponent, Version inVersion)
        {
            // Id holds the MSI component id and Component holds the setup component number.
            Id = inMSIComponentId;
            Guid = inGuid;
            Component = inComponent;
            Version = inVersion;
        }

        /// <summary>
        /// RFU
        /// </summary>
        public int Id;

        /// <summary>
        /// RFU
        /// </summary>
        public Guid Guid;

        /// <summary>
        /// RFU
        /// </summary>
        public int Component;

        /// <summary>
        /// RFU
        /// </summary>
        public Version Version;
    }
}
