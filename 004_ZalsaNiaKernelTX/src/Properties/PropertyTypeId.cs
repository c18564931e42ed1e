/*
 * Identifies the type of a property as a byte, from None = 0 to Image = 22. The second block adds
 * aliases, each equal to a member of the first block. For example, BooleanProperty and Boolean are
 * both 2, NullProperty is 0 and PersistentUnknownToKernel is 1. Image has no alias.
 */
namespace ZalsaNia.Kernel.TX.Properties
{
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
        ColorWithDescription,
        Image,
        // Names the property readers use: a property class for each type, no property, a property unknown to the kernel.
        BooleanProperty = Boolean,
        ByteProperty = Byte,
        ColorProperty = Color,
        DateTimeProperty = DateTime,
        EnumerationProperty = Enumeration,
        GunProperty = Gun,
        IntegerProperty = Integer,
        LocalizableTextProperty = LocalizableText,
        RealProperty = Real,
        ScaleFactorProperty = ScaleFactor,
        ShortProperty = Short,
        TextProperty = Text,
        UserEnumerationProperty = UserEnumeration,
        LongIntegerProperty = LongInteger,
        ToleranceProperty = Tolerance,
        ClassificationProperty = Classification,
        RealIntervalProperty = RealInterval,
        GuidProperty = Guid,
        BinaryProperty = Binary,
        ColorWithDescriptionProperty = ColorWithDescription,
        /// <summary>
        /// Because aliases share values, a switch can hold only one case label per value, and
        /// ToString on such a value may return either name.
        /// </summary>
        NullProperty = None,
        PersistentUnknownToKernel = Unknown
    }

}
