/*
 * Company entity with location fields, optional ERP, seller and color values, and collections of
 * its contacts and requests, both started empty in the constructor. ContactService treats SellerId
 * as the id of the reseller company, and gathers the contacts of every company whose SellerId
 * matches that reseller.
 */
namespace TopTrack.Business.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    public partial class Company
    {
        public Company()
        {
            Contacts = new HashSet<Contact>();
            Requests = new HashSet<Request>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public byte Type { get; set; }
        public Nullable<int> CountryId { get; set; }
        public string City { get; set; }
        public string Postcode { get; set; }
        public Nullable<int> ErpId { get; set; }
        public Nullable<int> SellerId { get; set; }
        public string State { get; set; }
        public Nullable<int> Color { get; set; }
    
        public virtual ICollection<Contact> Contacts { get; set; }
        public virtual Country Country { get; set; }
        public virtual ICollection<Request> Requests { get; set; }
    }
}
