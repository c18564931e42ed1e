namespace ZalsaNia.Kernel.XK.OpenCL
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using ZalsaNia.Kernel.XK.OpenCL.Types.Mono;

	/// <summary>
	/// A collection class which determines the underlying sub-platform version and
	/// determines OpenCL function version as well.  This class encapsulates an
	/// underlying object handle and must be disposed to release the platform.
	/// </summary>
	public class Platform : Wrapper
	{
		/// <summary>
		/// One Extensions object is shared, through allExtensions, by every Platform wrapper of the
		/// same handle, so the extension setup runs once per native platform.
		/// </summary>
		internal Extensions extensions;

		private int version;

		/// <summary>
		/// An internal constructor which initializes the platform
		/// wrapper.
		/// </summary>
		internal Platform(IntPtr inObject) :
			base(inObject)
		{
			bool disposeSuppressed = false;
			try
			{

				// The platform version hasn't been initialized yet.
				version = 0;

				// Do we have existing extensions for this platform?
				if (allExtensions.TryGetValue(inObject, out extensions))
				{
					// We are initialized just fine.
					disposeSuppressed = true;
				}
				else
				{
					// We need to create the extensions.
					Extensions newExtensions = new Extensions(this);

					// Set the extensions.
					extensions = allExtensions[inObject] = newExtensions;

					// We are initialized just fine.
					disposeSuppressed = true;
				}

			}
			finally
			{
				if (!disposeSuppressed)
					base.Dispose(true);
			}
		}

		/// <summary>
		/// Determines whether or not this library throws exceptions on error returns
		/// from interior OpenCL calls.  Set this to false to disable this library
		/// from throwing exceptions.
		/// </summary>
		public static bool ThrowExceptionOnError
		{
			// U1 marshals the bool as a single byte.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return throwExceptionOnError;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				throwExceptionOnError = value;
			}
		}

		/// <summary>
		/// A public read-only property.  This is true if this platform can support
		/// context sharing with OpenGL.
		/// </summary>
		public bool SupportsGLShare
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return extensions.HasGLShare;
			}
		}

		/// <summary>
		/// A static routine which fills in a collection of OpenCL platforms.
		/// You must dispose of the platform objects returned in the collection.
		/// </summary>
		/// <param name="outPlatforms">An out parameter which corresponds
		/// to an empty collection of Platform objects.</param>
		/// <returns>An OpenCL error code (you should check this).</returns>
		public static Result Get(ICollection<Platform> outPlatforms)
		{
			// clear out the list.
			outPlatforms.Clear();

			// Get all platforms.
			int err, i;
			IntPtr[] platforms;
			uint numCount;
			// The first call passes zero capacity to get only the count. The second call fills an
			// array of that size.
			err = Cl.clGetPlatformIDs(0, IntPtr.Zero, out numCount);
			Helper.CheckError(err, "clGetPlatformIDs");
			if (err != (int) Result.SUCCESS)
			{
				return (Result) err;
			}

			// Nothing found?
			if (numCount == 0)
			{
				// Finding no platforms is a success, and the collection is left empty.
				return Result.SUCCESS;
			}

			// Allocate the platform array.
			platforms = new IntPtr[numCount];

			// Actually get the platform IDs.
			err = Cl.clGetPlatformIDs(numCount, platforms, out numCount);
			Helper.CheckError(err, "clGetPlatformIDs");
			if (err != (int) Result.SUCCESS)
			{
				return (Result) err;
			}

			// Build the final array.
			for (i = 0; i < platforms.Length; i++)
			{
				IntPtr platform = platforms[i];
				// Each new Platform finds or creates the shared Extensions entry for its handle.
				outPlatforms.Add(new Platform(platform));
			}

			// All done.
			return Result.SUCCESS;
		}

		/// <summary>
		/// Determines the list of (sub) devices which are associated with the compute
		/// subplatform.
		/// </summary>
		/// <param name="inType">The type of device we're trying to access</param>
		/// <param name="outDevices">A list of output devices which is empty when transmitted.</param>
		/// <returns>An OpenCL error code.</returns>
		public Result GetDevices(DeviceType inType, ICollection<Device> outDevices)
		{
			// clear out the list.
			outDevices.Clear();

			// Get all devices.
			int err, i;
			IntPtr[] devices;
			uint numCount;
			// Uses the same two-step pattern as Get: ask for the count first, then fill an array
			// of that size.
			err = Cl.clGetDeviceIDs(Inner, (ulong) inType, 0, IntPtr.Zero, out numCount);
			Helper.CheckError(err, "clGetDeviceIDs");
			if (err != (int) Result.SUCCESS)
			{
				return (Result) err;
			}

			// Nothing found?
			if (numCount == 0)
			{
				// Finding no devices of the requested type is a success, and the collection is
				// left empty.
				return Result.SUCCESS;
			}

			// Allocate the device array.
			devices = new IntPtr[numCount];

			// Actually get the device IDs.
			err = Cl.clGetDeviceIDs(Inner, (ulong) inType, numCount, devices, out numCount);
			Helper.CheckError(err, "clGetDeviceIDs");
			if (err != (int) Result.SUCCESS)
			{
				return (Result) err;
			}

			// Keeps this wrapper reachable until both native calls that use Inner have returned.
			GC.KeepAlive(this);

			// Build the final array.
			for (i = 0; i < devices.Length; i++)
			{
				IntPtr device = devices[i];
				outDevices.Add(new Device(device));
			}

			// All done.
			return Result.SUCCESS;
		}


		#region Overridden Methods

		/// <summary>
		/// Implementation of retaining an OpenCL object.  Subclasses can override this
		/// rathe than implementing IDisposable and making calls to it.
		/// </summary>
		/// <param name="inObject"></param>
		protected override void Retain(IntPtr inObject) { }

		/// <summary>
		/// Implementation of releasing an OpenCL object.  Subclasses can override thi
		/// rather than implementing IDisposable and making calls to it.
		/// </summary>
		/// <param name="inObject"></param>
		protected override void Release(IntPtr inObject) { }

		#endregion

		#region Private Attributes

		/// <summary>
		/// This setting is static, so it applies to every wrapper in the process.
		/// </summary>
		private static bool throwExceptionOnError = false;
		/// <summary>
		/// Keyed by native platform handle. Entries are added in the Platform constructor and are
		/// not removed anywhere in this class.
		/// </summary>
		private static Dictionary<IntPtr, Extensions> allExtensions = new Dictionary<IntPtr, Extensions>();
		#endregion
	}

	/// <summary>
	/// A class which wraps up discovering all platform extension methods which 
	/// we need to wrap.
	/// </summary>
	internal partial class Extensions
	{
		/// <summary>
		/// An internal constructor which sets up the extension methods
		/// of the given platform.
		/// </summary>
		/// <param name="inPlatform"></param>
		internal Extensions(Platform inPlatform)
		{
			// Set up any extensions.
			SetupExtensions(inPlatform);
		}

		/// <summary>
		/// A public property which allows a user to know if they
		/// support GL sharing.
		/// </summary>
		public bool HasGLShare
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return hasGLShare;
			}
		}

		private bool hasGLShare;
	}
}
