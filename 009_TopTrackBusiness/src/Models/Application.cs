/*
 * Entity for an application that belongs to one product, one support domain and one manager
 * domain, and owns a set of areas. The MetadataType attribute attaches the validation and
 * display-name attributes declared on ApplicationMetaData to the entity's properties of the same
 * name.
 */
namespace TopTrack.Business.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(ApplicationMetaData))]
    public partial class Application
    {
        public Application()
        {
            // Starting Areas as an empty set lets code add areas to a new instance without
            // checking for null.
            this.Areas = new HashSet<Area>();
        }
    
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string Name { get; set; }
        public int SupportDomainId { get; set; }
        public int ManagerDomainId { get; set; }
        public string DevelopmentName { get; set; }

        public virtual Product Product { get; set; }
        public virtual ICollection<Area> Areas { get; set; }
        public virtual SupportDomain SupportDomain { get; set; }
        public virtual ManagerDomain ManagerDomain { get; set; }
    }


    /// <summary>
    /// These properties only carry attributes, which are matched to Application by property name,
    /// so renaming either side silently drops the attribute.
    /// </summary>
    public class ApplicationMetaData
    {
        [Required]
        public string Name { get; set; }

        [System.ComponentModel.DisplayName("Development Name")]
        public string DevelopmentName { get; set; }

        [Required]
        [System.ComponentModel.DisplayName("Product")]
        public int ProductId { get; set; }

        [Required]
        [System.ComponentModel.DisplayName("Support domain")]
        public int SupportDomainId { get; set; }

        [Required]
        [System.ComponentModel.DisplayName("Manager domain")]
        public int ManagerDomainId { get; set; }
    }

}
