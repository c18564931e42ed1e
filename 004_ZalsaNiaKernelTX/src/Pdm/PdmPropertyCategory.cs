namespace ZalsaNia.Kernel.TX.Pdm
{
    using System;

    //! The PdmPropertyCategory enumeration indicates a property Category in the dsd.
    public enum PdmPropertyCategory : Int32
    {
        //! 0 UniversalProperty : Default category.
        UniversalProperty = 0,

        /// <summary>
        /// The explicit values keep each category's number stable.
        /// </summary>
        FunctionParameter = 1,

        UserProperty = 2,

        Classification = 3,

        //! 4 ReferencedProperty : property of a document the condition's document references.
        ReferencedProperty = 4
    }
}
