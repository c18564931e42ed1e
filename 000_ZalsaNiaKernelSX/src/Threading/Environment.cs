using System.Threading;

namespace ZalsaNia.Kernel.SX.Threading
{
	/// <summary>
	/// The threads of the application.
	/// </summary>
	public static class Environment
	{
		/// <summary>
		/// The thread that started the sessions, the one documents are edited on.
		/// </summary>
		public static Thread PrimaryThread { get; internal set; }
	}
}
