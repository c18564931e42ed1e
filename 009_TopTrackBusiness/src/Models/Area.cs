/*
 * Entity for an area inside one application, linked through ApplicationId. Its metadata class
 * marks ApplicationId and Name as required and sets display names, matched to the entity by
 * property name.
 */
namespace TopTrack.Business.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(AreaMetaData))]
    public partial class Area
    {
        public int Id { get; set; }
        public int ApplicationId { get; set; }
        public string Name { get; set; }
        public string DevelopmentName { get; set; }

        public virtual Application Application { get; set; }
    }


    public class AreaMetaData
    {
        [System.ComponentModel.DisplayName("Development Name")]
        public string DevelopmentName { get; set; }

        [Required]
        [System.ComponentModel.DisplayName("Application")]
        public int ApplicationId { get; set; }

        [Required]
        public string Name { get; set; }
    }

}
