/*
 * Byte codes numbered 1 to 5 in declaration order; reordering changes them.
 */
namespace TopTrack.Business.Models
{
    public enum LinkType : byte
    {
        WorkItem = 1,
        Hotline,
        TestTrack,
        MSShared,
        TimeTrack
    }
}
