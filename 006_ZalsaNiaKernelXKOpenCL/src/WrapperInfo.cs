using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	/// <summary>
	/// Info queries of the platform and the program, called as their members
	/// (platform.GetInfo(PlatformInfo.PLATFORM_NAME, out name)).
	/// </summary>
	public static class WrapperInfo
	{
		/// <summary>
		/// Reads a text parameter of the platform (all platform parameters are text).
		/// </summary>
		public static Result GetInfo(this Platform inPlatform, PlatformInfo inName, out string outValue)
		{
			return inPlatform.GetInfoRaw(Cl.clGetPlatformInfo, Helper.__GET_PLATFORM_INFO_ERR, (uint)inName, out outValue);
		}

		/// <summary>
		/// Reads a text parameter of the program's build for a device, such as PROGRAM_BUILD_LOG,
		/// the compiler's messages after Build failed.
		/// </summary>
		public static Result GetBuildInfo(this Program inProgram, Device inDevice, ProgramBuildInfo inName, out string outValue)
		{
			IntPtr lDevice = inDevice.Inner;
			GetInfoCallback lCallback = (IntPtr inOwner, uint inParam, IntPtr inSize, IntPtr inValue, out IntPtr outSize) =>
				Cl.clGetProgramBuildInfo(inOwner, lDevice, inParam, inSize, inValue, out outSize);
			return inProgram.GetInfoRaw(lCallback, Helper.__GET_PROGRAM_BUILD_INFO_ERR, (uint)inName, out outValue);
		}
	}
}
