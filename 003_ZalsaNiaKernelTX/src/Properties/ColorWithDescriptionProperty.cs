using System.Runtime.Serialization;

using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Properties
{
    /// <summary>
    /// ColorWithDescriptionProperty
    /// </summary>
    public class ColorWithDescriptionProperty : ColorProperty
    {
        private string description;

        /// <summary>
        /// Initializes a new instance of the ColorWithDescriptionProperty class.
        /// </summary>
        public ColorWithDescriptionProperty()
        {
            this.description = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the ColorWithDescriptionProperty class.
        /// </summary>
        public ColorWithDescriptionProperty(Color inValue) : base(inValue)
        {
            this.description = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the ColorWithDescriptionProperty class.
        /// </summary>
        public ColorWithDescriptionProperty(System.Drawing.Color inValue) : base(inValue)
        {
            this.description = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the ColorWithDescriptionProperty class with a reader.
        /// </summary>
        public ColorWithDescriptionProperty(IReader inReader) : base(inReader)
        {
            // The description follows the base color data in the stream, matching the order
            // written by Write.
            this.description = inReader.ReadString();
        }

        /// <summary>
        /// Initializes a new instance of the ColorWithDescriptionProperty class.
        /// </summary>
        public ColorWithDescriptionProperty(ColorWithDescriptionProperty inOriginal) : base(inOriginal)
        {
            // Strings are immutable, so sharing the reference still keeps the copy independent.
            this.description = inOriginal.description;
        }

        #region ISerializable Membres

        /// <summary>
        /// Initializes a new instance of the ColorWithDescriptionProperty class with SerializationInfo.
        /// </summary>
        internal ColorWithDescriptionProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
        {
        }

        /// <summary>
        /// Initializes a new instance of the ColorWithDescriptionProperty class with a SerializationBinaryReader.
        /// </summary>
        internal ColorWithDescriptionProperty(SerializationBinaryReader inReader) : base(inReader)
        {
            // Reads in the same order as the SerializationBinaryWriter overload of Write: base
            // data first, then the description.
            this.description = inReader.ReadString();
        }

        #endregion ISerializable Membres

        #region Properties
        /// <summary>
        /// Gets or sets the description
        /// </summary>
        public string Description
        {
            get { return this.description; }
            // No null check, so a null description can be stored and written.
            set { this.description = value; }
        }

        /// <summary>
        /// Gets the TypeId
        /// </summary>
        public override PropertyTypeId TypeId
        {
            get
            {
                // Its own type id lets readers tell this type apart from a plain color property.
                return PropertyTypeId.ColorWithDescription;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>
        public override object Clone()
        {
            return new ColorWithDescriptionProperty(this);
        }

        internal override void Write(SerializationBinaryWriter inWriter)
        {
            base.Write(inWriter);
            // The description must follow the base data so the reader constructors read it back in
            // order.
            inWriter.Write(this.description);
        }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        public override void Write(IWriter inWriter)
        {
            base.Write(inWriter);
            // Same order as the binary writer overload, so both formats put the description last.
            inWriter.Write(this.description);
        }

        #endregion Methods
    }
}
