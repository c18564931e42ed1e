/*
 * Holds one email record with subject, body, a text address and a Sent flag; its links to a
 * Request and to a Contact are both optional.
 */
namespace TopTrack.Business.Models
{
    using System;
    
    public partial class Email
    {
        public int Id { get; set; }
        public Nullable<int> RequestId { get; set; }
        public Nullable<int> RecipientId { get; set; }
        public string RecipientAdress { get; set; }
        public bool Sent { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    
        public virtual Contact Contact { get; set; }
        public virtual Request Request { get; set; }
    }
}
