using System;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Families
{
    /// <summary>
	/// Substitution from a substitutable operation defined in an operation generator or rules family to a specific operation in the instance itself or inside a substituted operation.
    /// </summary>
	[Guid("6D79E34E-D2E2-4F6A-B4FB-7403A220D3E9")]
	[Serializable]
	public sealed class LocalSubstitutableOperationInstanceSubstitution : SubstitutableOperationInstanceSubstitution
	{
		#region Private fields

		// Path to the substituted operation, starting from the instance itself.
		private SubstitutableOperationPath path;

		// Flag for substituations of substitutable operations in rules families (those substitutions must be recognized in order to avoid
		// erasing them when updating rules).
		private bool isRulesSubstitution;

		#endregion

		#region Internal fields

		/// <summary>
		/// Prefix for local substitutions; with id 2 and a first step in family "F1", a path driver
		/// is named "LSO_2_Path_1_F1".
		/// </summary>
		internal const string MainPrefix = "LSO_";
		internal const string PathPrefix = "Path_";
		/// <summary>
		/// Driver holding the rules flag; its full name is the prefix plus "Rules_" with nothing
		/// after it.
		/// </summary>
		internal const string RulesPrefix = "Rules_";

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the LocalSubstitutableOperationInstanceSubstitution class.
		/// </summary>
		public LocalSubstitutableOperationInstanceSubstitution()
		{
			// Starts with an empty path, meaning no steps.
			path = new SubstitutableOperationPath();
			isRulesSubstitution = false;
		}

		/// <summary>
		/// Initializes a new instance of the LocalSubstitutableOperationInstanceSubstitution class from a reader.
		/// </summary>
		public LocalSubstitutableOperationInstanceSubstitution(IReader inReader, object inParent)
			: base(inReader, inParent)
		{
			// Path then flag, the same order Write uses; reordering breaks existing saved data.
			path = new SubstitutableOperationPath(inReader, inParent);
			isRulesSubstitution = inReader.ReadBoolean();
		}

		/// <summary>
		/// Initializes a new instance of the LocalSubstitutableOperationInstanceSubstitution class from another one.
		/// </summary>
		public LocalSubstitutableOperationInstanceSubstitution(LocalSubstitutableOperationInstanceSubstitution inOriginal)
			: base(inOriginal)
		{
			// Copies the list so a clone's path edits do not reach the original; the steps are
			// structs and copy by value.
			path = new SubstitutableOperationPath(inOriginal.path);
			isRulesSubstitution = inOriginal.isRulesSubstitution;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Path to the substituted generic operation.
		/// </summary>
		public SubstitutableOperationPath Path
		{
			get { return path; }
			set { path = value; }
		}

		/// <summary>
		/// Tells whether this substitutions concerns an operation in a rules family.
		/// </summary>
		public bool IsRulesSubstitution
		{
			get { return isRulesSubstitution; }
			set { isRulesSubstitution = value; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets a clone of this substitution.
		/// </summary>
		public override object Clone()
		{
			return new LocalSubstitutableOperationInstanceSubstitution(this);
		}

		/// <summary>
		/// Gets the decomposition of this substitution as driver names and driver values.
		/// </summary>
		public override void GetDecomposition(StringList ioDriverNames, StringList ioDriverValues)
		{
			// Base decomposition.
			base.GetDecomposition(ioDriverNames, ioDriverValues);

			// Prefix.
			string lPrefix = Prefix;

			// Path steps.
			string lDriverName, lDriverValue;
			for (int i = 0; i < path.Count; i++)
			{
				SubstitutableOperationPathStep lStep = path[i];
				// Levels are written 1-based; the family id comes last in the name so it may
				// contain underscores.
				lDriverName = lPrefix + PathPrefix + (i + 1).ToString() + "_" + lStep.FamilyPdmDocumentId;
				// The occurrence goes after the last underscore, for example "Hole_5" or
				// "Hole_-1", so the operation name may contain underscores too.
				lDriverValue = lStep.SubstitutableOperationName + "_" + lStep.OccurrenceIdentifier.ToString();
				AddToDecomposition(lDriverName, lDriverValue, ioDriverNames, ioDriverValues);
			}

			// Rules substitution.
			lDriverName = lPrefix + RulesPrefix;
			// Written as "True" or "False", which bool.Parse reads back.
			lDriverValue = IsRulesSubstitution.ToString();
			AddToDecomposition(lDriverName, lDriverValue, ioDriverNames, ioDriverValues);
		}

		/// <summary>
		/// Creates an instance of the LocalSubstitutableOperationInstanceSubstitution class from given driver names and values.
		/// </summary>
		public static LocalSubstitutableOperationInstanceSubstitution MakeSubstitutionFromDecomposition(int inSubstitutionId, StringList inDriverNames, StringList inDriverValues)
		{
			LocalSubstitutableOperationInstanceSubstitution lRes = new LocalSubstitutableOperationInstanceSubstitution();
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
			// Depends on SubstitutionId, so it is read only after the base fill has set the id.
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

			// Parse driver names/values to collect the path steps.
			string lFamilyPdmDocumentId, lOperationName;
			int lLevel, lFilledIndex;
			int lOccurrenceIdentifier = -1;
			// Path drivers are parsed after the prefix is removed, so the level digits start right
			// after "Path_".
			int lLengthOfHeader = PathPrefix.Length;
			List<Pair<int, SubstitutableOperationPathStep>> lPathSteps = new List<Pair<int, SubstitutableOperationPathStep>>();
			for (int i = 0; i < inDriverNames.Count; i++)
			{
				if (inDriverNames[i].StartsWith(lPrefix))
				{
					lDriverName = inDriverNames[i].Substring(lPrefix.Length);
					lDriverValue = inDriverValues[i];

					if (lDriverName.StartsWith(PathPrefix))
					{
						// The first underscore after "Path_" ends the level; for "Path_2_DOC_A"
						// the level is 2 and the family id is "DOC_A".
						lFilledIndex = lDriverName.IndexOf('_', lLengthOfHeader);
						// A non-numeric level throws FormatException, and a missing separator
						// makes Substring throw.
						lLevel = int.Parse(lDriverName.Substring(lLengthOfHeader, lFilledIndex - lLengthOfHeader));
						lFamilyPdmDocumentId = lDriverName.Substring(lFilledIndex + 1);

						// The last underscore splits the value, so "My_Op_3" gives operation
						// "My_Op" and occurrence 3.
						lFilledIndex = inDriverValues[i].LastIndexOf('_');
						lOperationName = inDriverValues[i].Substring(0, lFilledIndex);
						lOccurrenceIdentifier = int.Parse(inDriverValues[i].Substring(lFilledIndex + 1));

						SubstitutableOperationPathStep lStep = new SubstitutableOperationPathStep(lFamilyPdmDocumentId, lOperationName, lOccurrenceIdentifier);

						// Insert path steps in growing level order.
						int j = 0;
						// Drivers may come in any order, and sorted text puts "Path_10" before
						// "Path_2", so steps are ordered by their parsed numeric level.
						for (; j < lPathSteps.Count; j++)
						{
							// Strict comparison places a step with an equal level after those
							// already present, so duplicate levels are all kept.
							if (lPathSteps[j].First > lLevel)
							{
								lPathSteps.Insert(j, new Pair<int, SubstitutableOperationPathStep>(lLevel, lStep));
								break;
							}
						}

						if (j >= lPathSteps.Count)
							lPathSteps.Add(new Pair<int, SubstitutableOperationPathStep>(lLevel, lStep));
					}

					if (lDriverName.StartsWith(RulesPrefix))
					{
						IsRulesSubstitution = bool.Parse(inDriverValues[i]);
					}
				}
			}

			// Rebuild table.
			Path = new SubstitutableOperationPath();
			for (int i = 0; i < lPathSteps.Count; i++)
			{
				Path.Add(lPathSteps[i].Second);
			}
		}

		/// <summary>
		/// Indicates whether a given driver name is managed by this instance driver manager.
		/// </summary>
		protected override bool ManagesDriver(string inDriverName)
		{
			// Only the prefix is checked; it receives the name with the substitution prefix
			// already removed.
			return inDriverName.StartsWith(PathPrefix) || inDriverName.StartsWith(RulesPrefix);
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

			// Write the path.
			path.Write(inWriter);

			// Write the rules flag.
			inWriter.Write(isRulesSubstitution);
		}

		#endregion

		#region Object overrides

		/// <summary>
		/// Tests if a given substitution is equal to this one.
		/// </summary>
		public override bool Equals(InstanceSubstitution inOther)
		{
			LocalSubstitutableOperationInstanceSubstitution lOther = inOther as LocalSubstitutableOperationInstanceSubstitution;
			if (lOther == null)
				return false;

			// Compare base substitution.
			if (!base.Equals(lOther))
				return false;

			// Compare paths.
			if (path.CompareTo(lOther.path) != 0)
				return false;

			return true;
		}

		/// <summary>
		/// Other kinds fall back to ordering by type name.
		/// </summary>
		public override int CompareTo(InstanceSubstitution inOther)
		{
			LocalSubstitutableOperationInstanceSubstitution lOther = inOther as LocalSubstitutableOperationInstanceSubstitution;
			if (lOther == null)
				return base.CompareTo(inOther);

			// Compare base substitution.
			int lDif = base.CompareTo(lOther);
			if (lDif != 0)
				return lDif;

			// Compare paths.
			lDif = path.CompareTo(lOther.path);
			if (lDif != 0)
				return lDif;

			return 0;
		}

		#endregion
	}
}
