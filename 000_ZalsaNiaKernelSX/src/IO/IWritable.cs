namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// An object that writes itself through an <see cref="IWriter"/>; it is read back by a constructor taking an <see cref="IReader"/>.
	/// </summary>
	public interface IWritable
	{
		void Write(IWriter inWriter);
	}
}
