/*
 * Holds one named version of a Product with an AccessLevel byte, an optional Date and two flags,
 * IsVirtual and IsHidden. VersionMetaData, attached through MetadataType, requires Name,
 * ProductId, AccessLevel and both flags, and gives them display labels.
 */
namespace TopTrack.Business.Models
{
    using System;
    
    [System.ComponentModel.DataAnnotations.MetadataType(typeof(VersionMetaData))]
    public partial class Version
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A byte the same width as the AccessLevel enum, whose named values are 1 Dev, 2 Test and
        /// 3 Com.
        /// </summary>
        public byte AccessLevel { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsHidden { get; set; }
    
        public virtual Product Product { get; set; }
    }

    /// <summary>
    /// Only properties whose names match those on Version take effect.
    /// </summary>
    public class VersionMetaData
    {
        [System.ComponentModel.DataAnnotations.Required]
        public string Name { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DisplayName("Product")]
        public int ProductId { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DisplayName("Access level")]
        public byte AccessLevel { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DisplayName("Virtual")]
        public bool IsVirtual { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DisplayName("Hidden")]
        public bool IsHidden { get; set; }
    }
}
