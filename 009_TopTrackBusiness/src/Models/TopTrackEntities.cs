/*
 * Exposes the Entity Framework 6 context through which the model classes are queried and saved,
 * with one DbSet per stored entity type.
 */
namespace TopTrack.Business.Models
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class TopTrackEntities : DbContext
    {
        /// <summary>
        /// Reads the connection string named TopTrackEntities from configuration; without that
        /// entry, building the context fails.
        /// </summary>
        public TopTrackEntities()
            : base("name=TopTrackEntities")
        {
        }
    
        /// <summary>
        /// EF6 calls this only when it builds a model by Code First; throwing here means the model
        /// must come from the entity metadata named in the connection string.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Virtual sets let proxies or test doubles override them.
        /// </summary>
        public virtual DbSet<Application> Applications { get; set; }
        public virtual DbSet<Area> Areas { get; set; }
        public virtual DbSet<Company> Companies { get; set; }
        public virtual DbSet<Contact> Contacts { get; set; }
        public virtual DbSet<Link> Links { get; set; }
        public virtual DbSet<Message> Messages { get; set; }
        public virtual DbSet<Product> Products { get; set; }
        public virtual DbSet<Request> Requests { get; set; }
        public virtual DbSet<Version> Versions { get; set; }
        public virtual DbSet<AspNetUser> AspNetUsers { get; set; }
        public virtual DbSet<AspNetRole> AspNetRoles { get; set; }
        public virtual DbSet<Attachment> Attachments { get; set; }
        public virtual DbSet<Country> Countries { get; set; }
        public virtual DbSet<SupportDomain> SupportDomains { get; set; }
        public virtual DbSet<ManagerDomain> ManagerDomains { get; set; }
        public virtual DbSet<Email> Emails { get; set; }
        public virtual DbSet<GridLayout> GridLayouts { get; set; }
    }
}
