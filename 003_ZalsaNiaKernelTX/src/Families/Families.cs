using System;
using System.Collections.Generic;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Families
{
	/// <summary>
	/// A driver made of several basic substitutions listed by Substitutions; only the driver name
	/// is stored here, the parts come from the subclass.
	/// </summary>
	[Serializable]
	public abstract class BasicCompositeInstanceSubstitution : InstanceSubstitution
	{
		/// <summary>
		/// Defines the main separator between basic drivers in case of composite driver
		/// </summary>
		public const string MainSeparator = "&!&";

		private string driverName;


		/// <summary>
		/// Creates the composite driver by passing its name.
		/// </summary>
		/// <param name="inDriverName">The driver name</param>
		public BasicCompositeInstanceSubstitution(string inDriverName)
		{
			// An empty or null name is refused because the name is the key used in the name/value
			// decomposition.
			if (inDriverName == null || inDriverName.Length == 0)
			{
				throw new Exception("Invalid instance driver signature : driver must have a name.");
			}
			this.driverName = inDriverName;
		}

		/// <summary>
		/// Builds the driver from its binary representation
		/// </summary>
		/// <param name="inReader">The reader the object is created from</param>
		public BasicCompositeInstanceSubstitution(IReader inReader, object inOwner)
		{
			// Only the name is persisted by this class; the subclass reads its own substitutions
			// after this.
			this.driverName = inReader.ReadString();
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="ZalsaNia.Kernel.TX.Families.BasicCompositeInstanceSubstitution"/> class which is a
		/// copy of the original
		/// <see cref="ZalsaNia.Kernel.TX.Families.BasicCompositeInstanceSubstitution"/>.
		/// </summary>
		/// <param name="inOriginal">The original to copy</param>
		public BasicCompositeInstanceSubstitution(BasicCompositeInstanceSubstitution inOriginal)
		{
			this.driverName = inOriginal.driverName;
		}

		/// <summary>
		/// The name of the driver.
		/// </summary>
		public string DriverName
		{
			get { return this.driverName; }
		}

		/// <summary>
		/// The names of the basic drivers.
		/// </summary>
		public StringList DriverNames
		{
			get
			{
				StringList result = new StringList();

				// Null entries and entries without a name are skipped, so the list can be shorter
				// than Substitutions.
				foreach (BasicInstanceSubstitution basicDriver in this.Substitutions)
				{
					if (basicDriver != null)
					{
						string driverName = basicDriver.DriverName;

						if (driverName != null)
						{
							result.Add(driverName);
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// The values of the basic drivers.
		/// </summary>
		public PropertyList DriverValues
		{
			get
			{
				PropertyList result = new PropertyList();

				// Null entries and null values are skipped, so positions here need not match
				// DriverNames.
				foreach (BasicInstanceSubstitution basicDriver in Substitutions)
				{
					if (basicDriver != null)
					{
						Property driverValue = basicDriver.DriverValue;

						if (driverValue != null)
						{
							result.Add(driverValue);
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// The type of the driver.
		/// </summary>
		abstract public byte DriverType { get; }

		/// <summary>
		/// The basic substitutions composing this driver.
		/// </summary>
		abstract public IEnumerable<BasicInstanceSubstitution> Substitutions { get; }

		/// <summary>
		/// Tells if the driver has a geometric impact, meaning it will change the rebuild process
		/// </summary>
		public override bool IsGeometric
		{
			get
			{
				foreach (BasicInstanceSubstitution driver in this.Substitutions)
				{
					if (driver != null)
					{
						// A single geometric part makes the whole composite geometric.
						if (driver.IsGeometric)
							return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Returns the driver type and value as string.
		/// </summary>
		public string DriverValueAsString
		{
			get
			{
				string result = string.Empty;

				// driver type
				result += BasicInstanceSubstitution.GetDriverTypeLetter(DriverType).ToString();

				// driver name and value
				result += ":";
				// The separator goes between non-null parts only, e.g. "X:a&!&b" for two parts,
				// where X is the type letter; no parts gives just "X:".
				bool firstTime = true;

				foreach (BasicInstanceSubstitution basicDriver in Substitutions)
				{
					if (basicDriver != null)
					{
						if (firstTime)
						{
							firstTime = false;
						}
						else
						{
							result += MainSeparator;
						}

						result += basicDriver.DriverValueAsString;
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Adds the driver name and value to the decomposition.
		/// </summary>
		public override void GetDecomposition(StringList ioDriverNames, StringList ioDriverValues)
		{
			// The whole composite becomes one name/value pair, with its parts packed into the
			// value string.
			AddToDecomposition(DriverName, DriverValueAsString, ioDriverNames, ioDriverValues);
		}

		/// <summary>
		/// Internal use only.
		/// 
		/// Composite Driver string is build using <see
		/// cref="ZalsaNia.Kernel.TX.Families.BasicCompositeInstanceSubstitution.MainSeparator"/>.
		/// </summary>
		/// <param name="inString">
		/// A <see cref="System.String"/>
		/// </param>
		/// <param name="inSeparator">
		/// A <see cref="System.String"/>
		/// </param>
		/// <param name="ioStartIx">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <returns>
		/// A <see cref="System.String"/>
		/// </returns>
		public static string GetNextString(string inString, string inSeparator, ref int ioStartIx)
		{
			// The separator must occur at or after ioStartIx; when it does not, IndexOf returns -1
			// and Substring throws. On success ioStartIx is moved past the separator, e.g. "a&!&b"
			// from 0 returns "a" and sets ioStartIx to 4.
			int endIx = inString.IndexOf(inSeparator, ioStartIx);
			string resultString = inString.Substring(ioStartIx, endIx - ioStartIx);
			ioStartIx = endIx + inSeparator.Length;

			return resultString;
		}

		/// <summary>
		/// Returns true if the driver is valid, i.e. the driven element has an existing argument with this
		/// element type.
		/// </summary>
		/// <returns>
		/// A <see cref="System.Boolean"/>
		/// </returns>
		internal override bool IsValid()
		{
			// Null parts are ignored; any invalid non-null part makes the whole driver invalid.
			foreach (BasicInstanceSubstitution driver in Substitutions)
				if (driver != null && !driver.IsValid())
					return false;
			return true;
		}

		/// <summary>
		/// Returns a textual driver description used in the Family manager TreeView.
		/// </summary>
		/// <returns>
		/// The <see cref="System.String"/>
		/// </returns>
		public override string GetTreeText()
		{
			string result = string.Empty;

			foreach (BasicInstanceSubstitution driver in Substitutions)
			{
				if (driver != null)
				{
					// The comma goes only between non-empty pieces; a part whose tree text is
					// empty adds no separator before the next one.
					if (result != string.Empty)
					{
						result += ",";
					}

					result += driver.GetTreeText();
				}
			}

			return result;
		}

		/// <summary>
		/// Writes the driver to a writer.
		/// </summary>
		/// <param name="inWriter"></param>
		public override void Write(IWriter inWriter)
		{
			// Must stay in step with the reader constructor, which reads just this string.
			inWriter.Write(this.driverName);
		}

		/// <summary>
		/// Compares this object with a driver to determine whether they are equals.
		/// </summary>
		/// <param name="inOther">The driver to which this object is compared.</param>
		/// <returns>Returns true if the two drivers are equal. Returns false otherwise.</returns>
		public override bool Equals(InstanceSubstitution inOther)
		{
			BasicCompositeInstanceSubstitution other = inOther as BasicCompositeInstanceSubstitution;

			if (other == null)
				return false;

			// The name and type are compared first; values are compared only when both match.
			if (DriverName != other.DriverName || DriverType != other.DriverType)
				return false;

			if (other.DriverValues == null && DriverValues != null)
				return false;

			if (other.DriverValues != null && DriverValues == null)
				return false;

			if (other.DriverValues == null && DriverValues == null)
				return true;

			// Compares contents via HasSameContent instead of by reference, since DriverValues
			// builds a new list on each access.
			return other.DriverValues.HasSameContent(DriverValues);
		}

		/// <summary>
		/// Compares this with another <see cref="ZalsaNia.Kernel.TX.Families.InstanceSubstitution"/> by driver values.
		/// If the other is not a composite substitution it behaves like in superclass.
		/// </summary>
		/// <param name="inOther">
		/// The other <see cref="ZalsaNia.Kernel.TX.Families.InstanceSubstitution"/>.
		/// </param>
		/// <returns>
		/// The result of the comparison.
		/// </returns>
		public override int CompareTo(InstanceSubstitution inOther)
		{
			BasicCompositeInstanceSubstitution other = inOther as BasicCompositeInstanceSubstitution;

			if (other == null)
				return base.CompareTo(inOther);

			if (other.DriverValues == null && DriverValues != null)
				return base.CompareTo(inOther);

			if (other.DriverValues != null && DriverValues == null)
				return base.CompareTo(inOther);

			if (other.DriverValues == null && DriverValues == null)
				return 0;

			// Unlike Equals, neither name nor type takes part, so drivers with different names can
			// compare as 0.
			return DriverValues.CompareTo(other.DriverValues);
		}
	}

	/// <summary>
	/// Wraps an operation substitution: an optional family id and code, optional basic
	/// substitutions, and a flag that deactivates the operation instead.
	/// </summary>
	[Serializable]
	public abstract class SubstitutableOperationInstanceSubstitution : InstanceSubstitution
	{
		private int _substitutionId;
		private string _familyId;
		private string _code;
		private InstanceSubstitutionList _basicSubstitutions;
		private bool _deactivatesOperation;

		public SubstitutableOperationInstanceSubstitution()
		{
			// -1 stands for a substitution id not yet assigned.
			_substitutionId = -1;
			_familyId = null;
			_code = null;
			_basicSubstitutions = null;
			_deactivatesOperation = false;
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="ZalsaNia.Kernel.TX.Families.SubstitutableOperationInstanceSubstitution"/>
		///  class which is built from its binary representation.
		/// </summary>
		/// <param name="inReader">The read to read from.</param>
		/// <param name="inParent">The parent object for usable data</param>
		public SubstitutableOperationInstanceSubstitution(IReader inReader, object inParent)
		{
			this._substitutionId = inReader.ReadInt32();
			// The read order must match Write exactly: id, family, code, list flag, list, then the
			// deactivation flag.
			ZalsaNia.Kernel.SX.IO.Persistence.ReadStringNull(inReader, ref _familyId);
			ZalsaNia.Kernel.SX.IO.Persistence.ReadStringNull(inReader, ref _code);

			if (inReader.ReadBoolean())
			{
				this._basicSubstitutions = new InstanceSubstitutionList(inReader, inParent);
			}
			else
				this._basicSubstitutions = null;

			// Files older than 7.14.36 carry no deactivation flag, so it defaults to false and
			// nothing more is read.
			if (inReader.FileVersion.IsBefore(7, 14, 36))
				this._deactivatesOperation = false;
			else
				this._deactivatesOperation = inReader.ReadBoolean();
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="ZalsaNia.Kernel.TX.Families.SubstitutableOperationInstanceSubstitution"/>
		///  class which is a copy of the original.
		/// </summary>
		/// <param name="inOriginal">The original to copy.</param>
		public SubstitutableOperationInstanceSubstitution(SubstitutableOperationInstanceSubstitution inOriginal)
		{
			this._substitutionId = inOriginal._substitutionId;
			this._familyId = inOriginal._familyId;
			this._code = inOriginal._code;

			if (inOriginal._basicSubstitutions != null)
				this._basicSubstitutions = new InstanceSubstitutionList(inOriginal._basicSubstitutions);
			else
				this._basicSubstitutions = null;

			this._deactivatesOperation = inOriginal._deactivatesOperation;
		}

		protected abstract string Prefix
		{
			get;
		}


		public int SubstitutionId
		{
			get { return this._substitutionId; }
			set { this._substitutionId = value; }
		}
		public string FamilyId
		{
			get { return this._familyId; }
			set
			{
				// A non-null family id cannot be set while the operation is deactivated; setting
				// null is always allowed.
				if (value != null)
					if (_deactivatesOperation)
						throw new NotSupportedException();

				// An empty string is stored as null so that "" and null behave the same in
				// comparison and decomposition.
				string code = value == ""? null: value;

				this._familyId = code;
			}
		}
		public string Code
		{
			get { return this._code; }
			set
			{
				if (value != null)
					if (_deactivatesOperation)
						throw new NotSupportedException();

				// An empty code is stored as null, the same as for the family id.
				string code = value == "" ? null : value;

				this._code = code;
			}
		}
		public InstanceSubstitutionList BasicSubstitutions
		{
			get { return this._basicSubstitutions; }
			set { this._basicSubstitutions = value; }
		}
		public bool DeactivatesOperation
		{
			get { return this._deactivatesOperation; }
			set
			{
				if (value)
				{
					// Turning deactivation on clears the family and code, keeping the rule that a
					// deactivated operation has neither.
					_code = null;
					_familyId = null;
				}

				this._deactivatesOperation = value;
			}
		}

		public override bool IsGeometric
		{
			get
			{
				if (_basicSubstitutions == null)
					return false;

				foreach (InstanceSubstitution basicSubstitution in _basicSubstitutions)
				{
					// Entries are not null-checked here, unlike in the composite class.
					if (basicSubstitution.IsGeometric)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Adds the driver names and values to the decomposition.
		/// </summary>
		public override void GetDecomposition(StringList ioDriverNames, StringList ioDriverValues)
		{
			string driverName, driverValue;
			// Each pair name is prefixed, e.g. prefix "P_" gives "P_$Family", so
			// FillFromDecomposition can recognise its own pairs.
			string prefix = Prefix;

			if (_familyId != null)
			{
				driverName = prefix + "$Family";
				AddToDecomposition(driverName, _familyId, ioDriverNames, ioDriverValues);
			}

			if (_code != null)
			{
				driverName = prefix + "$Code";
				AddToDecomposition(driverName, _code, ioDriverNames, ioDriverValues);
			}

			if (_basicSubstitutions != null)
			{
				foreach (InstanceSubstitution instanceDriverB in _basicSubstitutions)
				{
					// Entries that are neither basic nor composite produce no pair.
					BasicInstanceSubstitution basicDriverB = instanceDriverB as BasicInstanceSubstitution;
					if (basicDriverB != null)
					{
						driverName = prefix + basicDriverB.DriverName;
						driverValue = basicDriverB.DriverValueAsString;
						AddToDecomposition(driverName, driverValue, ioDriverNames, ioDriverValues);
					}
					else
					{
						BasicCompositeInstanceSubstitution compositeDriverB = instanceDriverB as BasicCompositeInstanceSubstitution;
						if (compositeDriverB != null)
						{
							driverName = prefix + compositeDriverB.DriverName;
							driverValue = compositeDriverB.DriverValueAsString;
							AddToDecomposition(driverName, driverValue, ioDriverNames, ioDriverValues);
						}
					}
				}
			}

			// The deactivation flag is written only when true; when it is absent,
			// FillFromDecomposition leaves the field unchanged.
			if (_deactivatesOperation)
			{
				driverName = prefix + "$Deactivate";
				AddToDecomposition(driverName, _deactivatesOperation.ToString(), ioDriverNames, ioDriverValues);
			}
		}


		protected virtual void FillFromDecomposition(int inSubstitutionId, StringList inDriverNames, StringList inDriverValues)
		{
			SubstitutionId = inSubstitutionId;

			string driverName, driverValue;
			string prefix = Prefix;
			InstanceSubstitution basicSubstitution;
			InstanceSubstitutionList basicSubstitutions = new InstanceSubstitutionList();

			for (int i = 0; i < inDriverNames.Count; ++i)
			{
				// Pairs without this prefix belong to other drivers and are skipped.
				if (inDriverNames[i].StartsWith(prefix))
				{
					driverName = inDriverNames[i].Substring(prefix.Length);
					driverValue = inDriverValues[i];

					if (driverName.Equals("$Family"))
					{
						_familyId = driverValue;
					}
					else if (driverName.Equals("$Code"))
					{
						_code = driverValue;
					}
					else if (driverName.Equals("$Deactivate"))
					{
						// Boolean.Parse throws on anything except "True"/"False"
						// (case-insensitive).
						_deactivatesOperation = Boolean.Parse(driverValue);
					}
					else if (!ManagesDriver(driverName))
					{
						// The family and code are assigned directly, bypassing the setters, so ""
						// is kept as is and the deactivation rule is not enforced.
						basicSubstitution = BasicInstanceSubstitution.ParseDriverValue(driverName, driverValue);
						if (basicSubstitution != null)
						{
							basicSubstitutions.Add(basicSubstitution);
						}
					}
				}
			}

			// An empty result is stored as null, matching the null-means-none convention used by
			// Write and the comparisons.
			BasicSubstitutions = basicSubstitutions.Count > 0 ? basicSubstitutions : null;
		}

		protected virtual bool ManagesDriver(string inDriverName)
		{
			return false;
		}

		public override string GetDisplayString()
		{
			string stringRepresentation = "Subst_" + _substitutionId.ToString();
			if (_familyId != null)
			{
				stringRepresentation += ",";
				stringRepresentation += _familyId;
			}
			if (_code != null)
			{
				stringRepresentation += ",";
				stringRepresentation += _code;
			}

			if (_basicSubstitutions != null)
			{
				// The cast throws if the list holds a composite substitution.
				foreach (BasicInstanceSubstitution basicDriver in _basicSubstitutions)
				{
					stringRepresentation += ",";
					stringRepresentation += basicDriver.GetDisplayString();
				}
			}

			return stringRepresentation;
		}

		/// <summary>
		/// Returns a textual driver description used in the Family manager TreeView.
		/// </summary>
		/// <returns>
		/// The <see cref="System.String"/>
		/// </returns>
		public override string GetTreeText()
		{
			return string.Empty;
		}

		/// <summary>
		/// Writes this to the <see cref="ZalsaNia.Kernel.SX.IO.IWriter"/> specified.
		/// </summary>
		/// <param name="inWriter">
		/// The <see cref="ZalsaNia.Kernel.SX.IO.IWriter"/> to write this to.
		/// </param>
		public override void Write(IWriter inWriter)
		{
			inWriter.Write(_substitutionId);
			ZalsaNia.Kernel.SX.IO.Persistence.WriteStringNull(_familyId, inWriter);
			ZalsaNia.Kernel.SX.IO.Persistence.WriteStringNull(_code, inWriter);

			if (_basicSubstitutions != null)
			{
				// A boolean marker precedes the list so the reader can restore null instead of an
				// empty list.
				inWriter.Write(true);
				_basicSubstitutions.Write(inWriter);
			}
			else
				inWriter.Write(false);

			// Written unconditionally; readers skip it only for files older than 7.14.36.
			inWriter.Write(_deactivatesOperation);
		}

		/// <summary>
		/// Tests this <see cref="ZalsaNia.Kernel.TX.Families.SubstitutableOperationInstanceSubstitution"/> for equality with
		/// another <see cref="ZalsaNia.Kernel.TX.Families.InstanceSubstitution"/>.
		/// </summary>
		/// <param name="inOther">
		/// The right operand.
		/// </param>
		/// <returns>
		/// <see langword="True"/> if this is equal to <paramref name="inOther"/>, <see
		/// langword="false"/> otherwise.
		/// </returns>
		public override bool Equals(InstanceSubstitution inOther)
		{
			SubstitutableOperationInstanceSubstitution other = inOther as SubstitutableOperationInstanceSubstitution;

			if (other == null)
				return false;

			if (_substitutionId != other._substitutionId)
				return false;

			if (CompareStrings(_familyId, other._familyId) != 0)
				return false;

			if (CompareStrings(_code, other._code) != 0)
				return false;

			if (CompareBasicSubstitutions(_basicSubstitutions, other._basicSubstitutions) != 0)
				return false;

			// Equals mirrors CompareTo field by field, so the two always agree on equality.
			if (_deactivatesOperation.CompareTo(other._deactivatesOperation) != 0)
				return false;

			return true;

		}

		/// <summary>
		/// Compares this with another <see cref="ZalsaNia.Kernel.TX.Families.SubstitutableOperationInstanceSubstitution"/>.
		/// </summary>
		/// <param name="inOther">
		/// A <see cref="ZalsaNia.Kernel.TX.Families.InstanceSubstitution"/>.
		/// </param>
		/// <returns>
		/// The result of the comparison.
		/// </returns>
		public override int CompareTo(InstanceSubstitution inOther)
		{
			SubstitutableOperationInstanceSubstitution other = inOther as SubstitutableOperationInstanceSubstitution;

			if (other == null)
				return base.CompareTo(inOther);

			int comparison = _substitutionId.CompareTo(other._substitutionId);

			if (comparison != 0)
				return comparison;

			comparison = CompareStrings(_familyId, other._familyId);

			if (comparison != 0)
				return comparison;

			comparison = CompareStrings(_code, other._code);
			if (comparison != 0)
				return comparison;

			comparison = CompareBasicSubstitutions(_basicSubstitutions, other._basicSubstitutions);

			if (comparison != 0)
				return comparison;

			comparison = _deactivatesOperation.CompareTo(other._deactivatesOperation);

			if (comparison != 0)
				return comparison;

			return 0;
		}

		protected static int CompareStrings(string inFirst, string inSecond)
		{
			// Null sorts before any non-null string; the final comparison uses culture-sensitive
			// CompareTo.
			if (inFirst == null && inSecond == null)
				return 0;

			if (inFirst == null && inSecond != null)
				return -1;

			if (inFirst != null && inSecond == null)
				return 1;

			return inFirst.CompareTo(inSecond);
		}

		protected static int CompareBasicSubstitutions(ZalsaNia.Kernel.SX.Collections.Generic.List<InstanceSubstitution> inFirst, ZalsaNia.Kernel.SX.Collections.Generic.List<InstanceSubstitution> inSecond)
		{
			if (inFirst == null && inSecond == null)
				return 0;

			if (inFirst == null && inSecond != null)
				return -1;

			if (inFirst != null && inSecond == null)
				return 1;

			// A shorter list sorts first; lists of equal length are compared element by element.
			int countComparison = inFirst.Count.CompareTo(inSecond.Count);

			if (countComparison != 0)
				return countComparison;

			for (int i = 0; i < inFirst.Count; i++)
			{
				InstanceSubstitution firstDriverB = inFirst[i];
				InstanceSubstitution secondDriverB = inSecond[i];

				// Elements are assumed non-null; a null first element throws.
				countComparison = firstDriverB.CompareTo(secondDriverB);

				if (countComparison != 0)
					return countComparison;
			}

			return 0;
		}
	}
}
