/*
 * A handler sets Error to a non-null message to take the place of the control's own check.
 */
using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	public class UpdatingCurrentErrorEventArgs : EventArgs
	{
		public string Error;
	}
}
