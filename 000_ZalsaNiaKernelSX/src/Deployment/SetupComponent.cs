namespace ZalsaNia.Kernel.SX.Deployment
{
	/// <summary>
	/// A component of the product's setups, the unit files are installed and updated by. Setup files keep it as its
	/// number; the source folder of a file is named after it (a number without a name here gives its number).
	/// </summary>
	public enum SetupComponent
	{
	}
}
