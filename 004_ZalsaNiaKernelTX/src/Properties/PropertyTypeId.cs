namespace ZalsaNia.Kernel.TX.Properties
{
    /// <summary>
    /// None is 0 and Unknown is 1. The two are separate values, so the default is None, not
    /// Unknown.
    /// </summary>
    public enum PropertyTypeId : byte
    {
        None,
        Unknown,
        Boolean,
        Byte,
        Color,
        DateTime,
        Enumeration,
        Gun,
        Integer,
        LocalizableText,
        Real,
        ScaleFactor,
        Short,
        Text,
        UserEnumeration,
        LongInteger,
        Tolerance,
        Classification,
        RealInterval,
        Guid,
        Binary,
        ColorWithDescription
    }

}
