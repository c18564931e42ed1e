/*
 * Defines two flat read shapes for request listings. RequestGrid is mostly display text: state,
 * severity, type and people are strings, and each link kind gets its own id column named like the
 * LinkType members. RequestLight keeps the byte codes and numeric ids of Request, but holds people
 * as name strings, carries its Links as a collection and counts attachments as an int. Neither
 * class has a DbSet in TopTrackEntities.
 */
namespace TopTrack.Business.Models
{
    public partial class RequestGrid
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Reference { get; set; }
        public string Application { get; set; }
        public string Version { get; set; }
        public string ResolvedVersion { get; set; }
        /// <summary>
        /// State, Severity, Type and the Checked fields are strings here, not the bytes stored on
        /// Request, so sorting them orders them by text.
        /// </summary>
        public string State { get; set; }
        public string Severity { get; set; }
        public int? Priority { get; set; }
        public string Category { get; set; }
        public string Area { get; set; }
        public string Product { get; set; }
        public string SellerContact { get; set; }
        public string SellerCompany { get; set; }
        /// <summary>
        /// SellerCompanyColor is a nullable int; null means no colour value is present.
        /// </summary>
        public int? SellerCompanyColor { get; set; }
        public string CustomerContact { get; set; }
        public string CustomerCompany { get; set; }
        public string Type { get; set; }
        public string ResolutionType { get; set; }
        public string CheckedType { get; set; }
        public string CheckedSeverity { get; set; }
        public string AlsoResolvedInVersion { get; set; }
        /// <summary>
        /// AttachmentCount is a string in this class but an int in RequestLight, so code moving
        /// values between them must convert.
        /// </summary>
        public string AttachmentCount { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// CreatedDate and ModifiedDate are non-nullable, matching Request; the other step dates
        /// are nullable and stay null when unset.
        /// </summary>
        public System.DateTime CreatedDate { get; set; }
        public string SubmittedBy { get; set; }
        public System.DateTime? SubmittedDate { get; set; }
        public string CheckedBy { get; set; }
        public System.DateTime? CheckedDate { get; set; }
        public string ResolvedBy { get; set; }
        public System.DateTime? ResolvedDate { get; set; }
        public string ClosedBy { get; set; }
        public System.DateTime? ClosedDate { get; set; }
        public string ModifiedBy { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public string Interlocutor { get; set; }
        public string SupportContact { get; set; }
        public string DeveloperContact { get; set; }
        public int? CheckedPriority { get; set; }
        public int? EstimatedHours { get; set; }
        public int? SupportMinutes { get; set; }
        /// <summary>
        /// One string per LinkType member, so each row holds at most one target id for each link
        /// kind.
        /// </summary>
        public string WorkItemId { get; set; }
        public string HotlineId { get; set; }
        public string TestTrackId { get; set; }
        public string TimeTrackId { get; set; }
        public string MSSharedId { get; set; }
        /// <summary>
        /// MSSharedResolved is a non-nullable int beside the string MSSharedId, so a new instance
        /// carries 0 even when that id is null.
        /// </summary>
        public int MSSharedResolved { get; set; }
        public System.DateTime? AskEstimateDate { get; set; }
        public string Tags { get; set; }
        public int? CheckedSubPriority { get; set; }
    }

    public partial class RequestLight
    {
        public int Id { get; set; }
        public byte State { get; set; }
        public string Title { get; set; }
        public int ApplicationId { get; set; }
        public int? AreaId { get; set; }
        public int VersionId { get; set; }
        public string Reference { get; set; }
        public byte Type { get; set; }
        public byte Severity { get; set; }
        public byte? ResolutionType { get; set; }
        public string CreatedBy { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public string SubmittedBy { get; set; }
        public System.DateTime? SubmittedDate { get; set; }
        public string CheckedBy { get; set; }
        public System.DateTime? CheckedDate { get; set; }
        public byte? CheckedType { get; set; }
        public byte? CheckedSeverity { get; set; }
        public string ResolvedBy { get; set; }
        public System.DateTime? ResolvedDate { get; set; }
        public int? ResolvedVersionId { get; set; }
        public int? AlsoResolvedInVersionId { get; set; }
        public string ClosedBy { get; set; }
        public System.DateTime? ClosedDate { get; set; }
        public int? Priority { get; set; }
        public int? InterlocutorId { get; set; }
        /// <summary>
        /// SellerId and CustomerId match no Request property by name, so a mapper that copies by
        /// name leaves them unset.
        /// </summary>
        public int? SellerId { get; set; }
        public int? CustomerId { get; set; }
        public string Interlocutor { get; set; }
        public string SellerContact { get; set; }
        public string SellerCompany { get; set; }
        public int? SellerCompanyColor { get; set; }
        public string CustomerCompany { get; set; }
        public string CustomerContact { get; set; }
        public string SupportContact { get; set; }
        public int? CheckedPriority { get; set; }
        public int? EstimatedHours { get; set; }
        public int? SupportMinutes { get; set; }
        public string ModifiedBy { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public string Category { get; set; }
        public string DeveloperContact { get; set; }
        /// <summary>
        /// Links holds whole Link objects, unlike RequestGrid, which flattens them into one id
        /// string per kind.
        /// </summary>
        public System.Collections.Generic.ICollection<Models.Link> Links { get; set; }
        public int AttachmentCount { get; set; }
        public System.DateTime? AskEstimateDate { get; set; }
        public string Tags { get; set; }
        public int? CheckedSubPriority { get; set; }
    }
}
