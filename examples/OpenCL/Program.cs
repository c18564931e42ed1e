/*
 * Lists every OpenCL platform and its devices and keeps the first device found. In a context over
 * that one device it builds a kernel from source, creates a buffer and sets the kernel's
 * arguments, printing each Result. It then builds a source that fails and prints its build log.
 * Returns 1 when no device exists.
 */
using System;
using System.Collections.Generic;
using ZalsaNia.Kernel.XK.OpenCL;
using Buffer = ZalsaNia.Kernel.XK.OpenCL.Buffer;
using Program = ZalsaNia.Kernel.XK.OpenCL.Program;

namespace OpenCLExample
{
	/// <summary>
	/// Lists the OpenCL platforms and their devices, builds a small kernel from source and sets its
	/// arguments, then shows the build log of a source that does not compile.
	/// </summary>
	internal static class Example
	{
		private const string ScaleSource =
			"__kernel void scale(__global float* data, float factor, __local float* scratch)\n" +
			"{\n" +
			"    size_t i = get_global_id(0);\n" +
			"    scratch[get_local_id(0)] = data[i];\n" +
			"    data[i] = scratch[get_local_id(0)] * factor;\n" +
			"}\n";

		private const string BrokenSource =
			"__kernel void broken(__global float* data)\n" +
			"{\n" +
			"    data[0] = undeclared_value;\n" +
			"}\n";

		private static int Main()
		{
			List<Platform> lPlatforms = new List<Platform>();
			Result lResult = Platform.Get(lPlatforms);
			Console.WriteLine("Platforms: {0} ({1})", lPlatforms.Count, lResult);
			Device lFirstDevice = null;
			foreach (Platform lPlatform in lPlatforms)
			{
				string lName, lVersion;
				lPlatform.GetInfo(PlatformInfo.PLATFORM_NAME, out lName);
				lPlatform.GetInfo(PlatformInfo.PLATFORM_VERSION, out lVersion);
				Console.WriteLine("Platform: {0} - {1}", lName, lVersion);

				List<Device> lDevices = new List<Device>();
				lPlatform.GetDevices(DeviceType.DEVICE_TYPE_ALL, lDevices);
				foreach (Device lDevice in lDevices)
				{
					ulong lUnits;
					lDevice.GetInfo(DeviceInfo.DEVICE_NAME, out lName);
					lDevice.GetInfo(DeviceInfo.DEVICE_VERSION, out lVersion);
					lDevice.GetInfo(DeviceInfo.DEVICE_MAX_COMPUTE_UNITS, out lUnits);
					Console.WriteLine("  Device: {0} - {1}, {2} compute units", lName, lVersion, lUnits);
					// Only the first device over all platforms is kept; the others are just
					// listed.
					if (lFirstDevice == null)
						lFirstDevice = lDevice;
				}
			}
			if (lFirstDevice == null)
			{
				Console.WriteLine("No OpenCL device found.");
				return 1;
			}

			List<Device> lContextDevices = new List<Device> { lFirstDevice };
			using (Context lContext = new Context(lContextDevices, null, out lResult))
			{
				Console.WriteLine("Context: {0}", lResult);

				using (Program lProgram = new Program(lContext, new[] { ScaleSource }, out lResult))
				{
					Console.WriteLine("Build of scale: {0}", lProgram.Build(lContextDevices, null, null, IntPtr.Zero));
					// MEM_COPY_HOST_PTR copies the four floats into the buffer at creation; the
					// lResult printed next is the buffer's, since its out overwrote the kernel's.
					using (Kernel lKernel = new Kernel(lProgram, "scale", out lResult))
					using (Buffer lData = new Buffer(lContext, MemFlags.MEM_READ_WRITE | MemFlags.MEM_COPY_HOST_PTR, new float[] { 1, 2, 3, 4 }, out lResult))
					{
						Console.WriteLine("Kernel scale and buffer: {0}", lResult);
						Console.WriteLine("  arg 0 (buffer): {0}", lKernel.SetValueArg(0, lData));
						Console.WriteLine("  arg 1 (float):  {0}", lKernel.SetValueArg(1, 2.5f));
						// A __local parameter gets only a byte size, here room for four floats (16
						// bytes), and no data.
						Console.WriteLine("  arg 2 (local):  {0}", lKernel.SetLocalSpaceArg(2, 4 * sizeof(float)));
						// scale declares three parameters, indexes 0 to 2, so this line prints
						// what is reported for an index with no parameter.
						Console.WriteLine("  arg 3 (none):   {0}", lKernel.SetValueArg(3, 1.0f));
					}
				}

				// undeclared_value is declared nowhere in this source, so the build fails and the
				// log holds the compiler's message.
				using (Program lBroken = new Program(lContext, new[] { BrokenSource }, out lResult))
				{
					string lLog;
					Console.WriteLine("Build of broken: {0}", lBroken.Build(lContextDevices, null, null, IntPtr.Zero));
					// The log is asked for the device the program was built for; Trim drops
					// surrounding blank lines.
					lBroken.GetBuildInfo(lFirstDevice, ProgramBuildInfo.PROGRAM_BUILD_LOG, out lLog);
					Console.WriteLine("Build log:");
					Console.WriteLine(lLog.Trim());
				}
			}
			return 0;
		}
	}
}
