namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control that can contain a layout of other controls.</summary>
	public interface IContainerLayoutControl : ILayoutControl, IControl
	{
		/// <summary>Updates the layout.</summary>
		/// <param name="inWidth">The desired width presented to the user.</param>
		void UpdateLayout(int inWidth);
	}
}
