namespace ZalsaNia.Kernel.XK.OpenCL.Types.Mono
{
	/// <summary>
	/// The name the OpenCL entry points are imported from. Under Mono the assembly's .dll.config
	/// maps it to the ICD loader (libOpenCL.so.1), which hands each call to the installed platforms.
	/// </summary>
	internal static class Library
	{
		internal const string Name = "OpenCL";
	}
}
