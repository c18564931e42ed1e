using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Represents a list of minor revision identifiers.
	/// </summary>
	[Serializable]
	public sealed class MinorRevisionIdList : List<MinorRevisionId>
	{
		/// <summary>
		/// Creates an empty list.
		/// </summary>
		public MinorRevisionIdList()
		{
		}
		/// <summary>
		/// Reads a list.
		/// </summary>
		/// <param name="inReader"> reader</param>
		public MinorRevisionIdList(IReader inReader)
			: base(inReader, null)
		{
		}

		/// <inheritdoc />
		protected override MinorRevisionId ReadNewObject(IReader inReader, object inParent)
		{
			return new MinorRevisionId(inReader);
		}
		/// <inheritdoc />
		protected override void WriteObject(MinorRevisionId inObject, IWriter inWriter)
		{
			inObject.Write(inWriter);
		}
	}
}
