/*
 * Lists the states a tracked item can be in, each stored as a byte with a display label read
 * through the Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace TopTrack.Business.Models
{
    /// <summary>
    /// No member is 0, so default(State) is an unnamed value.
    /// </summary>
    public enum State : byte
    {
        [Display(Name = "Draft")]
        Draft = 1,

        [Display(Name = "Submitted")]
        Submitted = 2,

        [Display(Name = "Submission Info")]
        SubmissionInfo = 3,

        [Display(Name = "Checked")]
        Checked = 4,

        /// <summary>
        /// Numbering skips 5.
        /// </summary>
        [Display(Name = "Closed")]
        Closed = 6,

        [Display(Name = "Deleted")]
        Deleted = 7,

        [Display(Name = "Resolved")]
        Resolved = 8,

        [Display(Name = "Resolution Info")]
        ResolutionInfo = 9,

        /// <summary>
        /// Shown as "Accepted", not by the member name.
        /// </summary>
        [Display(Name = "Accepted")]
        EnhancementAccepted = 10,

        [Display(Name = "Planned")]
        Planned = 11,

        [Display(Name = "Investigation")]
        Investigation = 12,

    }
}
