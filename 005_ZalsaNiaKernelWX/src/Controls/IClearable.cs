namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control having a state that can be cleared.</summary>
	public interface IClearable : IControl
	{
		/// <summary>Clears the state of the control.</summary>
		void Clear();
	}
}
