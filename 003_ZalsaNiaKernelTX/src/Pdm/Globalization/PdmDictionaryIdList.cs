using System.Collections.Generic;

using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm.Globalization
{
	/// <summary>
	/// List of dictionary ids used in dictionary records.
	/// </summary>
	public sealed class PdmDictionaryIdList : SX.Collections.Generic.List<PdmDictionaryId>, IComparer<PdmDictionaryId>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryIdList"/> class.
		/// </summary>
		public PdmDictionaryIdList() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryIdList"/> class.
		/// </summary>
		/// <param name="inCapacity">The in capacity.</param>
		public PdmDictionaryIdList(int inCapacity) : base(inCapacity)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdmDictionaryIdList" /> class.
		/// </summary>
		/// <param name="inReader">Data reader.</param>
		/// <param name="inParent">Description of inParent.</param>
		public PdmDictionaryIdList(IReader inReader, object inParent) : base(inReader, inParent)
		{
		}
		#endregion Constructors

		#region Protected Methods

		/// <summary>
		/// Reads the new object.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		/// <param name="inParent">The in parent.</param>
		/// <returns></returns>
		protected override PdmDictionaryId ReadNewObject(IReader inReader, object inParent)
		{
			return new PdmDictionaryId(inReader);
		}

		/// <summary>
		/// Writes the object.
		/// </summary>
		/// <param name="inObject">The in object.</param>
		/// <param name="inWriter">The in writer.</param>
		protected override void WriteObject(PdmDictionaryId inObject, IWriter inWriter)
		{
			inObject.Write(inWriter);
		}

		#endregion Protected Methods

		#region Public Methods

		/// <summary>
		/// Compares the specified in key1.
		/// </summary>
		/// <param name="inKey1">The in key1.</param>
		/// <param name="inKey2">The in key2.</param>
		/// <returns></returns>
		public int Compare(PdmDictionaryId inKey1, PdmDictionaryId inKey2)
		{
			return PdmDictionaryId.Compare(inKey1, inKey2);
		}

		#endregion Public Methods
	}
}
