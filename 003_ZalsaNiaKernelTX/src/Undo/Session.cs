/*
 * Holds the process-wide limits that each new UndoManager copies when it is constructed: the most
 * non-ghost groups it keeps and its memory budget in megabytes. Start, called by the kernel's
 * Session.Start, loads both from SX.Config and falls back to the constants. The setters check the
 * new value, store it and write it back through SX.Config.
 */
using System;
using System.Reflection;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Undo
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    public static class Session
    {
        public const int DefaultMaximumNonGhostGroupCountForNewUndoManagers = 10;
        public const int DefaultMaximumMemoryMegabytesForNewUndoManagers = 1000;

        /// <summary>
        /// The UndoManager constructor reads these fields, so a change affects only managers
        /// created afterwards; existing managers keep their own copies.
        /// </summary>
        private static int maximumNonGhostGroupCountForNewUndoManagers = DefaultMaximumNonGhostGroupCountForNewUndoManagers;
        private static int maximumMemoryMegabytesForNewUndoManagers = DefaultMaximumMemoryMegabytesForNewUndoManagers;

        public const string MaximumNonGhostGroupCountForNewUndoManagersName = "MaximumNonGhostGroupCountForNewUndoManagers";
        public const string MaximumMemoryMegabytesForNewUndoManagersName = "MaximumMemoryMegabytesForNewUndoManagers";

        public static int MaximumNonGhostGroupCountForNewUndoManagers
        {
            get
            {
                return maximumNonGhostGroupCountForNewUndoManagers;
            }
            set
            {
                // Values below 1 throw, so every new manager keeps room for at least one non-ghost
                // group.
                if (value < 1)
                    throw new Exception("The maximum number of non-ghost groups for new undo managers must be greater than or equal to one.");
                maximumNonGhostGroupCountForNewUndoManagers = value;
                // Writes the value through SX.Config.SetIntValue, keyed by this type and the name
                // constant, with the default passed alongside.
                SX.Config.SetIntValue(typeof(Session), MaximumNonGhostGroupCountForNewUndoManagersName,
            DefaultMaximumNonGhostGroupCountForNewUndoManagers, maximumNonGhostGroupCountForNewUndoManagers);
            }
        }

        /// <summary>
        /// In megabytes; the UndoManager constructor multiplies by 1,000,000, so the default 1000
        /// becomes a limit of 1,000,000,000 bytes.
        /// </summary>
        public static int MaximumMemoryMegabytesForNewUndoManagers
        {
            get
            {
                return maximumMemoryMegabytesForNewUndoManagers;
            }
            set
            {
                // The bound is the constant 10, matching the message, so 9 throws and 10 is
                // accepted.
                if (value < DefaultMaximumNonGhostGroupCountForNewUndoManagers)
                    throw new Exception("The maximum number of memory megabytes to use for new undo managers must be greater than or equal to 10.");
                maximumMemoryMegabytesForNewUndoManagers = value;
                SX.Config.SetIntValue(typeof(Session), MaximumMemoryMegabytesForNewUndoManagersName,
            DefaultMaximumMemoryMegabytesForNewUndoManagers, maximumMemoryMegabytesForNewUndoManagers);
            }
        }

        /// <summary>
        /// Called only by ZalsaNia.Kernel.TX.Session.Start().
        /// </summary>
        internal static void Start()
        {
            // Assigns the fields directly, so values read from configuration do not go through the
            // range checks in the setters.
            maximumNonGhostGroupCountForNewUndoManagers = SX.Config.GetIntValue(typeof(Session), MaximumNonGhostGroupCountForNewUndoManagersName,
            DefaultMaximumNonGhostGroupCountForNewUndoManagers);
            maximumMemoryMegabytesForNewUndoManagers = SX.Config.GetIntValue(typeof(Session), MaximumMemoryMegabytesForNewUndoManagersName,
            DefaultMaximumMemoryMegabytesForNewUndoManagers);
        }
    }
}
