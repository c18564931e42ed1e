/*
 * Names .NET Framework levels as separate bits in a byte, with None at 1.
 */
namespace ZalsaNia.Deployment.TX.Setups
{
	public enum DotNet : byte
	{
		None = 1,
		Net20 = 2,
		Net30 = 4,
		Net35 = 8,
		Net4 = 16,
	}
}
