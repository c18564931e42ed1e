namespace ZalsaNia.Kernel.TX.Properties
{
    using Kernel.SX;
    /// <summary>
    /// PropertyOperator defines the relational operator type.
    /// The option are equals, different, less than, less than or equals, greater than, greater than or equals, like, not like, start with and end with.
    /// </summary>
    public enum PropertyOperator : byte
    {
        /// <summary>
        /// The values are implicit from 0 in the listed order. Keep the order if the values are
        /// stored.
        /// </summary>
        Equals,
        Different,
        LessThan,
        LessThanOrEquals,
        GreaterThan,
        GreaterThanOrEquals,
        Like,
        NotLike,
        StartWith,
        EndWith,
        /// <summary>
        /// The property is missing, holds no value or shows no text; no other value is read.
        /// </summary>
        Blank,
        /// <summary>
        /// The opposite of <see cref="Blank"/>.
        /// </summary>
        NotBlank
    }
}
