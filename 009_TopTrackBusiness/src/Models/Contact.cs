/*
 * Holds one person of a Company together with a large set of saved choices. The many nullable
 * fields whose names contain Selected each hold an optional id or code, with null meaning none is
 * set. AttachmentsPath, SelectedFilter, SelectedApplicationIds and SelectedStates are kept as
 * plain strings that this class does not interpret. Navigation properties tie the contact to its
 * company, messages, users, requests and grid layout.
 */
namespace TopTrack.Business.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Contact
    {
        /// <summary>
        /// Starts every collection navigation as an empty HashSet, so a new Contact can have items
        /// added before it is saved, with no null checks.
        /// </summary>
        public Contact()
        {
            this.Messages = new HashSet<Message>();
            this.AspNetUsers = new HashSet<AspNetUser>();
            this.Requests = new HashSet<Request>();
        }
    
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public bool Disabled { get; set; }
        /// <summary>
        /// A byte the same width as the AccessLevel enum, whose named values run from 1 to 3; the
        /// default 0 names none of them.
        /// </summary>
        public byte AccessLevel { get; set; }
        public string PhoneNumber { get; set; }
        public bool WantsNotification { get; set; }
        public Nullable<int> SelectedInterlocutorId { get; set; }
        public Nullable<byte> SelectedType { get; set; }
        public Nullable<int> SelectedProductId { get; set; }
        public Nullable<int> SelectedApplicationId { get; set; }
        public Nullable<int> SelectedAreaId { get; set; }
        public Nullable<int> SelectedSellerCompanyId { get; set; }
        public Nullable<int> SelectedSellerContactId { get; set; }
        public Nullable<int> SelectedCustomerCompanyId { get; set; }
        public Nullable<int> SelectedCustomerContactId { get; set; }
        public Nullable<int> SupportDomainId { get; set; }
        public Nullable<int> ManagerDomainId { get; set; }
        /// <summary>
        /// A byte the same width as the Language enum (1 English, 2 French); a new instance starts
        /// at 0, which matches neither.
        /// </summary>
        public byte Language { get; set; }
        public string SelectedFilter { get; set; }
        public Nullable<byte> ContactsSelectedType { get; set; }
        public Nullable<int> ContactsSelectedCountryId { get; set; }
        public Nullable<int> ContactsSelectedCompanyId { get; set; }
        public Nullable<byte> CompaniesSelectedType { get; set; }
        public Nullable<int> CompaniesSelectedCountryId { get; set; }
        public Nullable<int> CompaniesSelectedSellerId { get; set; }
        public Nullable<int> ApplicationsSelectedProductId { get; set; }
        public Nullable<int> AreasSelectedProductId { get; set; }
        public Nullable<int> AreasSelectedApplicationId { get; set; }
        public Nullable<int> VersionsSelectedProductId { get; set; }
        public Nullable<int> CalendarSelectedProductId { get; set; }
        public string AttachmentsPath { get; set; }
        public Nullable<int> SelectedResolvedInVersion { get; set; }
        public Nullable<int> SelectedMaxPriority { get; set; }
        public Nullable<System.DateTime> AutomationSupport { get; set; }
        public Nullable<System.DateTime> AdsSupport { get; set; }
        public bool ColorByCompany { get; set; }
        public Nullable<int> SelectedLayoutId { get; set; }
        public string SelectedApplicationIds { get; set; }
        public string SelectedStates { get; set; }
    
        /// <summary>
        /// Virtual navigations let Entity Framework proxies load related rows on first access when
        /// lazy loading is on.
        /// </summary>
        public virtual Company Company { get; set; }
        public virtual ICollection<Message> Messages { get; set; }
        public virtual ICollection<AspNetUser> AspNetUsers { get; set; }
        public virtual ICollection<Request> Requests { get; set; }
        public virtual GridLayout GridLayout { get; set; }
    }
}
