/*
 * Event data holding the unit format before and after a change, plus whether the change came from
 * a unit button; the constructor sets all three, and the properties only read them.
 */
using System;

using ZalsaNia.Kernel.TX.Units;

namespace ZalsaNia.Kernel.WX.Units
{
	public class UnitFormatChangedEventArgs : EventArgs
	{
		public UnitFormatChangedEventArgs( UnitFormat inPreviousUnitFormat, UnitFormat inNewUnitFormat, bool inIsFromUnitButton )
		{
			this.previousUnitFormat = inPreviousUnitFormat;
			this.newUnitFormat = inNewUnitFormat;

			this.isFromUnitButton = inIsFromUnitButton;
		}

		#region Variables

		private UnitFormat previousUnitFormat;
		private UnitFormat newUnitFormat;

		private bool isFromUnitButton;

		#endregion Variables

		#region Properties

		public UnitFormat PreviousUnitFormat
		{
			get
			{
				return this.previousUnitFormat;
			}
		}

		public UnitFormat NewUnitFormat
		{
			get
			{
				return this.newUnitFormat;
			}
		}

		public bool IsFromUnitButton
		{
			get
			{
				return this.isFromUnitButton;
			}
		}

		#endregion Properties
	}
}
