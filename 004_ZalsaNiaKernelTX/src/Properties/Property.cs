using System;
using System.Globalization;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a typed value: the base of every property class.
	/// </summary>
	[Serializable]
	public abstract class Property : ICloneable, IComparable<Property>, IEquatable<Property>, IWritable, IMemoryUsage, ISerializable
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		protected Property()
		{
		}
		/// <summary>
		/// Reads a new instance; the base writes no data of its own.
		/// </summary>
		/// <param name="inReader"> reader</param>
		protected Property(IReader inReader)
		{
		}
		/// <summary>
		/// Creates a copy.
		/// </summary>
		/// <param name="inOriginal"> original</param>
		protected Property(Property inOriginal)
		{
		}

		#region Reading and writing with the type

		/// <summary>
		/// Declares what reads a property written by <see cref="WriteNew"/>: a type byte, then its data.
		/// </summary>
		/// <param name="inReadNew"> reader of a new property</param>
		public static void DeclarePropertyIO(Func<IReader, Property> inReadNew)
		{
			readNew = inReadNew;
		}
		/// <summary>
		/// Reads a property written by <see cref="WriteNew"/>.
		/// </summary>
		/// <param name="inReader"> reader</param>
		/// <returns>property, or null</returns>
		public static Property ReadNew(IReader inReader)
		{
			return readNew(inReader);
		}
		/// <summary>
		/// Writes a property, or null, after its type byte; a type unknown to the kernel is written by persistence.
		/// </summary>
		/// <param name="inWriter"> writer</param>
		/// <param name="inProperty"> property, or null</param>
		public static void WriteNew(IWriter inWriter, Property inProperty)
		{
			if (inProperty == null)
			{
				inWriter.Write((byte)PropertyTypeId.NullProperty);
			}
			else if (inProperty.TypeId == PropertyTypeId.Unknown)
			{
				inWriter.Write((byte)PropertyTypeId.PersistentUnknownToKernel);
				Persistence.Write(inProperty, inWriter);
			}
			else
			{
				inWriter.Write((byte)inProperty.TypeId);
				inProperty.Write(inWriter);
			}
		}
		/// <summary>
		/// Clones a property, or gives null for null.
		/// </summary>
		/// <param name="inProperty"> property, or null</param>
		/// <returns>clone</returns>
		public static Property MakeClone(Property inProperty)
		{
			return inProperty == null ? null : (Property)inProperty.Clone();
		}

		#endregion

		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		public virtual PropertyTypeId TypeId
		{
			get { return PropertyTypeId.Unknown; }
		}
		/// <summary>
		/// Indicates whether the property holds no value.
		/// </summary>
		public virtual bool IsEmpty
		{
			get { return false; }
		}

		/// <summary>
		/// Creates a copy.
		/// </summary>
		/// <returns>copy</returns>
		public abstract object Clone();

		/// <summary>
		/// Gets the value as a string for a culture.
		/// </summary>
		/// <param name="inCultureInfo"> culture</param>
		/// <returns>string</returns>
		public virtual string ToString(CultureInfo inCultureInfo)
		{
			return ToString();
		}
		/// <summary>
		/// Sets the value from a string.
		/// </summary>
		/// <param name="inString"> string</param>
		/// <param name="outErrIx"> index of the first character not understood</param>
		public virtual void Parse(string inString, out int outErrIx)
		{
			throw new NotSupportedException("A " + GetType().Name + " cannot be parsed.");
		}
		/// <summary>
		/// Indicates whether the value stands in the specified relation to another value.
		/// </summary>
		/// <param name="inOperator"> operator</param>
		/// <param name="inValue"> other value</param>
		/// <returns>whether the relation holds</returns>
		public virtual bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			switch (inOperator)
			{
				case PropertyOperator.Equals:
					return Equals(inValue);
				case PropertyOperator.Different:
					return !Equals(inValue);
				default:
					throw new NotImplementedException($"Condition can't be evaluated: {inOperator}");
			}
		}
		/// <summary>
		/// Compares with another property.
		/// </summary>
		/// <param name="inOther"> other property</param>
		/// <returns>comparison</returns>
		public virtual int CompareTo(Property inOther)
		{
			return string.CompareOrdinal(ToString(CultureInfo.InvariantCulture), inOther?.ToString(CultureInfo.InvariantCulture));
		}
		/// <summary>
		/// Compares with another property in the order shown to the user.
		/// </summary>
		/// <param name="inOther"> other property</param>
		/// <returns>comparison</returns>
		public virtual int LocalizedCompareTo(Property inOther)
		{
			return CompareTo(inOther);
		}
		/// <summary>
		/// Indicates whether the value equals the value of another property.
		/// </summary>
		/// <param name="inOther"> other property</param>
		/// <returns>whether equal</returns>
		public virtual bool Equals(Property inOther)
		{
			return base.Equals(inOther);
		}
		/// <inheritdoc />
		public virtual long FindMemoryUsage()
		{
			return IntPtr.Size;
		}
		/// <inheritdoc />
		public virtual void Write(IWriter inWriter)
		{
		}
		/// <summary>
		/// Writes the property for .NET serialization.
		/// </summary>
		/// <param name="inWriter"> writer</param>
		internal virtual void Write(SerializationBinaryWriter inWriter)
		{
		}
		/// <inheritdoc />
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			using (SerializationBinaryWriter lWriter = new SerializationBinaryWriter(info))
			{
				Write(lWriter);
			}
		}

		#region Private

		private static Func<IReader, Property> readNew;

		#endregion
	}
}
