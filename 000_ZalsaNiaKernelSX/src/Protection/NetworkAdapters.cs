using System.Net.NetworkInformation;
using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// The network adapters of this computer, whose physical addresses standalone licences may be bound to.
	/// </summary>
	public static class NetworkAdapters
	{
		/// <summary>
		/// Physical addresses ("00-1A-2B-3C-4D-5E") of the wired and wireless adapters, in the order the system gives.
		/// </summary>
		public static StringList GetMainPhysicalAddresses()
		{
			StringList lAddresses = new StringList();
			foreach (NetworkInterface lInterface in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (lInterface.NetworkInterfaceType != NetworkInterfaceType.Ethernet && lInterface.NetworkInterfaceType != NetworkInterfaceType.Wireless80211 && lInterface.NetworkInterfaceType != NetworkInterfaceType.GigabitEthernet)
					continue;
				byte[] lBytes = lInterface.GetPhysicalAddress().GetAddressBytes();
				if (lBytes.Length == 0)
					continue;
				lAddresses.AddIfNew(System.BitConverter.ToString(lBytes));
			}
			return lAddresses;
		}
	}
}
