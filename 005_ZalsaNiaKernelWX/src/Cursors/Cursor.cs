using System;

namespace ZalsaNia.Kernel.WX.Cursors
{
	/// <summary>
	/// The cursors embedded in the assembly.
	/// </summary>
	public static class Cursor
	{
		/// <summary>
		/// Gets the cursor file embedded in the namespace of the type ("[namespace].[file name]").
		/// </summary>
		public static System.Windows.Forms.Cursor GetCursor(Type inType, string inFileName)
		{
			return new System.Windows.Forms.Cursor(inType, inFileName);
		}
	}
}
