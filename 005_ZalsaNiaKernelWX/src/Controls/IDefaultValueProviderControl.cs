namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control that provides the <see cref="SetDefaultValue"/> method defined by a command programmer.</summary>
	internal interface IDefaultValueProviderControl : IPresettableControl, IControl
	{
		/// <summary>Sets the default value of the control.</summary>
		/// <remarks>This method is typically called just before the dialog box is shown, in order to preset the control state with the ZalsaNia dialog handler context.</remarks>
		void SetDefaultValue();
	}
}
