/*
 * Groups Applications under a named manager domain; Applications starts empty, so items can be
 * added before any load.
 */
namespace TopTrack.Business.Models
{
    using System.Collections.Generic;
    
    public partial class ManagerDomain
    {
        public ManagerDomain()
        {
            this.Applications = new HashSet<Application>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<Application> Applications { get; set; }
    }
}
