/*
 * Login account entity with a string key, an optional link to one Contact through ContactId, and a
 * many-to-many set of roles that the constructor starts empty.
 */
namespace TopTrack.Business.Models
{
    using System;
    using System.Collections.Generic;
    
    public class AspNetUser
    {
        public AspNetUser()
        {
            this.AspNetRoles = new HashSet<AspNetRole>();
        }
    
        public string Id { get; set; }
        public string UserName { get; set; }
        public Nullable<int> ContactId { get; set; }
        public string Discriminator { get; set; }
    
        public virtual Contact Contact { get; set; }
        public virtual ICollection<AspNetRole> AspNetRoles { get; set; }
    }
}
