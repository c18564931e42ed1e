using System;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A floating licence of the cloud licence service, lent to this computer.
	/// </summary>
	public class ClsFloatingLicense : ClsStandaloneLicense
	{
		internal ClsFloatingLicense(LicenseText inText, DateTime inAcquisitionDate)
			: base(inText, inAcquisitionDate)
		{
		}

		internal override string TypeName => "Floating";
	}
}
