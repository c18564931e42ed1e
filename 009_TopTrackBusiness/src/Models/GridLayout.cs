/*
 * Stores one named layout owned by one Contact; Value and RequestFilters are plain strings that
 * this class does not interpret.
 */
namespace TopTrack.Business.Models
{
    public partial class GridLayout
    {
        public int Id { get; set; }
        public int ContactId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string RequestFilters { get; set; }
    
        public virtual Contact Contact { get; set; }
    }
}
