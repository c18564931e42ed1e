using System;
using ZalsaNia.Kernel.WX.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
	partial class DataGridViewPresettableComboBox<EditingValueTypeT, CellTypeT>
	    where CellTypeT : IDataGridViewCell
	{
	    /// <summary>
		/// Gets or specifies the type of value this control is preset with.
		/// </summary>
		public override Type PresetValueType
		{
			get
			{
				// The preset value is always a string, whatever type EditingValueTypeT is.
				return typeof( string );
			}
		}
		
		//End_Of_File
	}
}
