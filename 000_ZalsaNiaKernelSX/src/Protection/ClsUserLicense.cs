using System;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A licence of the cloud licence service attributed to a user, lent to the computer the user works on.
	/// </summary>
	public class ClsUserLicense : ClsStandaloneLicense
	{
		internal ClsUserLicense(LicenseText inText, DateTime inAcquisitionDate)
			: base(inText, inAcquisitionDate)
		{
		}

		internal override string TypeName => "User";
	}
}
