/*
 * Reads one property from a stream by taking a leading type byte and calling the matching property
 * constructor, which reads the rest. A null tag yields null, and properties persisted by types
 * outside the kernel go through the generic Persistence reader. Registering a type in
 * UnreadableProperties by Guid lets such a property be skipped instead of failing.
 */
namespace ZalsaNia.Kernel.TX.Properties
{
  public class PropertyTools
  {
    // To record properties of unknown type that are unknown to the Kernel but are suffixed as data in documents
    public static System.Collections.Generic.Dictionary<System.Guid, System.Type> UnreadableProperties
    {
      get { return PropertyTools.unreadableProperties; }
    }
    /// <summary>
    /// A shared static registry keyed by persistence Guid. The mapped type tells ReadNewProperty
    /// how to skip the payload when that Guid cannot be read.
    /// </summary>
    private static System.Collections.Generic.Dictionary<System.Guid, System.Type> unreadableProperties = new System.Collections.Generic.Dictionary<System.Guid, System.Type>();

    public static Property ReadNewProperty(ZalsaNia.Kernel.SX.IO.IReader inReader)
    {
      PropertyTypeId type = (PropertyTypeId)inReader.ReadByte();
      switch (type)
      {
      case PropertyTypeId.NullProperty:
        return null;
      case PropertyTypeId.PersistentUnknownToKernel:
        // With no registered entries, the plain generic reader is used.
        if (PropertyTools.unreadableProperties.Count == 0)
          return ZalsaNia.Kernel.SX.IO.Persistence.ReadNew(inReader) as Property;
        System.Guid idOut;
        bool exceptionOut;
        // The registered Guids are passed in. When reading fails for one of them, exceptionOut is
        // set and idOut names that Guid.
        object obj = ZalsaNia.Kernel.SX.IO.Persistence.ReadNewWithExceptions(inReader, null, PropertyTools.unreadableProperties.Keys, out idOut, out exceptionOut);
        if (exceptionOut)
        {
          System.Type unreadableType = PropertyTools.unreadableProperties[idOut];
          // For a string-typed entry, the string payload is read and dropped so the stream stays
          // positioned at the next item, and null is returned.
          if (unreadableType == typeof(string))
          {
            inReader.ReadString();
            return null;
          }
          // Any other registered type cannot be skipped here, so reading stops with an exception
          // that shows the Guid in braced form.
          throw new System.Exception("Unknow type for an unreadable property: " + idOut.ToString("B"));
        }
        // Gives null if the object read is not a Property.
        return obj as Property;
      case PropertyTypeId.BinaryProperty:
        return new BinaryProperty(inReader);
      case PropertyTypeId.BooleanProperty:
        return new BooleanProperty(inReader);
      case PropertyTypeId.ByteProperty:
        return new ByteProperty(inReader);
      case PropertyTypeId.ColorProperty:
        return new ColorProperty(inReader);
      case PropertyTypeId.ColorWithDescriptionProperty:
        return new ColorWithDescriptionProperty(inReader);
      case PropertyTypeId.DateTimeProperty:
        return new DateTimeProperty(inReader);
      case PropertyTypeId.EnumerationProperty:
        return new EnumerationProperty(inReader);
      case PropertyTypeId.GuidProperty:
        return new GuidProperty(inReader);
      case PropertyTypeId.GunProperty:
        return new GunProperty(inReader);
      case PropertyTypeId.IntegerProperty:
        return new IntegerProperty(inReader);
      case PropertyTypeId.LocalizableTextProperty:
        return new LocalizableTextProperty(inReader);
      case PropertyTypeId.LongIntegerProperty:
        return new LongIntegerProperty(inReader);
      case PropertyTypeId.RealProperty:
        return new RealProperty(inReader);
      case PropertyTypeId.ScaleFactorProperty:
        return new ScaleFactorProperty(inReader);
      case PropertyTypeId.ShortProperty:
        return new ShortProperty(inReader);
      case PropertyTypeId.TextProperty:
        return new TextProperty(inReader);
      case PropertyTypeId.ToleranceProperty:
        return new ToleranceProperty(inReader);
      case PropertyTypeId.UserEnumerationProperty:
        return new UserEnumerationProperty(inReader);
      case PropertyTypeId.ClassificationProperty:
        return new ClassificationProperty(inReader);
      case PropertyTypeId.RealIntervalProperty:
        return new RealIntervalProperty(inReader);
      default:
        // Any tag without a case here throws.
        throw new System.Exception(string.Format("Unknown type of property : {0}", type));
      }
    }
  }
}
