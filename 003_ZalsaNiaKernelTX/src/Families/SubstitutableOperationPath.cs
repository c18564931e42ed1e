using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Families
{
	/// <summary>
	/// List of substitutable operation steps, starting from an operation generator or composite operation family to identify the operation contained within the instance itself or an inner substituted operation.
	/// </summary>
	[Serializable]
	public sealed class SubstitutableOperationPath : ZalsaNia.Kernel.SX.Collections.Generic.List<SubstitutableOperationPathStep>, System.IComparable<SubstitutableOperationPath>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SubstitutableOperationPath class.
		/// </summary>
		public SubstitutableOperationPath()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the SubstitutableOperationPath class as a copy of an existing one.
		/// </summary>
		public SubstitutableOperationPath(SubstitutableOperationPath inOriginal)
			: base(inOriginal, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the SubstitutableOperationPath class from a reader.
		/// </summary>
		public SubstitutableOperationPath(IReader inReader, object inParent)
			: base(inReader, inParent)
		{
		}

		#endregion

		#region Object overrides

		/// <summary>
		/// Tests if a given path is equal to this one.
		/// </summary>
		public static bool operator ==(SubstitutableOperationPath inPath1, SubstitutableOperationPath inPath2)
		{
			// The casts to object call reference comparison; using == on the paths here would call
			// this operator again without end.
			bool lIsNull1 = (object)inPath1 == null;
			bool lIsNull2 = (object)inPath2 == null;
			if (lIsNull1 || lIsNull2)
				return lIsNull1 && lIsNull2;

			if (inPath1.Count != inPath2.Count)
				return false;

			// Steps are compared in order, so two paths with the same steps in another order
			// differ.
			for (int i = 0; i < inPath1.Count; i++)
			{
				if (inPath1[i] != inPath2[i])
					return false;
			}

			return true;
		}

		/// <summary>
		/// Tests if a given path is different from this one.
		/// </summary>
		public static bool operator !=(SubstitutableOperationPath inPath1, SubstitutableOperationPath inPath2)
		{
			bool lIsNull1 = (object)inPath1 == null;
			bool lIsNull2 = (object)inPath2 == null;
			if (lIsNull1 || lIsNull2)
				return !lIsNull1 || !lIsNull2;

			if (inPath1.Count != inPath2.Count)
				return true;

			for (int i = 0; i < inPath1.Count; i++)
			{
				if (inPath1[i] != inPath2[i])
					return true;
			}

			return false;
		}

		/// <summary>
		/// Tests if a given object is equal to this one.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Delegates to the operator so Equals and == always agree.
			return obj is SubstitutableOperationPath && this == (SubstitutableOperationPath)obj;
		}

		/// <summary>
		/// Gets the hash code of this object.
		/// </summary>
		public override int GetHashCode()
		{
			// XOR ignores step order, so paths with the same steps in another order share a hash;
			// they still differ under Equals.
			int lRes = Count.GetHashCode();
			for (int i = 0; i < Count; i++)
			{
				lRes ^= this[i].GetHashCode();
			}
			return lRes;
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Creates an item ready to be filled.
		/// </summary>
		protected override SubstitutableOperationPathStep ReadNewObject(IReader inReader, object inParent)
		{
			// Steps must be read in the same field order as Write.
			return new SubstitutableOperationPathStep(inReader);
		}

		/// <summary>
		/// Writes a given object.
		/// </summary>
		protected override void WriteObject(SubstitutableOperationPathStep inObject, IWriter inWriter)
		{
			inObject.Write(inWriter);
		}

		#endregion

		#region System.IComparable Members

		/// <summary>
		/// Tiers a path of substituable  operation compared to this one.
		/// </summary>
		public int CompareTo(SubstitutableOperationPath other)
		{
			// Compare number of steps.
			int lDif = Count.CompareTo(other.Count);
			if (lDif != 0)
				return lDif;

			// Compare steps.
			for (int i = 0; i < Count; i++)
			{
				lDif = this[i].CompareTo(other[i]);
				if (lDif != 0)
					return lDif;
			}

			return 0;
		}

		#endregion System.IComparable Members
	}

	/// <summary>
	/// Element of a substitutable operation path.
	/// </summary>
	[Serializable]
	public struct SubstitutableOperationPathStep : IWritable, IComparable<SubstitutableOperationPathStep>
	{
		#region Private members

		// To ease serialization.
		private string familyId;
		private string operationName;
		private int occurrenceIdentifier;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SubstitutableOperationPathStep structure.
		/// </summary>
		public SubstitutableOperationPathStep(string inFamilyPdmDocumentId, string inSubstitutableOperationName, int inOccurrenceIdentifier)
		{
			familyId = inFamilyPdmDocumentId;
			operationName = inSubstitutableOperationName;
			occurrenceIdentifier = inOccurrenceIdentifier;
		}

		/// <summary>
		/// Initializes a new instance of the SubstitutableOperationPathStep structure from a reader.
		/// </summary>
		public SubstitutableOperationPathStep(IReader inReader)
		{
			familyId = inReader.ReadString();
			operationName = inReader.ReadString();
			occurrenceIdentifier = inReader.ReadInt32();
		}

		#endregion

		#region Object overrides

		/// <summary>
		/// Tests if a given step is equal to another one.
		/// </summary>
		public static bool operator ==(SubstitutableOperationPathStep inStep1, SubstitutableOperationPathStep inStep2)
		{
			// String == compares contents, so steps holding equal ids but separate string objects
			// are equal.
			return ((inStep1.familyId == inStep2.familyId) && (inStep1.operationName == inStep2.operationName) && (inStep1.occurrenceIdentifier == inStep2.occurrenceIdentifier));
		}

		/// <summary>
		/// Tests if a given step is different from another one.
		/// </summary>
		public static bool operator !=(SubstitutableOperationPathStep inStep1, SubstitutableOperationPathStep inStep2)
		{
			return ((inStep1.familyId != inStep2.familyId) || (inStep1.operationName != inStep2.operationName) || (inStep1.occurrenceIdentifier != inStep2.occurrenceIdentifier));
		}

		/// <summary>
		/// Indicates the PDM document id of the family containing the referenced substitutable operation.
		/// </summary>
		public string FamilyPdmDocumentId
		{
			get { return familyId; }
		}

		/// <summary>
		/// Indicates the name of the referenced substitutable operation.
		/// </summary>
		public string SubstitutableOperationName
		{
			get { return operationName; }
		}

		/// <summary>
		/// Indicates the occurrence identifier defined for the referenced substitutable operation.
		/// </summary>
		public int OccurrenceIdentifier
		{
			get { return occurrenceIdentifier; }
		}

		/// <summary>
		/// Tests if a given object is equal to this one.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is SubstitutableOperationPathStep && this == (SubstitutableOperationPathStep)obj;
		}

		/// <summary>
		/// Gets the hash code of this object.
		/// </summary>
		public override int GetHashCode()
		{
			// Throws NullReferenceException when the family id or operation name is null, as a
			// default-initialized struct has.
			return familyId.GetHashCode() ^ operationName.GetHashCode() ^ occurrenceIdentifier.GetHashCode();
		}

		/// <summary>
		/// Gets a string representation of this object.
		/// </summary>
		public override string ToString()
		{
			// An occurrence of -1 is left out of the display text.
			string lOccurrenceString = occurrenceIdentifier != -1 ? "," + occurrenceIdentifier.ToString() : string.Empty;
			return "(" + familyId + "," + operationName + lOccurrenceString + ")";
		}

		#endregion

		#region IWritable Members

		/// <summary>
		/// Writes the object to the writer.
		/// </summary>
		public void Write(IWriter inWriter)
		{
			// Field order must match the reader constructor.
			inWriter.Write(familyId);
			inWriter.Write(operationName);
			inWriter.Write(occurrenceIdentifier);
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Tiers a substitutable operation step compared to this one.
		/// </summary>
		public int CompareTo(SubstitutableOperationPathStep other)
		{
			// Ordinal order is not guaranteed: string.CompareTo uses the current culture, and a
			// null familyId throws.
			int lDif = familyId.CompareTo(other.familyId);
			if (lDif != 0)
				return lDif;

			lDif = operationName.CompareTo(other.operationName);
			if (lDif != 0)
				return lDif;

			lDif = occurrenceIdentifier.CompareTo(other.occurrenceIdentifier);
			if (lDif != 0)
				return lDif;

			return 0;
		}

		#endregion IComparable Members
	}
}
