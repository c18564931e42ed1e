using System.Runtime.Serialization;

namespace ZalsaNia.Kernel.SX.Protection.Cls.Api
{
	/// <summary>
	/// A reply of the cloud licence service: whether the call succeeded, its code ("succeed", "forbidden",
	/// "licence_notfound"...) and its result.
	/// </summary>
	[DataContract]
	public sealed class Reply<T>
	{
		[DataMember(Name = "isSucceed")]
		public bool IsSucceed { get; set; }

		[DataMember(Name = "code")]
		public string Code { get; set; }

		[DataMember(Name = "result")]
		public T Result { get; set; }
	}
}
