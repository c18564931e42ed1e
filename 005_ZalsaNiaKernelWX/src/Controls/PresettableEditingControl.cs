using System;
using System.ComponentModel;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Base class for Presettable editing controls.
	/// </summary>
	/// <see cref="IPresettableControl"/>
	[ToolboxItem( false )]
	public abstract class PresettableEditingControl<EditingValueTypeT> : RequirableEditingControl<EditingValueTypeT>, IPresettableControl
	{
		private bool _PresetsValue = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="PresettableEditingControl" /> class.
		/// </summary>
		public PresettableEditingControl()
		{
			// The constructor repeats the default, so a subclass override of PresetsValue runs
			// during construction.
			PresetsValue = true;
		}

		/// <summary>
		/// Gets a value indicating whether the value is automatically preset with the last value.
		/// </summary>
		/// <seealso cref="IPresettableControl.PresetsValue"/>
		[Category( "ZalsaNia" )]
		[Description("Tells or sets whether the value is automatically preset with the last value.")]
		[DefaultValue( true )]
		public virtual bool PresetsValue
		{
			get
			{
				return _PresetsValue;
			}
			set
			{
				_PresetsValue = value;
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Type PresetValueType
		{
			get
			{
				return null;
			}
		}
		
		/// <summary>
		/// Gets the preset value.
		/// </summary>
		/// <returns> The preset value. </returns>
		/// <seealso cref="PresetsValue"/>
		public virtual object GetPresetValue()
		{
			// Subclasses that can preset a value must override both GetPresetValue and
			// SetPresetValue; the base methods always throw.
			throw new NotImplementedException( "You must override GetPresetValue method." );
		}
		
		/// <summary>
		/// Sets the preset value.
		/// </summary>
		/// <param name="inValue"> The preset value. </param>
		/// <returns> True if successful otherwise false. </returns>
		/// <seealso cref="PresetsValue"/>
		public virtual bool SetPresetValue( object inValue )
		{
			throw new NotImplementedException( "You must override SetPresetValue method." );
		}
		//End_Of_File
	}
}
