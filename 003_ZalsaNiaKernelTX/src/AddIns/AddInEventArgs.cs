/*
 * Event arguments that carry the AddIn instance the event concerns, fixed when constructed.
 */
using System;

namespace ZalsaNia.Kernel.TX.AddIns
{
	public class AddInEventArgs : EventArgs
	{
		#region Constructors

		public AddInEventArgs(AddIn inAddIn)
		{
			addIn = inAddIn;
		}

		#endregion // Constructors

		#region Properties

		private AddIn addIn;
		public AddIn AddIn
		{
			get
			{
				return addIn;
			}
		}

		#endregion // Properties
	}
}
