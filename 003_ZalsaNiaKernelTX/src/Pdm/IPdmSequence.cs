using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Control the sequence of process that create, modify or delete the PDM hierarchy.</summary>
	public interface IPdmSequence : IDisposable
	{
		/// <summary>Checks the sequence changes.</summary>
		void Terminate();
	}
}
