using System;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a property with a Gun value.
	/// </summary>
	[Serializable()]
	public class GunProperty : Property
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GunProperty"/>
		/// </summary>
		public GunProperty()
		{
			// Starts from Kernel.SX.Gun.Empty, so a new instance reports IsEmpty as true.
			this.val = Kernel.SX.Gun.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GunProperty"/> with a value ``inValue``.
		/// </summary>
		/// <param name="inValue"> The value ofthe property. </param>
		public GunProperty(Kernel.SX.Gun inValue)
		{
			this.val = inValue;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GunProperty"/> 
		/// from a <see cref="SX.IO.IReader"/>
		/// </summary>
		/// <param name="inReader"> The reader streaming the data. </param>
		public GunProperty(SX.IO.IReader inReader) : base(inReader)
		{
			this.val = new Kernel.SX.Gun(inReader);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GunProperty"/> 
		/// as a clone of an existing instance.
		/// </summary>
		/// <param name="inOriginal"> The original instance. </param>
		public GunProperty(GunProperty inOriginal)
			: base(inOriginal)
		{
			this.val = inOriginal.val;
		}

		/// <summary>
		/// Routes the serialization data through the same binary layout used by the internal Write
		/// overload.
		/// </summary>
		internal GunProperty(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: this(new Pdm.SerializationBinaryReader(info))
		{
		}

		/// <summary>
		/// Reads the base part before the value, in the order the internal Write emits them.
		/// </summary>
		internal GunProperty(Pdm.SerializationBinaryReader inReader) : base(inReader)
		{
			this.val = new Kernel.SX.Gun(inReader);
		}

		/// <summary>
		/// Clones the current instance of the <see cref="GunProperty"/> instance.
		/// </summary>
		/// <returns> The cloned instance. </returns>
		public override object Clone()
		{
			return new GunProperty(this);
		}

		/// <summary>
		/// Gets or sets the value of the property.
		/// </summary>
		public Kernel.SX.Gun Value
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
		/// Gets the type value that identifies the property as a <see cref="GunProperty"/>.
		/// </summary>
		public override PropertyTypeId TypeId
		{
			get
			{
				return PropertyTypeId.Gun;
			}
		}

		/// <summary>
		/// Emptiness is delegated entirely to the value's own IsEmpty. Base data is ignored.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return this.Value.IsEmpty;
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
		/// of the current instance of the <see cref="GunProperty"/> class.
		/// </summary>
		/// <param name="inObject"> The object to compare to the value of the <see cref="GunProperty"/> instance. </param>
		/// <returns>Returns true only if the object is an instance of the
		/// <see cref="GunProperty"/> class and if the comparison is true.</returns>
		public override bool Equals(Object inObject)
		{
			GunProperty lProperty = inObject as GunProperty;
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
			GunProperty lProperty = inValue as GunProperty;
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
		/// Write the current instance of the <see cref="GunProperty"/> class in the writer.
		/// </summary>
		/// <param name="inWriter">The writer which will write the data.</param>
		public override void Write(SX.IO.IWriter inWriter)
		{
			base.Write(inWriter);
			this.val.Write(inWriter);
		}

		internal override void Write(Pdm.SerializationBinaryWriter inWriter)
		{
			base.Write(inWriter);
			this.val.Write(inWriter);
		}

		/// <summary>
		/// Anything that is not a GunProperty, including null, sorts as greater than this instance
		/// (-1 is returned). The result is therefore not symmetric across property types.
		/// </summary>
		public override Int32 CompareTo(Property inOther)
		{
			GunProperty lOther = inOther as GunProperty;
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

		private Kernel.SX.Gun val;
	} 
}
