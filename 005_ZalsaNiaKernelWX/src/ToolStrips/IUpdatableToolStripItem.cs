namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// A tool strip item that updates its state (enabled, checked, text...) from what it shows.
	/// </summary>
	public interface IUpdatableToolStripItem
	{
		void Update();
	}
}
