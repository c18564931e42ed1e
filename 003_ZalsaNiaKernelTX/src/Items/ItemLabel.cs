using System;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using Object = System.Object;

namespace ZalsaNia.Kernel.TX.Items
{
    /// <summary>
    /// Identifies an item. Has 3 fields
    /// - A type, for internal use in ZalsaNia (0.. programmatic representations, A.. savable representations)
    /// - A id, for internal use in ZalsaNia
    /// - A moniker, external way to identify the item
    /// </summary>
    [Serializable]
    public struct ItemLabel : IComparable<ItemLabel>, IEquatable<ItemLabel>, IMemoryUsage, IWritable
    {
        private byte type;
        private int id;
        private ItemMoniker moniker;
        private string name;
        private bool isInvalid;

        public static readonly ItemLabel Empty = new ItemLabel(0, 0, ItemMoniker.Empty, null);

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemLabel"/> class.
        /// </summary>
        /// <param name="inType">
        /// The in type.
        /// </param>
        /// <param name="inId">
        /// The in id.
        /// </param>
        /// <param name="inMoniker">
        /// The in moniker.
        /// </param>
        /// <param name="inName">
        /// The in name.
        /// </param>
        /// <exception cref="System.ArgumentException"></exception>
        public ItemLabel(byte inType, int inId, ItemMoniker inMoniker, string inName)
        {
            // Type 0 is accepted without validation, which is how Empty and programmatic labels
            // are built. Any other type must be an ASCII letter.
            if (inType != 0)
            {
                CheckIsValidType(inType);
            }

            // A null name is allowed and means "no name". Only the empty string is rejected, so
            // "no name" has a single representation.
            if (inName == string.Empty)
            {
                throw new System.ArgumentException("Item name is empty", "inName");
            }

            this.type = inType;
            this.id = inId;
            this.moniker = inMoniker;
            this.name = inName;
            this.isInvalid = false;
        }

        /// <summary>
        /// Constructor from a reader
        /// </summary>
        /// <param name="inReader"></param>
        public ItemLabel(IReader inReader)
        {
            // The read order must match Write exactly: type, id, moniker, nullable name, then the
            // invalid flag.
            this.type = inReader.ReadByte();
            this.id = inReader.ReadInt32();
            this.moniker = new ItemMoniker(inReader);
            Persistence.ReadStringNull(inReader, ref this.name);

            // Files older than 7.1.269 carry no invalid flag, so such labels load as valid. Newer
            // files always have the flag, because Write always emits it.
            if (inReader.FileVersion.IsBefore(7, 1, 269))
            {
                isInvalid = false;
            }
            else
            {
                isInvalid = inReader.ReadBoolean();
            }
        }

        /// <summary>
        /// Non sorting exchange of two item labels
        /// </summary>
        /// <param name="inLabel1">New value of first label</param>
        /// <param name="inLabel2">New value of second label</param>
        public static void Swap(ref ItemLabel inLabel1, ref ItemLabel inLabel2)
        {
            ItemLabel lLabel = inLabel1;

            inLabel1 = inLabel2;
            inLabel2 = lLabel;
        }

        /// <summary>
        /// Implicit conversion
        /// </summary>
        /// <param name="inItemLabel"></param>
        /// <returns></returns>
        public static implicit operator Kernel.Automating.ItemLabel(ItemLabel inItemLabel)
        {
            return new Kernel.Automating.ItemLabel(inItemLabel.Type, inItemLabel.Id, inItemLabel.Moniker.ToString(), inItemLabel.Name);
        }

        /// <summary>
        /// Implicit conversion
        /// </summary>
        /// <param name="inItemLabel"></param>
        /// <returns></returns>
        public static implicit operator ItemLabel(Kernel.Automating.ItemLabel inItemLabel)
        {
            // This goes through the checking constructor, so an automation label with an empty
            // name or a non-letter, non-zero type throws here. The invalid flag is not carried
            // over in either direction and comes back false.
            return new ItemLabel(inItemLabel.Type, inItemLabel.Id, new ItemMoniker(new CString(inItemLabel.Moniker)), inItemLabel.Name);
        }

        /// <summary>
        ///  Equality of two labels
        /// </summary>
        /// <param name="inIl1"></param>
        /// <param name="inIl2"></param>
        /// <returns></returns>
        public static bool operator ==(ItemLabel inIl1, ItemLabel inIl2)
        {
            // isInvalid takes part in equality, so two labels that differ only in that flag are
            // unequal. CompareTo ignores the flag and returns 0 for them.
            return inIl1.id == inIl2.id && inIl1.type == inIl2.type && inIl1.moniker == inIl2.moniker && inIl1.name == inIl2.name && inIl1.isInvalid == inIl2.isInvalid;
        }

        /// <summary>
        /// Difference of two labels
        /// </summary>
        /// <param name="inIl1"></param>
        /// <param name="inIl2"></param>
        /// <returns></returns>
        public static bool operator !=(ItemLabel inIl1, ItemLabel inIl2)
        {
            return inIl1.id != inIl2.id || inIl1.type != inIl2.type || inIl1.moniker != inIl2.moniker || inIl1.name != inIl2.name || inIl1.isInvalid != inIl2.isInvalid;
        }

        /// <summary>
        /// Lower than operator
        /// </summary>
        /// <param name="inIl1"></param>
        /// <param name="inIl2"></param>
        /// <returns></returns>
        public static bool operator <(ItemLabel inIl1, ItemLabel inIl2)
        {
            // Same ordering as CompareTo, except that a null name sorts before any non-null name.
            // Two null names give false.
            if (inIl1.type == inIl2.type)
            {
                if (inIl1.id == inIl2.id)
                {
                    if (inIl1.moniker == inIl2.moniker)
                    {
                        // If the right-hand name is null, the left cannot be smaller, whether or
                        // not the left name is also null.
                        if (inIl2.name == null)
                        {
                            return false;
                        }

                        if (inIl1.name == null)
                        {
                            return true;
                        }

                        return inIl1.name.CompareTo(inIl2.name) < 0;
                    }
                    else
                    {
                        return inIl1.moniker < inIl2.moniker;
                    }
                }
                else
                {
                    return inIl1.id < inIl2.id;
                }
            }
            else
            {
                return inIl1.type < inIl2.type;
            }
        }

        /// <summary>
        /// Greater than operator
        /// </summary>
        /// <param name="inIl1"></param>
        /// <param name="inIl2"></param>
        /// <returns></returns>
        public static bool operator >(ItemLabel inIl1, ItemLabel inIl2)
        {
            if (inIl1.type == inIl2.type)
            {
                if (inIl1.id == inIl2.id)
                {
                    if (inIl1.moniker == inIl2.moniker)
                    {
                        // Mirror of the < case: a null left-hand name can never be greater.
                        if (inIl1.name == null)
                        {
                            return false;
                        }

                        if (inIl2.name == null)
                        {
                            return true;
                        }

                        return inIl1.name.CompareTo(inIl2.name) > 0;
                    }
                    else
                    {
                        return inIl1.moniker > inIl2.moniker;
                    }
                }
                else
                {
                    return inIl1.id > inIl2.id;
                }
            }
            else
            {
                return inIl1.type > inIl2.type;
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public byte Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Gets the moniker.
        /// </summary>
        /// <value>The moniker.</value>
        public ItemMoniker Moniker
        {
            get
            {
                return moniker;
            }
        }

        /// <summary>
        /// Tells whether the moniker is an unsafe one (it refers to an external id)
        /// </summary>
        /// <value>True is unsafe, else false.</value>
        public bool IsUnsafe
        {
            get
            {
                return moniker.IsUnsafe;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Tells whether the label has no id, an empty moniker and no name.
        /// </summary>
        /// <value>The is empty.</value>
        public bool IsEmpty
        {
            get
            {
                // Type and the invalid flag are not consulted. A label with type 'A', id 0, an
                // empty moniker and a null name counts as empty and prints as "{}".
                return id == 0 && moniker.IsEmpty && name == null;
            }
        }

        /// <summary>
        /// An invalid item cannot get generated.
        /// </summary>
        /// <value>The is invalid.</value>
        public bool IsInvalid
        {
            get
            {
                return isInvalid;
            }
            // ItemLabel is a struct, so setting this on a copy, such as a value read from a
            // property or a list element, leaves the stored label unchanged.
            set
            {
                isInvalid = value;
            }
        }

        /// <summary>
        /// Checks the is not empty.
        /// </summary>
        public void CheckIsNotEmpty()
        {
            if (IsEmpty)
            {
                throw new Exception("Empty label.");
            }
        }

        /// <summary>
        /// Checks the item's type is valid
        /// </summary>
        /// <param name="inType">Type of the in.</param>
        public static void CheckIsValidType(byte inType)
        {
            if (!IsValidType(inType))
            {
                throw new Exception("Invalid item type.");
            }
        }

        /// <summary>
        /// Determines whether type is lowercase or capital letter.
        /// </summary>
        /// <param name="inType">Type of the in.</param>
        public static bool IsValidType(byte inType)
        {
            // Only ASCII letters pass. Type 0 fails here and is accepted only by the constructor's
            // own skip.
            if (inType >= 65 && inType <= 90 /*'A' to 'Z'*/) return true;
            if (inType >= 97 && inType <= 122 /*'a' to 'z'*/) return true;

            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="o">The <see cref="T:System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   True if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, false.
        /// </returns>
        public override bool Equals(Object o)
        {
            // A boxed non-ItemLabel, or null, gives false. Otherwise the result is the same as ==.
            return o is ItemLabel && this == (ItemLabel)o;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Equal labels always share an id, so hashing on the id alone agrees with ==. Labels
            // that differ only in type, moniker or name land in the same bucket.
            return id;
        }

        /// <summary>
        /// Gets the label in string format.
        /// </summary>
        public override string ToString()
        {
            if (this.IsEmpty)
            {
                return "{}";
            }
            else
            {
                string lString = "{";
                // Type 0 prints as the digit 0, and letters print as themselves. For example, type
                // 'A', id 5 and name "Door" give "{A, 5, <moniker>, Door}". A null name prints as
                // "?".
                lString += type == 0 ? "0" : ((char)type).ToString();
                lString += ", " + id.ToString() + ", " + this.moniker.ToString() + ", " + (name == null ? "?" : name) + "}";
                return lString;
            }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object</param>
        /// <returns>Whether the instances are equals</returns>
        public bool Equals(ItemLabel other)
        {
            return this == other;
        }

        /// <summary>
        /// Compare two ItemLabel
        /// </summary>
        /// <param name="other">Other</param>
        /// <returns>Negative if less, positive if greater and 0 when equals.</returns>
        public int CompareTo(ItemLabel other)
        {
            // Ordering runs type, then id, then moniker, then name. The byte difference always
            // fits in an int, from -255 to 255.
            if (this.type != other.type)
            {
                return (this.type - other.type);
            }
            else if (this.id != other.id)
            {
                return (this.id - other.id);
            }

            int lMonikerCompare = moniker.CompareTo(other.moniker);
            if (lMonikerCompare != 0)
            {
                return lMonikerCompare;
            }
            else if ((object)this.name == (object)other.name)
            {
                // Reached when both names are null or are the same instance. Handling this first
                // means the null checks below see at most one null.
                return 0;
            }
            else if (this.name == null)
            {
                return -1;
            }
            else if (other.name == null)
            {
                return 1;
            }
            else
            {
                return name.CompareTo(other.name);
            }
        }

        public long FindMemoryUsage()
        {
            return
                22L +
                moniker.FindMemoryUsage() + // moniker
                SX.String.FindMemoryUsage(name); // name
        }

        /// <summary>
        /// The order here is the file format and must stay in step with the reader constructor.
        /// </summary>
        public void Write(IWriter inWriter)
        {
            inWriter.Write(type);
            inWriter.Write(id);
            moniker.Write(inWriter);
            Persistence.WriteStringNull(name, inWriter);
            inWriter.Write(isInvalid);
        }
    }
}
