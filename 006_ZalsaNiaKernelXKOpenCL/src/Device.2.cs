using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	public partial class Device
	{
		/// <summary>
		/// Reads a text parameter of the device, such as DEVICE_NAME or DEVICE_VERSION.
		/// </summary>
		public Result GetInfo(DeviceInfo inName, out string outValue)
		{
			return GetInfoRaw(Cl.clGetDeviceInfo, Helper.__GET_DEVICE_INFO_ERR, (uint)inName, out outValue);
		}

		/// <summary>
		/// Reads an integer parameter of the device (cl_uint, cl_ulong, size_t or cl_bool), such as
		/// DEVICE_MAX_COMPUTE_UNITS or DEVICE_GLOBAL_MEM_SIZE.
		/// </summary>
		public Result GetInfo(DeviceInfo inName, out ulong outValue)
		{
			return GetInfoRaw(Cl.clGetDeviceInfo, Helper.__GET_DEVICE_INFO_ERR, (uint)inName, out outValue);
		}

		/// <summary>
		/// The version of the device's platform (12 for 1.2), read on first use; 10 when it cannot
		/// be read.
		/// </summary>
		internal int PlatformVersion
		{
			get
			{
				if (platformVersion == 0)
				{
					platformVersion = 10;
					IntPtr lPlatform;
					string lVersion;
					if (GetInfoRaw(Cl.clGetDeviceInfo, Helper.__GET_DEVICE_INFO_ERR, (uint)DeviceInfo.DEVICE_PLATFORM, out lPlatform) == Result.SUCCESS &&
						new Platform(lPlatform).GetInfo(PlatformInfo.PLATFORM_VERSION, out lVersion) == Result.SUCCESS &&
						Helper.ParseVersion(lVersion) > 0)
					{
						platformVersion = Helper.ParseVersion(lVersion);
					}
				}
				return platformVersion;
			}
		}

		/// <summary>
		/// Reads the device's extension names once per native device; every wrapper of the device
		/// shares the set.
		/// </summary>
		private void SetupExtensions()
		{
			lock (allExtensions)
			{
				if (allExtensions.TryGetValue(Inner, out availableExtensions))
				{
					return;
				}
				availableExtensions = new Dictionary<string, bool>();
				string lExtensions;
				if (GetInfo(DeviceInfo.DEVICE_EXTENSIONS, out lExtensions) == Result.SUCCESS)
				{
					foreach (string lName in lExtensions.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
					{
						availableExtensions[lName] = true;
					}
				}
				allExtensions[Inner] = availableExtensions;
			}
		}
	}
}
