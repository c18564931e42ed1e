/*
 * Holds the version as const strings; keep the full string and its three parts in step.
 */
namespace TopTrack.Business
{
    public struct TopTrackVersion
    {
        public const string CurrentVersionString = "1.14.0";
        public const string CurrentMajorString = "1";
        public const string CurrentMinorString = "14";
        public const string CurrentRevisionString = "0";
    }
}
