/*
 * Pairs an integer value of a user enumeration with the handle of its localizable text. The
 * serializable struct is read-only from outside, since only the constructor sets its two fields.
 */
using System;
using ZalsaNia.Kernel.SX.Globalization;

namespace ZalsaNia.Kernel.TX.UserEnumerations
{
    /// <summary>
    /// Descriptor of UserEnumeration values.
    /// </summary>
    [Serializable()]
    public struct UserEnumerationDescriptor
    {
        /// <summary>
        /// A default instance, made without the constructor, holds 0 and a default handle.
        /// </summary>
        private int underlyingValue;
        private LocalizableStringHandle valueLocalizationHandle;

        public UserEnumerationDescriptor(int inUnderlyingValue, LocalizableStringHandle inValueLocalizationHandle)
        {
            underlyingValue = inUnderlyingValue;
            valueLocalizationHandle = inValueLocalizationHandle;
        }

        public int UnderlyingValue
        {
            get
            {
                return underlyingValue;
            }
        }

        public LocalizableStringHandle ValueLocalizationHandle
        {
            get
            {
                return valueLocalizationHandle;
            }
        }
    }
}
