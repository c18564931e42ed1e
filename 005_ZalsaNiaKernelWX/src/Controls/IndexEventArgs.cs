/*
 * Event data carrying one integer index, stored in a public writable field.
 */
using System;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX;

namespace ZalsaNia.Kernel.WX.Controls
{
	public sealed class IndexEventArgs : EventArgs
	{
		public int Index;
		public IndexEventArgs(int inIndex) { this.Index = inIndex; }
	}
}
