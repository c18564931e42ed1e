using System.Collections.Generic;
using System.Net.NetworkInformation;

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
		public static List<string> GetMainPhysicalAddresses()
		{
			List<string> lAddresses = new List<string>();
			foreach (NetworkInterface lInterface in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (lInterface.NetworkInterfaceType != NetworkInterfaceType.Ethernet && lInterface.NetworkInterfaceType != NetworkInterfaceType.Wireless80211 && lInterface.NetworkInterfaceType != NetworkInterfaceType.GigabitEthernet)
					continue;
				byte[] lBytes = lInterface.GetPhysicalAddress().GetAddressBytes();
				if (lBytes.Length == 0)
					continue;
				string lAddress = System.BitConverter.ToString(lBytes);
				if (!lAddresses.Contains(lAddress))
					lAddresses.Add(lAddress);
			}
			return lAddresses;
		}
	}
}
