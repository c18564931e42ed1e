/*
 * Holds a named product with a free-text Type string; its Applications and Versions collections
 * start as empty HashSets, so a new product can be filled before saving.
 */
namespace TopTrack.Business.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Product
    {
        public Product()
        {
            this.Applications = new HashSet<Application>();
            this.Versions = new HashSet<Version>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    
        public virtual ICollection<Application> Applications { get; set; }
        public virtual ICollection<Version> Versions { get; set; }
    }
}
