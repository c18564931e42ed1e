using System;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Families
{
    /// <summary>
	/// Substitution from a generic substitutable operation to a specific operation in the same document.
    /// </summary>
	[Guid("022E3175-D200-41F2-8C3A-D0C581E3E6CC")]
	[Serializable]
	public sealed class GlobalSubstitutableOperationInstanceSubstitution : SubstitutableOperationInstanceSubstitution
	{
		#region Private fields

		// Family function driving the substituted operation.
		private string functionId;

		#endregion

		#region Internal fields

		/// <summary>
		/// Driver names for this kind start with this tag followed by the substitution id, for
		/// example "GSO_3_$Function" for substitution 3.
		/// </summary>
		internal const string MainPrefix = "GSO_";
		/// <summary>
		/// Declared here with the same text as the local substitution's path tag; nothing in this
		/// class builds or reads names with it.
		/// </summary>
		internal const string PathPrefix = "Path_";

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the GlobalSubstitutableOperationInstanceSubstitution class.
		/// </summary>
		public GlobalSubstitutableOperationInstanceSubstitution()
		{
			// Null means the operation is looked for among the family's direct operations.
			functionId = null;
		}

		/// <summary>
		/// Initializes a new instance of the GlobalSubstitutableOperationInstanceSubstitution class from a reader.
		/// </summary>
		public GlobalSubstitutableOperationInstanceSubstitution(IReader inReader, object inParent)
			: base(inReader, inParent)
		{
			// Must be read right after the base fields, in the same order Write emits them, or
			// every later field of the stream shifts.
			functionId = inReader.ReadString();
		}

		/// <summary>
		/// Initializes a new instance of the GlobalSubstitutableOperationInstanceSubstitution class from another one.
		/// </summary>
		public GlobalSubstitutableOperationInstanceSubstitution(GlobalSubstitutableOperationInstanceSubstitution inOriginal)
			: base(inOriginal)
		{
			functionId = inOriginal.functionId;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// String identifier of the function driving the substituted operation.
		/// If set to null (the default), the operation will be looked for amoung the current instance's family direct operations.
		/// </summary>
		public string FunctionDrivingId
		{
			get { return functionId; }
			set { functionId = value; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets a clone of this substitution.
		/// </summary>
		public override object Clone()
		{
			return new GlobalSubstitutableOperationInstanceSubstitution(this);
		}

		/// <summary>
		/// Gets the decomposition of this substitution as driver names and driver values.
		/// </summary>
		public override void GetDecomposition(StringList ioDriverNames, StringList ioDriverValues)
		{
			// Base decomposition.
			base.GetDecomposition(ioDriverNames, ioDriverValues);

			// Function.
			string lDriverName;

			// With substitution id 3 this gives "GSO_3_$Function"; FillFromDecomposition strips
			// the same prefix and matches the "$Function" remainder.
			lDriverName = Prefix + "$Function";
			// The value may be null when no function drives the operation.
			AddToDecomposition(lDriverName, functionId, ioDriverNames, ioDriverValues);
		}

		/// <summary>
		/// Creates an instance of the GlobalSubstitutableOperationInstanceSubstitution class from given driver names and values.
		/// </summary>
		public static GlobalSubstitutableOperationInstanceSubstitution MakeSubstitutionFromDecomposition(int inSubstitutionId, StringList inDriverNames, StringList inDriverValues)
		{
			GlobalSubstitutableOperationInstanceSubstitution lRes = new GlobalSubstitutableOperationInstanceSubstitution();
			lRes.FillFromDecomposition(inSubstitutionId, inDriverNames, inDriverValues);
			return lRes;
		}

		#endregion

		#region Protected properties

		/// <summary>
		/// Gets the prefix in the driver names specific to this substitution kind.
		/// </summary>
		protected override string Prefix
		{
			// Depends on SubstitutionId, so FillFromDecomposition must run the base fill, which
			// takes the id, before reading this prefix.
			get { return MainPrefix + SubstitutionId.ToString() + "_"; }
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Initialize the substitution from given driver names and values.
		/// </summary>
		protected override void FillFromDecomposition(int inSubstitutionId, StringList inDriverNames, StringList inDriverValues)
		{
			// Base substitution.
			base.FillFromDecomposition(inSubstitutionId, inDriverNames, inDriverValues);

			// Internal members.
			string lDriverName, lDriverValue;

			// Prefix.
			string lPrefix = Prefix;

			for (int i = 0; i < inDriverNames.Count; i++)
			{
				// Drivers of other substitutions or other kinds are skipped, so one shared
				// name/value list can hold many substitutions.
				if (inDriverNames[i].StartsWith(lPrefix))
				{
					lDriverName = inDriverNames[i].Substring(lPrefix.Length);
					lDriverValue = inDriverValues[i];

					// An absent "$Function" driver leaves functionId at its null default.
					if (lDriverName.Equals("$Function"))
					{
						functionId = lDriverValue;
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether a given driver name is managed by this instance driver manager.
		/// </summary>
		protected override bool ManagesDriver(string inDriverName)
		{
			// Receives the driver name with the prefix already removed, hence the bare
			// "$Function".
			return inDriverName.Equals("$Function");
		}

		#endregion

		#region IWritable Members

		/// <summary>
		/// Writes the object to the writer.
		/// </summary>
		public override void Write(IWriter inWriter)
		{
			// Base class.
			base.Write(inWriter);

			// Write the identifier of the function devired from.
			inWriter.Write(functionId);
		}

		#endregion

		#region Object overrides

		/// <summary>
		/// Tests if a given substitution is equal to this one.
		/// </summary>
		public override bool Equals(InstanceSubstitution inOther)
		{
			// Any other substitution kind is never equal, even when its base fields match.
			GlobalSubstitutableOperationInstanceSubstitution lOther = inOther as GlobalSubstitutableOperationInstanceSubstitution;
			if (lOther == null)
				return false;

			// Compare base substitution.
			if (!base.Equals(lOther))
				return false;

			// Compare functions.
			if (SubstitutableOperationInstanceSubstitution.CompareStrings(functionId, lOther.functionId) != 0)
				return false;

			return true;
		}

		public override int CompareTo(InstanceSubstitution inOther)
		{
			// Other kinds fall back to the base ordering, which sorts by type name so mixed lists
			// still sort the same way every time.
			GlobalSubstitutableOperationInstanceSubstitution lOther = inOther as GlobalSubstitutableOperationInstanceSubstitution;
			if (lOther == null)
				return base.CompareTo(inOther);

			// Compare base substitution.
			int lDif = base.CompareTo(lOther);
			if (lDif != 0)
				return lDif;

			// Compare functions.
			lDif = SubstitutableOperationInstanceSubstitution.CompareStrings(functionId, lOther.functionId);
			if (lDif != 0)
				return lDif;

			return 0;
		}

		#endregion
	}
}
