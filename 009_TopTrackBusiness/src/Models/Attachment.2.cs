/*
 * Records one stored file path against a Request and a user, with an optional Date; both owner ids
 * are required ints.
 */
namespace TopTrack.Business.Models
{
    using System;
    
    public partial class Attachment
    {
        public int Id { get; set; }
        public int RequestId { get; set; }
        public int ContactId { get; set; }
        public string Path { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
    
        public virtual AspNetUser AspNetUser { get; set; }
        public virtual Request Request { get; set; }
    }
}
