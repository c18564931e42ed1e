using System;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Families
{
	/// <summary>
	/// Common base for instance substitution.
	/// </summary>
	[Serializable]
	public abstract class InstanceSubstitution : IWritable, ICloneable, IEquatable<InstanceSubstitution>, IComparable<InstanceSubstitution>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the InstanceSubstitution class.
		/// </summary>
		public InstanceSubstitution()
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Indicates if it concerns a geometric substitution or not.
		/// </summary>
		public abstract bool IsGeometric { get; }

		#endregion

		#region Public methods

		/// <summary>
		/// Gets a clone of this substitution.
		/// </summary>
		public abstract object Clone();

		/// <summary>
		/// Gets the decomposition of this substitution as driver names and driver values.
		/// </summary>
		public abstract void GetDecomposition(StringList ioDriverNames, StringList ioDriverValues);

		/// <summary>
		/// Returns a string suitable for being displayed in user interface.
		/// </summary>
		public abstract string GetDisplayString();

		/// <summary>
		/// Returns a tree text indicationg driver usage.
		/// </summary>
		public abstract string GetTreeText();

		#endregion

		#region Protected methods

		/// <summary>
		/// Adds a driver name and driver value pair to a given decomposition.
		/// </summary>
		protected internal void AddToDecomposition(string inDriverName, string inDriverValue, StringList ioDriverNames, StringList ioDriverValues)
		{
			// Keeps the names sorted and puts the value at the same index, so the two lists stay
			// aligned pair by pair.
			int lIndex = ioDriverNames.InsertSorted(inDriverName);
			ioDriverValues.Insert(lIndex, inDriverValue);
		}

		/// <summary>
		/// Tests if the substitution is a valid one, by opposition to a missing substitution as an example.
		/// </summary>
		internal virtual bool IsValid()
		{
			// Only kinds that override this return false.
			return true;
		}

		#endregion

		#region IWritable Members

		/// <summary>
		/// Writes the object to the writer.
		/// </summary>
		public abstract void Write(IWriter inWriter);

		#endregion

		#region Object overrides

		/// <summary>
		/// Tests if a given substitution is equal to this one.
		/// </summary>
		public abstract bool Equals(InstanceSubstitution inOther);

		/// <summary>
		/// Tiers a given substitution compared to this one.
		/// </summary>
		/// <remarks>
		/// Default implementation works like the one provided in the GlobalDriverParameter class.
		/// The reason is that if a sort operation is performed on a family, we would still like it to be reproductible when read again.
		/// </remarks>
		public virtual int CompareTo(InstanceSubstitution inOther)
		{
			// A null always sorts before any substitution.
			if (inOther == null)
				return 1;

			// Sorting by type name keeps the order reproducible when the data is read again, since
			// it does not rest on object identity.
			return this.GetType().ToString().CompareTo(inOther.GetType().ToString());
		}

		#endregion
	}

	/// <summary>
	/// Store of instance driver managers.
	/// </summary>
	public static class InstanceDriverManagerStore
	{
		#region Private fields

		/// <summary>
		/// Static and unlocked, keyed by driver type; registrations last for the whole process.
		/// </summary>
		private static System.Collections.Generic.Dictionary<byte, InstanceDriverManager> driverManagers = new System.Collections.Generic.Dictionary<byte, InstanceDriverManager>();

		#endregion

		#region Public properties
		/// <summary>
		/// Registered instance driver managers.
		/// </summary>
		public static System.Collections.Generic.IEnumerable<InstanceDriverManager> InstanceDriverManagers
		{
			get
			{
				// Values come in dictionary order, which is not guaranteed to match registration
				// order.
				foreach (InstanceDriverManager lManager in driverManagers.Values)
				{
					yield return lManager;
				}
			}
		}

		#endregion

		#region Public methods
		/// <summary>
		/// Looks for the registered instance driver manager that has a given driver type.
		/// Returns null if not found.
		/// </summary>
		public static InstanceDriverManager SearchManager(byte inInstanceDriverType)
		{
			InstanceDriverManager lDriverManager;
			if (driverManagers.TryGetValue(inInstanceDriverType, out lDriverManager))
				return lDriverManager;
			return null;
		}

		/// <summary>
		/// Looks for the registered instance driver manager that has a given driver type.
		/// Thows an exception if not found.
		/// </summary>
		public static InstanceDriverManager FindManager(byte inInstanceDriverType)
		{
			InstanceDriverManager lDriverManager = SearchManager(inInstanceDriverType);
			if (lDriverManager == null)
				throw new Exception("Instance driver manager not found.");

			return lDriverManager;
		}

		/// <summary>
		/// Registers a supplementary instance driver manager.
		/// </summary>
		public static void AddManager(InstanceDriverManager inManager)
		{
			byte lTypeId = inManager.DriverType;

			// Type 0 is rejected, so it can never be registered.
			if (lTypeId == 0)
				throw new Exception("Invalid instance driver type.");

			InstanceDriverManager lExistingDriverManager;
			if (driverManagers.TryGetValue(lTypeId, out lExistingDriverManager))
				throw new Exception("An instance driver manager is already defined for this instance driver type.");

			// Check that there is not already another driver with same specifier.
			if (!inManager.IsGeometric)
			{
				foreach (InstanceDriverManager lExisting in driverManagers.Values)
				{
					if (!lExisting.IsGeometric && lExisting.DriverLetter == inManager.DriverLetter)
						throw new Exception("Invalid instance driver letter.");
				}
			}

			// Reached only after every check passes, so a rejected manager leaves the store
			// unchanged.
			driverManagers.Add(lTypeId, inManager);
		}

		#endregion
	}

	/// <summary>
	/// Common base for instance driver managers.
	/// </summary>
	public abstract class InstanceDriverManager
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the InstanceDriverManager class.
		/// </summary>
		public InstanceDriverManager()
		{
		}

		#endregion

		#region Public properties
		/// <summary>
		/// Tells the instance driver type this manager knows how to handle.
		/// </summary>
		public abstract byte DriverType { get; }

		/// <summary>
		/// Tells the letter this manager knows how to handle.
		/// </summary>
		public abstract char DriverLetter { get; }

		/// <summary>
		/// Indicates whether this is a manager for geometric modifiers or not.
		/// </summary>
		public abstract bool IsGeometric { get; }

		/// <summary>
		/// Indicates whether this manager represents ghost drivers or not.
		/// </summary>
		public abstract bool IsGhost { get; }

		/// <summary>
		/// Indicates whether this manager represents composite drivers or not.
		/// </summary>
		public abstract bool IsComposite { get; }

		#endregion

		#region Public methods
		/// <summary>
		/// Retreives instance driver value under a string format as expected in MFD driver values.
		/// Returns null if it is not valid for this kind of instance driver.
		/// </summary>
		public abstract string GetDriverValueAsString(Property inInstanceDriverValue);

		/// <summary>
		/// Parse a string to get the corresponding driver value.
		/// Returns null if the string is not valid for this kind of instance driver.
		/// </summary>
		public abstract Property ParseDriverValue(string inStr);

		/// <summary>
		/// Used for composite driver. Returns an instance of the composite instance substitition for the managed instance driver.
		/// Returns null if the string is not valid for the instance substitution.
		/// </summary>
		public abstract BasicCompositeInstanceSubstitution ParseCompositeDriverValue(string inDriverName, string inStr);

		#endregion
	}

	/// <summary>
	/// Dictionary containing main and secondary (if existing) generics.
	/// </summary>
	/// <remarks>
	/// This structure does not own the documents and does not guarantee the constancy of the main one.
	/// </remarks>
	public sealed class GenericDocumentsDictionary : System.Collections.Generic.IEnumerable<ZalsaNia.Kernel.TX.Documents.IDocument>
	{
		#region Private fields
		private System.Collections.Generic.Dictionary<string, ZalsaNia.Kernel.TX.Documents.IDocument> dictionary;
		private ZalsaNia.Kernel.TX.Documents.IDocument mainGenericDocument;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the GenericDocumentsDictionary class.
		/// </summary>
		public GenericDocumentsDictionary()
		{
			dictionary = new System.Collections.Generic.Dictionary<string, ZalsaNia.Kernel.TX.Documents.IDocument>();
			mainGenericDocument = null;
		}

		#endregion

		#region Public properties
		/// <summary>
		/// Indicates the number of generic documents, including the main one if defined.
		/// </summary>
		public int GenericCount
		{
			get
			{
				int lCount = dictionary.Count;
				if (mainGenericDocument != null)
					++lCount;

				return lCount;
			}
		}

		/// <summary>
		/// Indicates the main generic document, if defined.
		/// </summary>
		public ZalsaNia.Kernel.TX.Documents.IDocument MainGenericDocument => mainGenericDocument;

		/// <summary>
		/// Indicates all secondary generics, without regard to the main one.
		/// </summary>
		public System.Collections.Generic.IEnumerable<ZalsaNia.Kernel.TX.Documents.IDocument> GenericDocuments
		{
			get
			{
				foreach (ZalsaNia.Kernel.TX.Documents.IDocument lGenericDocument in dictionary.Values)
				{
					yield return lGenericDocument;
				}
			}
		}

		#endregion

		#region Public methods
		/// <summary>
		/// Adds a generic to the dictionary.
		/// </summary>
		public void Add(ZalsaNia.Kernel.TX.Documents.IDocument inGenericDocument, bool inIsMainGeneric)
		{
			if (inIsMainGeneric)
			{
				// Only one main generic is allowed; a second one throws and leaves the first in
				// place.
				if (mainGenericDocument != null)
					throw new Exception("Invalid generic dictionary: can't contain more than one main generic.");
				mainGenericDocument = inGenericDocument;
			}
			else
			{
				// Keyed by PDM document id; adding the same id twice throws ArgumentException from
				// Dictionary.
				dictionary.Add(inGenericDocument.PdmDocumentId, inGenericDocument);
			}
		}

		/// <summary>
		/// Iterates on the contained generics, main one coming first.
		/// </summary>
		public System.Collections.Generic.IEnumerator<ZalsaNia.Kernel.TX.Documents.IDocument> GetEnumerator()
		{
			// The main generic comes first and is never in the dictionary, so no document is
			// enumerated twice.
			if (mainGenericDocument != null)
				yield return mainGenericDocument;

			foreach (ZalsaNia.Kernel.TX.Documents.IDocument lGenericDocument in dictionary.Values)
			{
				yield return lGenericDocument;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
