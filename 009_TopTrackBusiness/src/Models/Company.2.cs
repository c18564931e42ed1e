/*
 * Adds validation and labels to Company through the buddy class CompanyMetaData: Name becomes
 * required, and CountryId and SellerId display as Country and Seller.
 */
namespace TopTrack.Business.Models
{
    [System.ComponentModel.DataAnnotations.MetadataType(typeof(CompanyMetaData))]
    public partial class Company
    {
    }

    public class CompanyMetaData
    {
        [System.ComponentModel.DataAnnotations.Required]
        public string Name { get; set; }
        [System.ComponentModel.DisplayName("Country")]
        public int CountryId { get; set; }
        [System.ComponentModel.DisplayName("Seller")]
        public int SellerId { get; set; }
    }
}
