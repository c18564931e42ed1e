using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Items
{
	/// <summary>
	/// Defines a collection of OperationMapping.
	/// </summary>
	public class OperationMappingList : List<OperationMapping>
	{
		/// <summary>
		/// Initializes a new instance of the OperationMappingList class
		/// </summary>
		public OperationMappingList()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the OperationMappingList class
		/// </summary>
		public OperationMappingList(OperationMappingList inOriginal,bool inClones)
			: base(inOriginal,inClones)
		{
		}
	}
}
