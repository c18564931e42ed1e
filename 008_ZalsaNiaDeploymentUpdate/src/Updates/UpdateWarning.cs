/*
 * Holds a warning tied to a breaking version and its message, and optionally a source version with
 * its own message. Constructors set every value and the properties only read them, so a warning
 * does not change after it is built.
 */
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Deployment.Update.Updates
{
    class UpdateWarning
    {
        ZalsaNia.Kernel.SX.Version breakingVersion;
        string breakingVersionMessage;

        ZalsaNia.Kernel.SX.Version sourceVersion;
        string sourceVersionMessage;

        /// <summary>
        /// With this constructor, SourceVersion and SourceVersionMessage keep their default values,
        /// so readers must allow for them being unset.
        /// </summary>
        public UpdateWarning(
            Version inBreakingVersion,
            string inBreakingVersionMessage)
        {
            breakingVersion = inBreakingVersion;
            breakingVersionMessage = inBreakingVersionMessage;
        }

        /// <summary>
        /// This constructor fills both pairs, letting a warning name the version it applies from as
        /// well as the breaking one.
        /// </summary>
        public UpdateWarning(
            Version inBreakingVersion,
            string inBreakingVersionMessage,
            Version inSourceVersion,
            string inSourceVersionMessage)
        {
            breakingVersion = inBreakingVersion;
            breakingVersionMessage = inBreakingVersionMessage;
            sourceVersion = inSourceVersion;
            sourceVersionMessage = inSourceVersionMessage;
        }

        public Version BreakingVersion
        {
            get { return breakingVersion; }
        }

        public string BreakingVersionMessage
        {
            get { return breakingVersionMessage; }
        }

        public Version SourceVersion
        {
            get { return sourceVersion; }
        }

        public string SourceVersionMessage
        {
            get { return sourceVersionMessage; }
        }
    }
}
