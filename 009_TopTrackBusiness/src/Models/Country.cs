/*
 * Holds a named country and the companies in it; Companies starts as an empty HashSet, and
 * CountryMetaData makes Name required for validation.
 */
namespace TopTrack.Business.Models
{
    using System.Collections.Generic;
    
    [System.ComponentModel.DataAnnotations.MetadataType(typeof(CountryMetaData))]
    public partial class Country
    {
        public Country()
        {
            this.Companies = new HashSet<Company>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<Company> Companies { get; set; }
    }

    public class CountryMetaData
    {
        [System.ComponentModel.DataAnnotations.Required]
        public string Name { get; set; }
    }
}
