/*
 * Internal choice among scientific, fixed and general number layouts.
 */
namespace ZalsaNia.Kernel.MX.Numerics
{
	using ZalsaNia.Kernel.SX;

	internal enum NumericFormat
	{
		Scientific,

		Fixed,

		General,
	}
}
