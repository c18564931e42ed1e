using ZalsaNia.Kernel.TX.Undo;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// A client started by the host, with its own undo.
	/// </summary>
	public interface IClient
	{
		bool IsStarted { get; }
		UndoManager UndoManager { get; }
		string Signature { get; }
	}
}
