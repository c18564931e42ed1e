using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Represents a list of PDM object identifiers.
	/// </summary>
	[Serializable]
	public sealed class PdmObjectIdList : List<PdmObjectId>
	{
		/// <summary>
		/// Creates an empty list.
		/// </summary>
		public PdmObjectIdList()
		{
		}
		/// <summary>
		/// Reads a list.
		/// </summary>
		/// <param name="inReader"> reader</param>
		public PdmObjectIdList(IReader inReader)
			: base(inReader, null)
		{
		}

		/// <inheritdoc />
		protected override PdmObjectId ReadNewObject(IReader inReader, object inParent)
		{
			return new PdmObjectId(inReader);
		}
		/// <inheritdoc />
		protected override void WriteObject(PdmObjectId inObject, IWriter inWriter)
		{
			inObject.Write(inWriter);
		}
	}
}
