/*
 * Process-wide static state for the PDM client: the client list and the current client, startup
 * and mode settings, user status with its password, diagnostic switches, setup package choices and
 * an optional forced connection. All of it lives in static fields shared by every caller, so a
 * value set by one part of the program is seen by all others. The three lifecycle events fire only
 * when the matching Notify method is called; nothing here raises them on its own.
 */
using ZalsaNia.Kernel.SX.Collections.Generic;
using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
    public static class PdmClientStore
    {
        public static PdmClientList PdmClients
        {
            get
            {
                return pdmClients;
            }
        }

        /// <summary>
        /// Null until something assigns it; SearchDefinitionBase.ParentsToScan dereferences it
        /// directly.
        /// </summary>
        public static IPdmClient CurrentPdmClient
        {
            get
            {
                return currentPdmClient;
            }

            set
            {
                currentPdmClient = value;
            }
        }

        public static bool ConnectsAtStartup
        {
            get
            {
                return connectsAtStartup;
            }

            set
            {
                connectsAtStartup = value;
            }
        }

        public static PdmClientMode ClientMode
        {
            get
            {
                return clientMode;
            }

            set
            {
                clientMode = value;
            }
        }

        /// <summary>
        /// Starts as Reader; AreDebugToolsEnabled is true only while this holds Engineer.
        /// </summary>
        public static UserStatus UserStatus
        {
            get
            {
                return userStatus;
            }

            set
            {
                userStatus = value;
            }
        }

        public static string UserStatusPassword
        {
            get
            {
                return userStatusPassword;
            }

            set
            {
                userStatusPassword = value;
            }
        }

        public static bool IsPdmVisibleCommandLineArgumentValue
        {
            get
            {
                // Returns the stored flag as is. It starts true, so the getter yields true until a
                // caller sets false.
                if (!isPdmVisibleCommandLineArgumentValue) return false;
                else return true;
            }
            set
            {
                isPdmVisibleCommandLineArgumentValue = value;
            }
        }

        public static bool TracesSql
        {
            get
            {
                return tracesSql;
            }

            set
            {
                tracesSql = value;
            }
        }

        public static bool RepairsMissingFiles
        {
            get
            {
                return repairsMissingFiles;
            }

            set
            {
                repairsMissingFiles = value;
            }
        }

        /// <summary>
        /// Null until SetForcedConnection is called. Each call replaces the previous descriptor,
        /// and nothing here clears it.
        /// </summary>
        internal static ForcedConnectionDescriptor ForcedConnection
        {
            get
            {
                return forcedConnection;
            }
        }

        public static bool AreDebugToolsEnabled
        {
            get
            {
                return userStatus == UserStatus.Engineer;
            }
        }

        public static bool InstallAllSetupPackages
        {
            get
            {
                return installAllSetupPackages;
            }

            set
            {
                installAllSetupPackages = value;
            }
        }

        /// <summary>
        /// Only a getter exists, but it returns the shared instance, so callers can change its
        /// contents directly.
        /// </summary>
        public static Set<string> SetupPackageNamesToInstall
        {
            get
            {
                return setupPackageNamesToInstall;
            }
        }

        public static void SetForcedConnection(string inPdmName, bool inWindowsAuthentication, string inAccountId, string inPassword, bool inReadOnly, string inWorkspacePath)
        {
            // Bundles all six arguments into one new descriptor; none are validated here.
            forcedConnection = new ForcedConnectionDescriptor(inPdmName, inWindowsAuthentication, inAccountId, inPassword, inReadOnly, inWorkspacePath);
        }

        /// <summary>
        /// Created once at type initialization and never replaced, since PdmClients has no setter.
        /// </summary>
        private static PdmClientList pdmClients = new PdmClientList();

        private static IPdmClient currentPdmClient = null;

        private static PdmClientMode clientMode = PdmClientMode.Standard;

        private static UserStatus userStatus = UserStatus.Reader;

        private static string userStatusPassword = null;

        private static ForcedConnectionDescriptor forcedConnection = null;

        private static bool isPdmVisibleCommandLineArgumentValue = true;

        private static bool tracesSql = false;

        private static bool repairsMissingFiles = false;

        private static Set<string> setupPackageNamesToInstall = new Set<string>();

        private static bool installAllSetupPackages = false;

        private static bool connectsAtStartup = true;

        /// <summary>
        /// Subscriptions are static, so handlers stay attached until removed.
        /// </summary>
        public static event EventHandler CurrentPdmClientStarted;

        public static event EventHandler CurrentPdmClientStopping;

        public static event EventHandler CurrentPdmClientStopped;

        /// <summary>
        /// Each notifier raises its event with a null sender and empty args, and does nothing when
        /// no handler is attached.
        /// </summary>
        public static void NotifyCurrentPdmClientStarted() => CurrentPdmClientStarted?.Invoke(null, EventArgs.Empty);

        public static void NotifyCurrentPdmClientStopping() => CurrentPdmClientStopping?.Invoke(null, EventArgs.Empty);

        public static void NotifyCurrentPdmClientStopped() => CurrentPdmClientStopped?.Invoke(null, EventArgs.Empty);
    }
}
