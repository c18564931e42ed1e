using System;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// An error that must reach the application's error handling even where code catches it (see <see cref="ExceptionHelper.IsCatchable"/>).
	/// </summary>
	[Serializable]
	public class UncatchableException : Exception
	{
	}
}
