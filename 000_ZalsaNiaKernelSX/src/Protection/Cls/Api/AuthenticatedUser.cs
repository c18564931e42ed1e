using System.Runtime.Serialization;

namespace ZalsaNia.Kernel.SX.Protection.Cls.Api
{
	/// <summary>
	/// The profile of the user signed in to the cloud licence service.
	/// </summary>
	[DataContract]
	public sealed class AuthenticatedUser
	{
		[DataMember(Name = "id")]
		public string Id { get; set; }
	}
}
