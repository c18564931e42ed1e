using System.Runtime.Serialization;

namespace ZalsaNia.Kernel.SX.Protection.Cls.Api
{
	/// <summary>
	/// A licence the cloud licence service lent or took back: its identifier and, when lent, its signed token.
	/// </summary>
	[DataContract]
	public sealed class AcquiredLicense
	{
		[DataMember(Name = "licenseId")]
		public string LicenseId { get; set; }

		[DataMember(Name = "licenseToken")]
		public string LicenseToken { get; set; }
	}
}
