/*
 * Attachment record with a stored path and date, optionally tied to a request.
 */
namespace TopTrack.Business.Models
{
    using System;
    
    public class Attachment
    {
        public int Id { get; set; }
        public Nullable<int> RequestId { get; set; }
        public string Path { get; set; }
        public System.DateTime Date { get; set; }
    }
}
