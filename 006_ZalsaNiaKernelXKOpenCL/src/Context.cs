namespace ZalsaNia.Kernel.XK.OpenCL
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using ZalsaNia.Kernel.XK.OpenCL.Types.Mono;

	/// <summary>
	/// A mirror class of the central context utility in OpenCL.  
	/// Allows the user to create a context, select GL sharing options, and
	/// terminate contexts (the last for extensions).
	/// </summary>
	public partial class Context : Wrapper
	{
		/// <summary>
		/// 0 means not yet known. PlatformVersion fills it in on first read.
		/// </summary>
		int platformVersion;


		/// <summary>
		/// Initializes the new context.  This will be a device context.
		/// </summary>
		/// <param name="inDeviceType">The device type to create the context from</param>
		/// <param name="inContextProperties">User specified context properties.</param>
		/// <param name="inFnNotify">Optional notication call back function</param>
		/// <param name="inUserData">User data to pass to the optional call back function</param>
		/// <param name="outErr">Error result from the operation</param>
		public Context(DeviceType inDeviceType, IList<object> inContextProperties, Cl.CreateContextCallback inFnNotify, IntPtr inUserData, out Result outErr) :
			base(IntPtr.Zero)
		{
			// If anything in the try throws before the flag is set, the finally disposes the
			// partly built wrapper.
			bool disposeSuppressed = false;
			try
			{
				// Create the platform property array.
				unsafe
				{
					// The property array is unmanaged memory, so it is freed with FreeHGlobal
					// after the create call.
					long* platformProperties = Helper.BuildContextPropertyArray(inContextProperties);

					// Create the new context.
					int err = 0;
					IntPtr ctx = default(IntPtr);
					IntPtr propertiesPtr = new IntPtr(platformProperties);
					ctx = Cl.clCreateContextFromType(propertiesPtr, (ulong) inDeviceType, inFnNotify, inUserData, out err);
					// The handle is stored before CheckError, which may throw, so the wrapper
					// already holds it when the finally block disposes.
					Inner = ctx;
					Helper.CheckError(err, "clCreateContextFromType");
					outErr = (Result) err;

					// Free memory
					Marshal.FreeHGlobal(new IntPtr(platformProperties));
					platformVersion = 0; // we don't know yet.
				}
				GC.KeepAlive(this);

				disposeSuppressed = true;
			}
			finally
			{
				if (!disposeSuppressed)
					base.Dispose(true);
			}
		}

		/// <summary>
		/// Initializes the new context.  This will be a device context.
		/// </summary>
		/// <param name="inDeviceType">The device type to create the context from</param>
		/// <param name="inContextProperties">User specified context properties.</param>
		/// <param name="outErr">Error result from the operation</param>
		public Context(DeviceType inDeviceType, IList<object> inContextProperties, out Result outErr) :
			base(IntPtr.Zero)
		{
			bool disposeSuppressed = false;
			try
			{
				unsafe
				{
					// Create the platform property array.
					long* platformProperties = Helper.BuildContextPropertyArray(inContextProperties);

					// Create the new context.
					int err = 0;
					IntPtr ctx = default(IntPtr);
					IntPtr propertiesPtr = new IntPtr(platformProperties);
					ctx = Cl.clCreateContextFromType(propertiesPtr, (ulong) inDeviceType, null, IntPtr.Zero, out err);
					Inner = ctx;
					Helper.CheckError(err, "clCreateContextFromType");
					outErr = (Result) err;

					// Free memory
					Marshal.FreeHGlobal(new IntPtr(platformProperties));
					platformVersion = 0; // we don't know yet.
				}
				GC.KeepAlive(this);

				disposeSuppressed = true;
			}
			finally
			{
				if (!disposeSuppressed)
					base.Dispose(true);
			}
		}
		/// <summary>
		/// Initializes a multi-device context.
		/// </summary>
		/// <param name="inDevices">List of OpenCL Devices to create the context from.  No -1 terminated arrays, folks</param>
		/// <param name="inContextProperties">User specified properties for the creation of the wrapped object</param>
		/// <param name="inFnNotify">Optional notication call back function</param>
		/// <param name="inUserData">User data to pass to the optional call back function</param>
		/// <param name="outErr">Error result from the operation</param>
		public Context(ICollection<Device> inDevices, IList<object> inContextProperties, Cl.CreateContextCallback inFnNotify, IntPtr inUserData, out Result outErr) :
			base(IntPtr.Zero)
		{
			bool disposeSuppressed = false;

			try
			{
				//Create the platform property array.
				unsafe
				{
					long* platformProperties = Helper.BuildContextPropertyArray(inContextProperties);

					// Create the device list.
					List<GCHandle> handles = null;
					int count;
					// The device handles are copied into an unmanaged array of count entries. The
					// GC handles collected in handles must stay alive until the create call
					// returns, and FreeHandles then releases them.
					long* devices = Helper.CreateObjectArray(inDevices, out count, ref handles);

					// Create the new context.	
					int err = 0;
					IntPtr ctx = default(IntPtr);
					IntPtr devicesPtr = new IntPtr(devices);
					IntPtr propertiesPtr = new IntPtr(platformProperties);
					// An empty device collection gives a count of zero, which the runtime rejects
					// with an error code.
					ctx = Cl.clCreateContext(propertiesPtr, (uint) count, devicesPtr, inFnNotify, inUserData, out err);
					Inner = ctx;
					Helper.CheckError(err, "clCreateContext");
					outErr = (Result) err;

					// Free memory.
					Marshal.FreeHGlobal(new IntPtr(platformProperties));
					Marshal.FreeHGlobal(new IntPtr(devices));
					Helper.FreeHandles(handles);
					platformVersion = 0; // we don't know yet.
				}
				GC.KeepAlive(this);

				disposeSuppressed = true;
			}
			finally
			{
				if (!disposeSuppressed)
					base.Dispose(true);
			}
		}

		/// <summary>
		/// Initializes a multi-device context.
		/// </summary>
		/// <param name="inDevices">List of OpenCL Devices to create the context from.  No -1 terminated arrays, folks</param>
		/// <param name="inContextProperties">User specified properties for the creation of the wrapped object</param>
		/// <param name="outErr">Error result from the operation</param>
		public Context(ICollection<Device> inDevices, IList<object> inContextProperties, out Result outErr) :
			base(IntPtr.Zero)
		{
			bool disposeSuppressed = false;

			try
			{
				//Create the platform property array.
				unsafe
				{
					long* platformProperties = Helper.BuildContextPropertyArray(inContextProperties);

					// Create the device list.
					List<GCHandle> handles = null;
					int count;
					long* devices = Helper.CreateObjectArray(inDevices, out count, ref handles);

					// Create the new context.	
					int err = 0;
					IntPtr ctx = default(IntPtr);
					IntPtr propertiesPtr = new IntPtr(platformProperties);
					IntPtr devicesPtr = new IntPtr(devices);
					ctx = Cl.clCreateContext(propertiesPtr, (uint) count, devicesPtr, null, IntPtr.Zero, out err);
					Inner = ctx;
					Helper.CheckError(err, "clCreateContext");
					outErr = (Result) err;

					// Free memory.
					Marshal.FreeHGlobal(new IntPtr(platformProperties));
					Marshal.FreeHGlobal(new IntPtr(devices));
					Helper.FreeHandles(handles);
					platformVersion = 0; // we don't know yet.
				}
				GC.KeepAlive(this);

				disposeSuppressed = true;
			}
			finally
			{
				if (!disposeSuppressed)
					base.Dispose(true);
			}
		}

		/// <summary>
		/// A typical constructor which wraps an already named context.
		/// </summary>
		/// <param name="inObject">The context to wrap</param>
		/// <param name="inIncrementReferenceCount">True if you want the constructor to increment the ref count.</param>
		internal Context(IntPtr inObject, [MarshalAs(UnmanagedType.U1)] bool inIncrementReferenceCount)
			: base(inObject, inIncrementReferenceCount)
		{
			// Delayed initialization.
			bool disposeSuppressed = false;
			// Same guard as the other constructors: if the body throws, the handle passed to the
			// base is disposed.
			try
			{
				platformVersion = 0;

				disposeSuppressed = true;
			}
			finally
			{
				if (!disposeSuppressed)
					base.Dispose(true);
			}
		}

		/// <summary>
		/// A typical constructor which wraps an already named context.
		/// </summary>
		/// <param name="inObject">The context to wrap</param>
		internal Context(IntPtr inObject)
			: base(inObject)
		{
			// Delayed initialization.
			bool disposeSuppressed = false;
			try
			{
				platformVersion = 0;

				disposeSuppressed = true;
			}
			finally
			{
				if (!disposeSuppressed)
					base.Dispose(true);
			}
		}
		/// <summary>
		/// Returns the version of the context.
		/// </summary>
		internal int PlatformVersion
		{
			// The version is read from the first device and cached. If the device query fails or
			// the context has no devices, it stays at 10, so the lookup is not repeated. Example:
			// a context on a 1.2 device returns 12.
			get
			{
				// Do we need to determine this context platform verison?
				if (platformVersion == 0)
				{
					// Sane default version.
					platformVersion = 10;

					// Get the first device in the platform.  Get the version of this platform.
					List<Device> temp = new List<Device>();
					if (GetInfo(ContextInfo.CONTEXT_DEVICES, temp) == Result.SUCCESS &&
						temp.Count > 0)
					{
						Device d = temp[0];
						platformVersion = d.PlatformVersion;
					}
				}
				return platformVersion;
			}
		}

		/// <summary>
		/// A method to kill off an existing compute context.
		/// </summary>
		/// <param name="inPlatform">The platform this Context is from.  This is required
		/// to get access to the clGetExtensionFunctionAddress method.</param>
		/// <returns>An OpenCL error code</returns>
		public Result TerminateKHR(Platform inPlatform)
		{
			// Destroy the context with the KHR method.
			int err = 0;
			IntPtr context = Inner;
			// The terminate call comes from the platform's extension table, which is why the
			// platform must be passed in.
			err = inPlatform.extensions.clTerminateContextKHR(context);
			Helper.CheckError(err, "clTerminateContextKHR");
			return (Result) err;
		}


		/// <summary>
		/// Does the version verification and filtering
		/// </summary>
		internal MemFlags GetVersionedMemFlags(MemFlags inFlags)
		{
			// This reads the cached field, not the PlatformVersion property. Until that property
			// has been read the field is 0, so the flags are filtered. Example: on version 11,
			// READ_WRITE | HOST_READ_ONLY becomes READ_WRITE.
			if (platformVersion >= 12) return inFlags;

			return inFlags & ~(MemFlags.MEM_HOST_WRITE_ONLY | MemFlags.MEM_HOST_READ_ONLY | MemFlags.MEM_HOST_NO_ACCESS);
		}

		/// <summary>
		/// Implementation of retaining an OpenCL object.  Subclasses can override this
		/// rathe than implementing IDisposable and making calls to it.
		/// </summary>
		/// <param name="inObject"></param>
		protected override void Retain(IntPtr inObject)
		{
			int err = 0;
			// Every Retain on a context must be balanced by one Release on the shared native
			// reference count.
			err = Cl.clRetainContext(inObject);
			Helper.CheckError(err, "clRetainContext");
		}

		/// <summary>
		/// Implementation of releasing an OpenCL object.  Subclasses can override thi
		/// rather than implementing IDisposable and making calls to it.
		/// </summary>
		/// <param name="inObject"></param>
		protected override void Release(IntPtr inObject)
		{
			int err = 0;
			err = Cl.clReleaseContext(inObject);
			Helper.CheckError(err, "clReleaseContext");
		}

	}
}
