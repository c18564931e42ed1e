/*
 * Ties one Request to a target given by a byte type code and a string identifier.
 */
namespace TopTrack.Business.Models
{
    public partial class Link
    {
        public int Id { get; set; }
        public int RequestId { get; set; }
        public byte TargetType { get; set; }
        public string TargetId { get; set; }
    
        public virtual Request Request { get; set; }
    }
}
