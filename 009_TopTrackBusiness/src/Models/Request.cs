/*
 * Models one tracked request together with the ids and dates of who created, submitted, checked,
 * resolved, closed and last modified it. Type, Severity and ResolutionType are stored as raw bytes
 * of the same width as the enums with those names, and the Checked fields hold a second, separate
 * assessment next to the first values. RequestMetaData is attached through MetadataType, so its
 * validation rules and display labels apply to the Request properties of the same name.
 */
namespace TopTrack.Business.Models
{
    using System;
    using System.Collections.Generic;
    
    [System.ComponentModel.DataAnnotations.MetadataType(typeof(RequestMetaData))]
    public partial class Request
    {
        /// <summary>
        /// Starts Links, Messages and Attachments as empty HashSets, so a new request can collect
        /// them before its first save.
        /// </summary>
        public Request()
        {
            this.Links = new HashSet<Link>();
            this.Messages = new HashSet<Message>();
            this.Attachments = new HashSet<Attachment>();
        }

        public int Id { get; set; }
        public byte State { get; set; }
        public string Title { get; set; }
        public int ApplicationId { get; set; }
        public Nullable<int> AreaId { get; set; }
        public int VersionId { get; set; }
        public string Reference { get; set; }
        /// <summary>
        /// Sized to hold a RequestType value: 1 Question, 2 Bug, 3 Enhancement; a cast such as
        /// (RequestType)request.Type recovers the name.
        /// </summary>
        public byte Type { get; set; }
        /// <summary>
        /// Sized to hold a Severity value from 1 Critical to 6 Cosmetic, so a smaller number is the
        /// more severe level.
        /// </summary>
        public byte Severity { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable byte for a ResolutionType value from 1 to 10; null means no resolution type is
        /// set.
        /// </summary>
        public Nullable<byte> ResolutionType { get; set; }
        public string Resolution { get; set; }
        /// <summary>
        /// Creation is a required id and date, while the submit, check, resolve and close steps
        /// each have a nullable id and date pair that stays null until filled.
        /// </summary>
        public int CreatedById { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public Nullable<int> SubmittedById { get; set; }
        public Nullable<System.DateTime> SubmittedDate { get; set; }
        public Nullable<int> CheckedById { get; set; }
        public Nullable<System.DateTime> CheckedDate { get; set; }
        /// <summary>
        /// CheckedType, CheckedSeverity, CheckedPriority and CheckedSubPriority are kept apart from
        /// Type, Severity and Priority, so the first values stay intact when these are filled.
        /// </summary>
        public Nullable<byte> CheckedType { get; set; }
        public Nullable<byte> CheckedSeverity { get; set; }
        public Nullable<int> ResolvedById { get; set; }
        public Nullable<System.DateTime> ResolvedDate { get; set; }
        /// <summary>
        /// ResolvedVersionId and AlsoResolvedInVersionId are separate nullable ids, so a resolution
        /// can point at two versions, one, or none.
        /// </summary>
        public Nullable<int> ResolvedVersionId { get; set; }
        public Nullable<int> AlsoResolvedInVersionId { get; set; }
        public Nullable<int> ClosedById { get; set; }
        public Nullable<System.DateTime> ClosedDate { get; set; }
        /// <summary>
        /// Priority and CheckedPriority are plain nullable ints; no range is enforced here or in
        /// RequestMetaData.
        /// </summary>
        public Nullable<int> Priority { get; set; }
        public Nullable<int> InterlocutorId { get; set; }
        public Nullable<int> SellerContactId { get; set; }
        /// <summary>
        /// SellerCompanyId is a non-nullable int, so a request always carries a seller company id,
        /// while customer company and contact may be null.
        /// </summary>
        public int SellerCompanyId { get; set; }
        public Nullable<int> CustomerCompanyId { get; set; }
        public Nullable<int> CustomerContactId { get; set; }
        public string Workaround { get; set; }
        public Nullable<int> SupportContactId { get; set; }
        public Nullable<int> CheckedPriority { get; set; }
        /// <summary>
        /// A new Request leaves CreatedDate and ModifiedDate at DateTime.MinValue unless the caller
        /// sets them, since both are non-nullable.
        /// </summary>
        public int ModifiedById { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public string Category { get; set; }
        public string ResellerNotes { get; set; }
        public string SupportComment { get; set; }
        public string ManagerComment { get; set; }
        public string DeveloperComment { get; set; }
        public Nullable<int> DeveloperContactId { get; set; }
        /// <summary>
        /// EstimatedHours and SupportMinutes use different units, hours and minutes, as their
        /// labels in RequestMetaData also show.
        /// </summary>
        public Nullable<int> EstimatedHours { get; set; }
        public Nullable<int> SupportMinutes { get; set; }
        public Nullable<System.DateTime> AskEstimateDate { get; set; }
        public string Iteration { get; set; }
        public string Tags { get; set; }
        public Nullable<int> CheckedSubPriority { get; set; }
    
        /// <summary>
        /// Eleven navigations are typed Contact and two are typed Company, so Request relates to
        /// those types through several separate relationships; virtual lets Entity Framework
        /// proxies load each one on access.
        /// </summary>
        public virtual Application Application { get; set; }
        public virtual Area Area { get; set; }
        public virtual Contact ContactCreate { get; set; }
        public virtual Contact ContactSubmit { get; set; }
        public virtual Contact ContactCheck { get; set; }
        public virtual Contact ContactResolve { get; set; }
        public virtual Contact ContactClose { get; set; }
        public virtual ICollection<Link> Links { get; set; }
        public virtual ICollection<Message> Messages { get; set; }
        public virtual Version Version { get; set; }
        public virtual ICollection<Attachment> Attachments { get; set; }
        public virtual Contact ContactInterlocutor { get; set; }
        public virtual Company CustomerCompany { get; set; }
        public virtual Company SellerCompany { get; set; }
        public virtual Contact CustomerContact { get; set; }
        public virtual Contact SellerContact { get; set; }
        public virtual Contact SupportContact { get; set; }
        public virtual Contact ContactModified { get; set; }
        public virtual Contact DeveloperContact { get; set; }
    }

    /// <summary>
    /// Buddy class read through the MetadataType attribute on Request; only its attributes matter,
    /// and a property here affects Request only when the names match exactly.
    /// </summary>
    public class RequestMetaData
    {
        /// <summary>
        /// Id carries no attributes, so listing it here changes nothing for Request.
        /// </summary>
        public int Id { get; set; }
        [System.ComponentModel.DisplayName("State")]
        public byte State { get; set; }
        /// <summary>
        /// Title must be present and at most 100 characters; longer input fails validation with the
        /// given message.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DisplayName("Title")]
        [System.ComponentModel.DataAnnotations.StringLength(100, ErrorMessage = "Title cannot be longer than 100 characters.")]
        public string Title { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DisplayName("Application")]
        public int ApplicationId { get; set; }
        [System.ComponentModel.DisplayName("Area")]
        public Nullable<int> AreaId { get; set; }
        /// <summary>
        /// VersionId is labelled Found in, which sets it apart from ResolvedVersionId (Resolved in)
        /// and AlsoResolvedInVersionId (Backported in).
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DisplayName("Found in")]
        public int VersionId { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DisplayName("Seller company")]
        public int SellerCompanyId { get; set; }
        [System.ComponentModel.DisplayName("Seller contact")]
        public Nullable<int> SellerContactId { get; set; }
        [System.ComponentModel.DisplayName("Customer company")]
        public Nullable<int> CustomerCompanyId { get; set; }
        [System.ComponentModel.DisplayName("Customer contact")]
        public Nullable<int> CustomerContactId { get; set; }
        [System.ComponentModel.DisplayName("Interlocutor")]
        public Nullable<int> InterlocutorId { get; set; }
        [System.ComponentModel.DisplayName("Support")]
        public Nullable<int> SupportContactId { get; set; }
        [System.ComponentModel.DisplayName("Reference")]
        public string Reference { get; set; }
        [System.ComponentModel.DisplayName("Priority")]
        public Nullable<int> Priority { get; set; }
        /// <summary>
        /// Labels ending in (MS) mark the Checked fields, so they read apart from Priority,
        /// Severity and Type.
        /// </summary>
        [System.ComponentModel.DisplayName("Priority (MS)")]
        public Nullable<int> CheckedPriority { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DisplayName("Type")]
        public byte Type { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DisplayName("Severity")]
        public byte Severity { get; set; }
        [System.ComponentModel.DisplayName("Severity (MS)")]
        public Nullable<byte> CheckedSeverity { get; set; }
        [System.ComponentModel.DisplayName("Description")]
        public string Description { get; set; }
        [System.ComponentModel.DisplayName("Resolution")]
        public string Resolution { get; set; }
        /// <summary>
        /// SupportComment, ManagerComment and DeveloperComment all display as Comment, so screens
        /// that show them together must supply their own context.
        /// </summary>
        [System.ComponentModel.DisplayName("Comment")]
        public string SupportComment { get; set; }
        [System.ComponentModel.DisplayName("Comment")]
        public string ManagerComment { get; set; }
        [System.ComponentModel.DisplayName("Comment")]
        public string DeveloperComment { get; set; }
        [System.ComponentModel.DisplayName("Created by")]
        public int CreatedById { get; set; }
        [System.ComponentModel.DisplayName("Created date")]
        public System.DateTime CreatedDate { get; set; }
        [System.ComponentModel.DisplayName("Resolved in")]
        public Nullable<int> ResolvedVersionId { get; set; }
        [System.ComponentModel.DisplayName("Backported in")]
        public Nullable<int> AlsoResolvedInVersionId { get; set; }
        [System.ComponentModel.DisplayName("Submitted by")]
        public Nullable<int> SubmittedById { get; set; }
        [System.ComponentModel.DisplayName("Submitted date")]
        public Nullable<System.DateTime> SubmittedDate { get; set; }
        [System.ComponentModel.DisplayName("Checked by")]
        public Nullable<int> CheckedById { get; set; }
        [System.ComponentModel.DisplayName("Checked date")]
        public Nullable<System.DateTime> CheckedDate { get; set; }
        [System.ComponentModel.DisplayName("Type (MS)")]
        public Nullable<byte> CheckedType { get; set; }
        [System.ComponentModel.DisplayName("Resolution type")]
        public Nullable<byte> ResolutionType { get; set; }
        [System.ComponentModel.DisplayName("Resolved by")]
        public Nullable<int> ResolvedById { get; set; }
        [System.ComponentModel.DisplayName("Resolved date")]
        public Nullable<System.DateTime> ResolvedDate { get; set; }
        [System.ComponentModel.DisplayName("Closed by")]
        public Nullable<int> ClosedById { get; set; }
        [System.ComponentModel.DisplayName("Closed date")]
        public Nullable<System.DateTime> ClosedDate { get; set; }
        [System.ComponentModel.DisplayName("Modified by")]
        public int ModifiedById { get; set; }
        [System.ComponentModel.DisplayName("Modified date")]
        public System.DateTime ModifiedDate { get; set; }
        [System.ComponentModel.DisplayName("Estimated hours")]
        public Nullable<int> EstimatedHours { get; set; }
        [System.ComponentModel.DisplayName("Time (min)")]
        public Nullable<int> SupportMinutes { get; set; }
        [System.ComponentModel.DisplayName("Category")]
        public string Category { get; set; }
        [System.ComponentModel.DisplayName("Notes")]
        public string ResellerNotes { get; set; }
        [System.ComponentModel.DisplayName("Developer")]
        public Nullable<int> DeveloperContactId { get; set; }
        [System.ComponentModel.DisplayName("SubPriority (MS)")]
        public Nullable<int> CheckedSubPriority { get; set; }
    }
}
