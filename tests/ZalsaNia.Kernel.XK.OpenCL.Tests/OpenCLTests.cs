/*
 * Exercises the OpenCL binding against the one installed CPU platform. Each test finds the
 * platform and device through GetPlatform, usually builds a context through CreateContext, then
 * creates programs, kernels, buffers, images, samplers or user events inside nested using blocks,
 * so native objects are released in reverse order of creation. Most calls return a Result that is
 * asserted directly, so failure codes are checked as values. Only one test switches on the static
 * Platform.ThrowExceptionOnError flag, and it restores the flag in a finally. Delegates handed to
 * native code are kept reachable with GC.KeepAlive until their callbacks have been awaited.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;
using Buffer = ZalsaNia.Kernel.XK.OpenCL.Buffer;
using Program = ZalsaNia.Kernel.XK.OpenCL.Program;

namespace ZalsaNia.Kernel.XK.OpenCL.Tests
{
	/// <summary>
	/// The jobs of the OpenCL binding, run on the installed platform (PoCL's CPU device).
	/// </summary>
	public class OpenCLTests
	{
		/// <summary>
		/// The third parameter is a __local pointer, so it takes a size through SetLocalSpaceArg
		/// rather than a value; with three parameters, index 3 is out of range.
		/// </summary>
		private const string ScaleSource = "__kernel void scale(__global float* data, float factor, __local float* scratch) { data[get_global_id(0)] *= factor; }";

		/// <summary>
		/// Assert.Single fails the test unless exactly one platform and exactly one CPU device are
		/// found.
		/// </summary>
		private static Platform GetPlatform(out Device outDevice)
		{
			List<Platform> lPlatforms = new List<Platform>();
			Assert.Equal(Result.SUCCESS, Platform.Get(lPlatforms));
			Platform lPlatform = Assert.Single(lPlatforms);
			List<Device> lDevices = new List<Device>();
			Assert.Equal(Result.SUCCESS, lPlatform.GetDevices(DeviceType.DEVICE_TYPE_CPU, lDevices));
			outDevice = Assert.Single(lDevices);
			return lPlatform;
		}

		private static Context CreateContext(out Device outDevice)
		{
			Result lResult;
			// The returned platform is not needed here; the context is built from the device list
			// with null properties.
			GetPlatform(out outDevice);
			Context lContext = new Context(new List<Device> { outDevice }, null, out lResult);
			Assert.Equal(Result.SUCCESS, lResult);
			return lContext;
		}

		[Fact]
		public void PlatformIsFoundWithItsInfo()
		{
			Device lDevice;
			Platform lPlatform = GetPlatform(out lDevice);
			string lName, lVersion;

			Assert.Equal(Result.SUCCESS, lPlatform.GetInfo(PlatformInfo.PLATFORM_NAME, out lName));
			Assert.Equal(Result.SUCCESS, lPlatform.GetInfo(PlatformInfo.PLATFORM_VERSION, out lVersion));
			Assert.Equal("Portable Computing Language", lName);
			Assert.StartsWith("OpenCL ", lVersion);
			Assert.False(lPlatform.SupportsGLShare);
		}

		[Fact]
		public void DeviceGivesItsInfoAndExtensions()
		{
			Device lDevice;
			GetPlatform(out lDevice);
			string lVersion;
			ulong lUnits, lType;

			Assert.Equal(Result.SUCCESS, lDevice.GetInfo(DeviceInfo.DEVICE_VERSION, out lVersion));
			Assert.Equal(Result.SUCCESS, lDevice.GetInfo(DeviceInfo.DEVICE_MAX_COMPUTE_UNITS, out lUnits));
			Assert.Equal(Result.SUCCESS, lDevice.GetInfo(DeviceInfo.DEVICE_TYPE, out lType));
			Assert.StartsWith("OpenCL ", lVersion);
			Assert.True(lUnits >= 1);
			Assert.Equal((ulong)DeviceType.DEVICE_TYPE_CPU, lType);
			Assert.True(lDevice.IsExtensionSupported("cl_khr_byte_addressable_store"));
			Assert.False(lDevice.IsExtensionSupported("cl_khr_no_such_extension"));
		}

		[Fact]
		public void ContextIsCreatedFromTypeWithPlatformProperty()
		{
			Device lDevice;
			Platform lPlatform = GetPlatform(out lDevice);
			Result lResult;

			// The properties list holds the CONTEXT_PLATFORM key followed by the platform it
			// selects.
			using (Context lContext = new Context(DeviceType.DEVICE_TYPE_CPU, new List<object> { ContextProperties.CONTEXT_PLATFORM, lPlatform }, out lResult))
			{
				Assert.Equal(Result.SUCCESS, lResult);
				Assert.False(lContext.IsDisposed);
			}
			// The platform has no GPU device, so creation reports CL_DEVICE_NOT_FOUND; the using
			// block still disposes the object.
			using (Context lContext = new Context(DeviceType.DEVICE_TYPE_GPU, new List<object> { ContextProperties.CONTEXT_PLATFORM, lPlatform }, out lResult))
			{
				Assert.Equal(Result.CL_DEVICE_NOT_FOUND, (int)lResult);
			}
		}

		[Fact]
		public void ProgramBuildsAndKernelTakesItsArguments()
		{
			Device lDevice;
			Result lResult;
			using (Context lContext = CreateContext(out lDevice))
			using (Program lProgram = new Program(lContext, new[] { ScaleSource }, out lResult))
			{
				Assert.Equal(Result.SUCCESS, lResult);
				Assert.Equal(Result.SUCCESS, lProgram.Build(new List<Device> { lDevice }, "-cl-fast-relaxed-math", null, IntPtr.Zero));
				using (Kernel lKernel = new Kernel(lProgram, "scale", out lResult))
				using (Buffer lData = new Buffer(lContext, MemFlags.MEM_READ_WRITE | MemFlags.MEM_COPY_HOST_PTR, new float[] { 1, 2, 3, 4 }, out lResult))
				{
					Assert.Equal(Result.SUCCESS, lResult);
					Assert.Equal(Result.SUCCESS, lKernel.SetValueArg(0, lData));
					Assert.Equal(Result.SUCCESS, lKernel.SetValueArg(1, 2.5f));
					Assert.Equal(Result.SUCCESS, lKernel.SetLocalSpaceArg(2, 16));
					// A double argument is 8 bytes while the kernel's factor is a 4-byte float, so
					// the size check fails; the 2.5f above matches.
					Assert.Equal(Result.CL_INVALID_ARG_SIZE, (int)lKernel.SetValueArg(1, 2.5));
					Assert.Equal(Result.CL_INVALID_ARG_INDEX, (int)lKernel.SetValueArg(3, 1.0f));
				}
				// Only the failure code matters, so the kernel object is disposed at once.
				new Kernel(lProgram, "no_such_kernel", out lResult).Dispose();
				Assert.Equal(Result.CL_INVALID_KERNEL_NAME, (int)lResult);
			}
		}

		[Fact]
		public void BrokenSourceFailsToBuildWithItsLog()
		{
			Device lDevice;
			Result lResult;
			string lLog;
			using (Context lContext = CreateContext(out lDevice))
			using (Program lProgram = new Program(lContext, new[] { "__kernel void broken(__global float* data) { data[0] = undeclared_value; }" }, out lResult))
			{
				// The undeclared identifier makes compilation fail, and the compiler's message
				// naming it ends up in the per-device build log.
				Assert.Equal(Result.CL_BUILD_PROGRAM_FAILURE, (int)lProgram.Build(null, null, null, IntPtr.Zero));
				Assert.Equal(Result.SUCCESS, lProgram.GetBuildInfo(lDevice, ProgramBuildInfo.PROGRAM_BUILD_LOG, out lLog));
				Assert.Contains("undeclared_value", lLog);

				// The flag is static, so it is reset in finally to keep other tests reading
				// returned codes even when an assertion here fails.
				Platform.ThrowExceptionOnError = true;
				try
				{
					OpenCLErrorException lError = Assert.Throws<OpenCLErrorException>(() => lProgram.Build(null, null, null, IntPtr.Zero));
					Assert.Equal(Result.CL_BUILD_PROGRAM_FAILURE, (int)lError.ErrorCode);
					Assert.Equal("CL_BUILD_PROGRAM_FAILURE", lError.ErrorLabel);
					// The exception message carries the name of the native function that failed.
					Assert.Equal("clBuildProgram", lError.Message);
				}
				finally
				{
					Platform.ThrowExceptionOnError = false;
				}
			}
		}

		[Fact]
		public unsafe void SubBufferViewsItsParentAndDestructorCallbackRuns()
		{
			Device lDevice;
			Result lResult;
			ManualResetEvent lDestroyed = new ManualResetEvent(false);
			Cl.MemObjectDestructorCallback lCallback = (inMemory, inUserData) => lDestroyed.Set();
			using (Context lContext = CreateContext(out lDevice))
			{
				// Sixty-four floats give a 256-byte parent buffer.
				AlignedList<float> lHostData = new AlignedList<float>();
				lHostData.AddRange(new float[64]);
				using (Buffer lBuffer = new Buffer(lContext, MemFlags.MEM_READ_ONLY | MemFlags.MEM_COPY_HOST_PTR, lHostData, out lResult))
				{
					Assert.Equal(Result.SUCCESS, lResult);
					// Origin 0 and size 128 cover the first 32 floats, inside the 256-byte parent.
					BufferRegion lRegion = new BufferRegion(IntPtr.Zero, new IntPtr(128));
					// The region lives on the stack, and its address is passed as a raw pointer,
					// which is why the method is unsafe.
					Buffer lSubBuffer = lBuffer.CreateSubBuffer(lContext, MemFlags.MEM_READ_ONLY, BufferCreateType.BUFFER_CREATE_TYPE_REGION, new IntPtr(&lRegion), out lResult);
					Assert.Equal(Result.SUCCESS, lResult);
					Assert.Equal(Result.SUCCESS, lSubBuffer.SetDestructorCallback(lCallback, IntPtr.Zero));
					// Disposing the sub-buffer releases it; the destructor callback may fire
					// later, hence the wait below.
					lSubBuffer.Dispose();

					// 1024 bytes exceeds the 256-byte parent, so creation fails with
					// CL_INVALID_VALUE and returns null.
					lRegion = new BufferRegion(IntPtr.Zero, new IntPtr(1024));
					Assert.Null(lBuffer.CreateSubBuffer(lContext, MemFlags.MEM_READ_ONLY, BufferCreateType.BUFFER_CREATE_TYPE_REGION, new IntPtr(&lRegion), out lResult));
					Assert.Equal(Result.CL_INVALID_VALUE, (int)lResult);
				}
				Assert.True(lDestroyed.WaitOne(5000));
				// Keeps the delegate reachable until its callback has been awaited, so it cannot
				// be collected while native code holds it.
				GC.KeepAlive(lCallback);
				// MEM_COPY_HOST_PTR copied the data at creation, so the host block can be released
				// now.
				lHostData.Release();
			}
		}

		[Fact]
		public void ImageAndSamplerAreCreated()
		{
			Device lDevice;
			Result lResult;
			using (Context lContext = CreateContext(out lDevice))
			{
				ImageFormat lFormat = new ImageFormat(ChannelOrder.RGBA, ChannelType.FLOAT);
				// A 4 by 4 RGBA float image with row pitch 0 and no host pointer.
				using (Image2D lImage = new Image2D(lContext, MemFlags.MEM_READ_ONLY, lFormat, 4, 4, 0, IntPtr.Zero, out lResult))
					Assert.Equal(Result.SUCCESS, lResult);
				// MEM_COPY_HOST_PTR with a zero host pointer is rejected with CL_INVALID_HOST_PTR.
				new Image2D(lContext, MemFlags.MEM_READ_ONLY | MemFlags.MEM_COPY_HOST_PTR, lFormat, 4, 4, 0, IntPtr.Zero, out lResult).Dispose();
				Assert.Equal(Result.CL_INVALID_HOST_PTR, (int)lResult);
				// Normalized coordinates, repeat addressing and linear filtering.
				using (Sampler lSampler = new Sampler(lContext, true, AddressingMode.ADDRESS_REPEAT, FilterMode.FILTER_LINEAR, out lResult))
					Assert.Equal(Result.SUCCESS, lResult);
			}
		}

		[Fact]
		public void UserEventCallbackRunsWhenStatusIsSet()
		{
			Device lDevice;
			Result lResult;
			// The -1 sentinel is overwritten by the callback with the status it receives.
			int lStatus = -1;
			ManualResetEvent lCalled = new ManualResetEvent(false);
			Cl.EventCallback lCallback = (inEvent, inStatus, inUserData) => { lStatus = inStatus; lCalled.Set(); };
			using (Context lContext = CreateContext(out lDevice))
			using (UserEvent lEvent = new UserEvent(lContext, out lResult))
			{
				Assert.Equal(Result.SUCCESS, lResult);
				Assert.Equal(Result.SUCCESS, lEvent.SetCallback(CommandExecutionStatus.COMPLETE, lCallback, IntPtr.Zero));
				// The callback must not run before the status is set.
				Assert.False(lCalled.WaitOne(100));
				Assert.Equal(Result.SUCCESS, lEvent.SetStatus(CommandExecutionStatus.COMPLETE));
				Assert.True(lCalled.WaitOne(5000));
				Assert.Equal((int)CommandExecutionStatus.COMPLETE, lStatus);
				// A user event's status can be set only once, so a second SetStatus fails.
				Assert.Equal(Result.CL_INVALID_OPERATION, (int)lEvent.SetStatus(CommandExecutionStatus.COMPLETE));
			}
			GC.KeepAlive(lCallback);
		}

		[Fact]
		public void AlignedListKeepsItsBlockAlignedAsItGrows()
		{
			AlignedList<double> lList = new AlignedList<double>(2, 32);
			for (int lIndex = 0; lIndex < 100; lIndex++)
				lList.Add(lIndex);
			AlignedList<double> lCopy = new AlignedList<double>(lList);

			Assert.Equal(0L, lList.Ptr.ToInt64() % 32);
			// Size counts bytes: 100 doubles × 8 = 800.
			Assert.Equal(800L, lList.Size);
			Assert.Equal(99.0, lList[99]);
			// xUnit compares the two lists element by element.
			Assert.Equal(lList, lCopy);
			// Raising Count to 102 adds slots, which read back as 0.0.
			lCopy.Count = 102;
			Assert.Equal(0.0, lCopy[101]);
			// Reads raw memory at byte offset 99 × 8 = 792, showing the copy stores its elements
			// contiguously from Ptr.
			Assert.Equal(99.0, Marshal.PtrToStructure<double>(lCopy.Ptr + 99 * sizeof(double)));

			// AddReference adds a reference, so the first Release leaves the block allocated and
			// the second frees it and zeroes Ptr.
			lList.AddReference();
			lList.Release();
			Assert.NotEqual(IntPtr.Zero, lList.Ptr);
			lList.Release();
			Assert.Equal(IntPtr.Zero, lList.Ptr);
			lCopy.Dispose();
		}
	}
}
