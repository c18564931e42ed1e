/*
 * Defines the byte-backed code sets used across the models, each member carrying a Display name
 * that UI code can read by reflection. Every enum here starts at 1 and counts up in declaration
 * order, so 0, the default for a byte field, matches no member. Inserting or reordering members
 * shifts the numbers already stored in byte fields.
 */
namespace TopTrack.Business.Models
{
    /// <summary>
    /// Dev=1, Test=2, Com=3; Contact.AccessLevel and Version.AccessLevel are plain bytes of the
    /// same width.
    /// </summary>
    public enum AccessLevel : byte
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "Dev")]
        Dev = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "Test")]
        Test,
        [System.ComponentModel.DataAnnotations.Display(Name = "Com")]
        Com,
    }

    public enum CompanyType : byte
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "Aldaria")]
        Aldaria = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "Reseller")]
        Reseller,
        [System.ComponentModel.DataAnnotations.Display(Name = "Customer")]
        Customer,
    }

    /// <summary>
    /// Question=1, Bug=2, Enhancement=3, the same width as the byte Request.Type.
    /// </summary>
    public enum RequestType : byte
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "Question")]
        Question = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "Bug")]
        Bug,
        [System.ComponentModel.DataAnnotations.Display(Name = "Enhancement")]
        Enhancement,
    }

    /// <summary>
    /// Ten values, 1 to 10; new kinds belong at the end so stored numbers keep their meaning, e.g.
    /// BugHardToFix stays 10.
    /// </summary>
    public enum ResolutionType : byte
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "Fixed")]
        Fixed = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "Rejected")]
        Rejected,
        [System.ComponentModel.DataAnnotations.Display(Name = "Answered")]
        Answered,
        [System.ComponentModel.DataAnnotations.Display(Name = "Not a Bug (enhancement needed)")]
        NotABug,
        [System.ComponentModel.DataAnnotations.Display(Name = "Cannot Reproduce")]
        CannotReproduce,
        [System.ComponentModel.DataAnnotations.Display(Name = "Implemented")]
        Implemented,
        [System.ComponentModel.DataAnnotations.Display(Name = "No info given")]
        NoInfoGiven,
        [System.ComponentModel.DataAnnotations.Display(Name = "Workaround given")]
        WorkaroundGiven,
        [System.ComponentModel.DataAnnotations.Display(Name = "Not a Bug (conform to specification)")]
        NotABugConform,
        [System.ComponentModel.DataAnnotations.Display(Name = "Bug hard to fix (enhancement needed)")]
        BugHardToFix,
    }

    public enum Role : byte
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "User")]
        User = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "Support")]
        Support,
        [System.ComponentModel.DataAnnotations.Display(Name = "Administrator")]
        Administrator,
    }

    /// <summary>
    /// Values 1 to 6; the letter in each label groups them, with Critical (1) and Error (2) both
    /// shown under A.
    /// </summary>
    public enum Severity : byte
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "A - Critical")]
        Critical = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "A - Error")]
        Error,
        [System.ComponentModel.DataAnnotations.Display(Name = "B - High")]
        High,
        [System.ComponentModel.DataAnnotations.Display(Name = "C - Medium")]
        Medium,
        [System.ComponentModel.DataAnnotations.Display(Name = "D - Low")]
        Low,
        [System.ComponentModel.DataAnnotations.Display(Name = "E - Cosmetic")]
        Cosmetic,
    }

    /// <summary>
    /// English=1, French=2, the same width as the byte Contact.Language.
    /// </summary>
    public enum Language : byte
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "English")]
        English = 1,        
        [System.ComponentModel.DataAnnotations.Display(Name = "French")]
        French,
    }
}
