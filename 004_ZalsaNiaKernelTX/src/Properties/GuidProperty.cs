using System;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a property with a Guid value.
	/// </summary>
	[Serializable()]
	public class GuidProperty : Property
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GuidProperty"/>
		/// </summary>
		public GuidProperty()
		{
			// Guid.Empty is also what IsEmpty tests for, so a default-constructed property reports
			// empty.
			this.val = Guid.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GuidProperty"/> with a value ``inValue``.
		/// </summary>
		/// <param name="inValue"> The value ofthe property. </param>
		public GuidProperty(Guid inValue)
		{
			this.val = inValue;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GuidProperty"/> 
		/// from a <see cref="SX.IO.IReader"/>
		/// </summary>
		/// <param name="inReader"> The reader streaming the data. </param>
		public GuidProperty(SX.IO.IReader inReader) : base(inReader)
		{
			this.val = new Guid(inReader.ReadBytes(16));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GuidProperty"/> 
		/// as a clone of an existing instance.
		/// </summary>
		/// <param name="inOriginal"> The original instance. </param>
		public GuidProperty(GuidProperty inOriginal)
			: base(inOriginal)
		{
			this.val = inOriginal.val;
		}

		/// <summary>
		/// Routes the serialization data through the same binary layout used by the internal Write
		/// overload.
		/// </summary>
		internal GuidProperty(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: this(new Pdm.SerializationBinaryReader(info))
		{
		}

		/// <summary>
		/// Reads the base part, then the 16 value bytes, in the order the internal Write emits
		/// them.
		/// </summary>
		internal GuidProperty(Pdm.SerializationBinaryReader inReader) : base(inReader)
		{
			this.val = new Guid(inReader.ReadBytes(16));
		}

		/// <summary>
		/// Clones the current instance of the <see cref="GuidProperty"/> instance.
		/// </summary>
		/// <returns> The cloned instance. </returns>
		public override object Clone()
		{
			return new GuidProperty(this);
		}

		/// <summary>
		/// Gets or sets the value of the property.
		/// </summary>
		public Guid Value
		{
			get
			{
				return this.val;
			}
			set
			{
				this.val = value;
			}
		}

		/// <summary>
		/// Gets the type value that identifies the property as a <see cref="GuidProperty"/>.
		/// </summary>
		public override PropertyTypeId TypeId
		{
			get
			{
				return PropertyTypeId.Guid;
			}
		}

		/// <summary>
		/// Empty means the value equals Guid.Empty (all zero). The property's other data is not
		/// considered.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return this.Value == Guid.Empty;
			}
		}

		/// <summary>
		/// Gets the string corresponding to the value of the property.
		/// </summary>
		/// <returns> The string corresponding to the value of the property. </returns>
		public override string ToString()
		{
			return this.val.ToString();
		}

		/// <summary>
		/// Tests if the value of a given object corresponds to the value
		/// of the current instance of the <see cref="GuidProperty"/> class.
		/// </summary>
		/// <param name="inObject"> The object to compare to the value of the <see cref="GuidProperty"/> instance. </param>
		/// <returns>Returns true only if the object is an instance of the
		/// <see cref="GuidProperty"/> class and if the comparison is true.</returns>
		public override bool Equals(Object inObject)
		{
			GuidProperty lProperty = inObject as GuidProperty;
			if (lProperty == null)
			{
				return false;
			}
			return (this.val == lProperty.val);
		}

		/// <summary>
		/// Gets the hash code of the value of the property.
		/// </summary>
		/// <returns> The hash code of the value of the property. </returns>
		public override Int32 GetHashCode()
		{
			return this.val.GetHashCode();
		}

		/// <summary>
		/// Tests the data of the instance against the operator given and the value of the property.
		/// </summary>
		/// <param name="inOperator"> An operator. </param>
		/// <param name="inValue"> A value. </param>
		/// <returns> <code>true</code> if the data of the instance against the operator 
		/// given and the value of the property is <code>true</code>.
		/// Other wise, returns <code>false</code> .</returns>
		public override Boolean Satisfies(PropertyOperator inOperator, Property inValue)
		{
			GuidProperty lProperty = inValue as GuidProperty;
			if (lProperty == null)
			{
				return false;
			}

			switch (inOperator)
			{
				case PropertyOperator.Equals:
					return (this.val == lProperty.val);

				case PropertyOperator.Different:
					return (this.val != lProperty.val);

				case PropertyOperator.LessThan:
					return (this.val.CompareTo(lProperty.val) < 0);

				case PropertyOperator.LessThanOrEquals:
					return (this.val.CompareTo(lProperty.val) <= 0);

				case PropertyOperator.GreaterThan:
					return (this.val.CompareTo(lProperty.val) > 0);

				case PropertyOperator.GreaterThanOrEquals:
					return (this.val.CompareTo(lProperty.val) >= 0);

				default:
					throw new NotImplementedException("Condition can't be evaluated");
			}
		}

		/// <summary>
		/// Write the current instance of the <see cref="GuidProperty"/> class in the writer.
		/// </summary>
		/// <param name="inWriter">The writer which will write the data.</param>
		public override void Write(SX.IO.IWriter inWriter)
		{
			base.Write(inWriter);
			inWriter.Write(this.val.ToByteArray());
		}

		internal override void Write(Pdm.SerializationBinaryWriter inWriter)
		{
			base.Write(inWriter);
			inWriter.Write(this.val.ToByteArray());
		}

		/// <summary>
		/// Anything that is not a GuidProperty, including null, sorts as greater than this instance
		/// (-1 is returned). The result is therefore not symmetric across property types.
		/// </summary>
		public override Int32 CompareTo(Property inOther)
		{
			GuidProperty lOther = inOther as GuidProperty;
			if (lOther == null)
			{
				return -1;
			}

			return this.val.CompareTo(lOther.val);
		}

		/// <summary>
		/// Equal exactly when CompareTo gives 0, so a different property type is never equal.
		/// </summary>
		public override Boolean Equals(Property inOther)
		{
			return this.CompareTo(inOther) == 0;
		}

		private Guid val;
	} 
}
