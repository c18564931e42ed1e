/*
 * A list of Vector built on the kernel's generic List, with an optional starting capacity.
 */
namespace ZalsaNia.Kernel.MX.Algebra
{
	using ZalsaNia.Kernel.SX.Collections.Generic;

	public class VectorList : List<Vector>
	{
		public VectorList()
		{
		}

		public VectorList(int inCapacity)
			: base(inCapacity)
		{
		}
	}
}
