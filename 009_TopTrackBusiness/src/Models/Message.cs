/*
 * Records one dated text entry by a Contact on a Request; Date is non-nullable here, and Read,
 * IsPrivate and HasUserMessage are independent flags.
 */
namespace TopTrack.Business.Models
{
    using System;
    
    public partial class Message
    {
        public int Id { get; set; }
        public int RequestId { get; set; }
        public int ContactId { get; set; }
        public System.DateTime Date { get; set; }
        public string Text { get; set; }
        public bool HasUserMessage { get; set; }
        public bool Read { get; set; }
        public bool IsPrivate { get; set; }
    
        public virtual Contact Contact { get; set; }
        public virtual Request Request { get; set; }
    }
}
