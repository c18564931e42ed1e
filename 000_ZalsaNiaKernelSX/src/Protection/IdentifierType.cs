namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// What a standalone licence is bound to. The value is the prefix of machine identifiers ("3-..." for a system
	/// UUID); the licences dialog shows it through the resources of this type ("$" + name).
	/// </summary>
	public enum IdentifierType
	{
		/// <summary>
		/// A dongle (USB key).
		/// </summary>
		Usb = 1,

		/// <summary>
		/// The physical address of a network adapter.
		/// </summary>
		MacAddress = 2,

		/// <summary>
		/// The UUID of the computer (SMBIOS).
		/// </summary>
		SystemUuid = 3
	}
}
