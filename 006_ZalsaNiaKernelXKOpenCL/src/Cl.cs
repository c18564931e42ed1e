/*
 * Declares the P/Invoke surface of the OpenCL wrappers: property keys, native callback signatures
 * and the C entry points, grouped by the object they act on. OpenCL objects are reference counted,
 * so each clCreate* or clRetain* call must be balanced by the matching clRelease*. Query functions
 * follow a two-call pattern: first pass a zero size and a null buffer to learn the needed byte
 * count, then call again with a buffer of that size.
 */
using System;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.XK.OpenCL.Types.Mono;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	/// <summary>
	/// The OpenCL C entry points the wrappers call, imported from the ICD loader. Every function
	/// returns its cl_int error code, or takes it through the last out parameter when it returns a
	/// handle. Handles and size_t values are IntPtr.
	/// </summary>
	public static class Cl
	{
		#region Constants

		/// <summary>
		/// Keys for the zero-terminated key/value properties list that clCreateContext and
		/// clCreateContextFromType take as a pointer; the *_KHR keys belong to the OpenCL/OpenGL
		/// sharing extension and pair with a native GL context or display handle.
		/// </summary>
		public const int CL_CONTEXT_PLATFORM = 0x1084;
		public const int CL_CONTEXT_INTEROP_USER_SYNC = 0x1085;
		public const int CL_GL_CONTEXT_KHR = 0x2008;
		public const int CL_EGL_DISPLAY_KHR = 0x2009;
		public const int CL_GLX_DISPLAY_KHR = 0x200A;
		public const int CL_WGL_HDC_KHR = 0x200B;
		public const int CL_CGL_SHAREGROUP_KHR = 0x200C;

		#endregion

		#region Callbacks

		/// <summary>
		/// Native code calls these through marshalled function pointers, which stay valid only
		/// while the delegate instance is reachable, so whoever passes one must keep a reference
		/// until the driver can no longer call it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		public delegate void CreateContextCallback(IntPtr inErrorInfo, IntPtr inPrivateInfo, IntPtr inPrivateInfoSize, IntPtr inUserData);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		public delegate void BuildProgramCallback(IntPtr inProgram, IntPtr inUserData);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		public delegate void EventCallback(IntPtr inEvent, int inCommandExecStatus, IntPtr inUserData);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		public delegate void MemObjectDestructorCallback(IntPtr inMemObject, IntPtr inUserData);

		#endregion

		#region Platforms and devices

		/// <summary>
		/// Passing num_entries 0 and IntPtr.Zero only returns the platform count, which then sizes
		/// the array for the overload below.
		/// </summary>
		[DllImport(Library.Name)]
		internal static extern int clGetPlatformIDs(uint num_entries, IntPtr platforms, out uint num_platforms);

		[DllImport(Library.Name)]
		internal static extern int clGetPlatformIDs(uint num_entries, [Out] IntPtr[] platforms, out uint num_platforms);

		[DllImport(Library.Name)]
		internal static extern int clGetPlatformInfo(IntPtr platform, uint param_name, IntPtr param_value_size, IntPtr param_value, out IntPtr param_value_size_ret);

		[DllImport(Library.Name)]
		internal static extern int clGetDeviceIDs(IntPtr platform, ulong device_type, uint num_entries, IntPtr devices, out uint num_devices);

		[DllImport(Library.Name)]
		internal static extern int clGetDeviceIDs(IntPtr platform, ulong device_type, uint num_entries, [Out] IntPtr[] devices, out uint num_devices);

		[DllImport(Library.Name)]
		internal static extern int clGetDeviceInfo(IntPtr device, uint param_name, IntPtr param_value_size, IntPtr param_value, out IntPtr param_value_size_ret);

		/// <summary>
		/// func_name is marshalled as an ANSI C string; the result is a raw function pointer,
		/// IntPtr.Zero when the platform does not provide that function.
		/// </summary>
		[DllImport(Library.Name)]
		internal static extern IntPtr clGetExtensionFunctionAddressForPlatform(IntPtr platform, string func_name);

		#endregion

		#region Contexts and queues

		/// <summary>
		/// properties points to the zero-terminated list keyed by the constants above and may be
		/// IntPtr.Zero; errcode_ret carries the failure when the returned handle is IntPtr.Zero.
		/// </summary>
		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateContext(IntPtr properties, uint num_devices, IntPtr devices, CreateContextCallback pfn_notify, IntPtr user_data, out int errcode_ret);

		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateContextFromType(IntPtr properties, ulong device_type, CreateContextCallback pfn_notify, IntPtr user_data, out int errcode_ret);

		[DllImport(Library.Name)]
		internal static extern int clRetainContext(IntPtr context);

		[DllImport(Library.Name)]
		internal static extern int clReleaseContext(IntPtr context);

		[DllImport(Library.Name)]
		internal static extern int clGetContextInfo(IntPtr context, uint param_name, IntPtr param_value_size, IntPtr param_value, out IntPtr param_value_size_ret);

		/// <summary>
		/// properties is a zero-terminated list of 64-bit key/value pairs, so an array holding a
		/// single 0 means no properties.
		/// </summary>
		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateCommandQueueWithProperties(IntPtr context, IntPtr device, ulong[] properties, out int errcode_ret);

		[DllImport(Library.Name)]
		internal static extern int clRetainCommandQueue(IntPtr command_queue);

		[DllImport(Library.Name)]
		internal static extern int clReleaseCommandQueue(IntPtr command_queue);

		[DllImport(Library.Name)]
		internal static extern int clGetCommandQueueInfo(IntPtr command_queue, uint param_name, IntPtr param_value_size, IntPtr param_value, out IntPtr param_value_size_ret);

		#endregion

		#region Programs and kernels

		/// <summary>
		/// Each string becomes an ANSI char*; a null lengths array tells OpenCL the strings are
		/// null-terminated.
		/// </summary>
		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateProgramWithSource(IntPtr context, uint count, string[] strings, IntPtr[] lengths, out int errcode_ret);

		/// <summary>
		/// With pfn_notify null the call blocks until the build ends; otherwise it may return early
		/// and the callback reports completion, so the delegate must stay alive until then.
		/// </summary>
		[DllImport(Library.Name)]
		internal static extern int clBuildProgram(IntPtr program, uint num_devices, IntPtr device_list, string options, BuildProgramCallback pfn_notify, IntPtr user_data);

		[DllImport(Library.Name)]
		internal static extern int clGetProgramBuildInfo(IntPtr program, IntPtr device, uint param_name, IntPtr param_value_size, IntPtr param_value, out IntPtr param_value_size_ret);

		[DllImport(Library.Name)]
		internal static extern int clRetainProgram(IntPtr program);

		[DllImport(Library.Name)]
		internal static extern int clReleaseProgram(IntPtr program);

		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateKernel(IntPtr program, string kernel_name, out int errcode_ret);

		/// <summary>
		/// The arg_size bytes at arg_value are copied during the call; for a buffer argument they
		/// are the handle itself with size IntPtr.Size, and for local memory arg_value is
		/// IntPtr.Zero with the byte count in arg_size.
		/// </summary>
		[DllImport(Library.Name)]
		internal static extern int clSetKernelArg(IntPtr kernel, uint arg_index, IntPtr arg_size, IntPtr arg_value);

		[DllImport(Library.Name)]
		internal static extern int clRetainKernel(IntPtr kernel);

		[DllImport(Library.Name)]
		internal static extern int clReleaseKernel(IntPtr kernel);

		#endregion

		#region Memory objects and samplers

		/// <summary>
		/// host_ptr is only read when flags include the use- or copy-host-pointer flag, and must
		/// then be non-null; size is in bytes.
		/// </summary>
		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateBuffer(IntPtr context, ulong flags, IntPtr size, IntPtr host_ptr, out int errcode_ret);

		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateSubBuffer(IntPtr buffer, ulong flags, uint buffer_create_type, IntPtr buffer_create_info, out int errcode_ret);

		/// <summary>
		/// The ref parameters pass pointers to the managed structs, so their field layout must
		/// match cl_image_format and cl_image_desc; clCreateImage2D below is the pre-1.2 form of
		/// the same call.
		/// </summary>
		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateImage(IntPtr context, ulong flags, ref ImageFormat image_format, ref ImageDescription image_desc, IntPtr host_ptr, out int errcode_ret);

		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateImage2D(IntPtr context, ulong flags, ref ImageFormat image_format, IntPtr image_width, IntPtr image_height, IntPtr image_row_pitch, IntPtr host_ptr, out int errcode_ret);

		[DllImport(Library.Name)]
		internal static extern int clGetMemObjectInfo(IntPtr memobj, uint param_name, IntPtr param_value_size, IntPtr param_value, out IntPtr param_value_size_ret);

		[DllImport(Library.Name)]
		internal static extern int clGetImageInfo(IntPtr image, uint param_name, IntPtr param_value_size, IntPtr param_value, out IntPtr param_value_size_ret);

		[DllImport(Library.Name)]
		internal static extern int clRetainMemObject(IntPtr memobj);

		[DllImport(Library.Name)]
		internal static extern int clReleaseMemObject(IntPtr memobj);

		[DllImport(Library.Name)]
		internal static extern int clSetMemObjectDestructorCallback(IntPtr memobj, MemObjectDestructorCallback pfn_notify, IntPtr user_data);

		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateSampler(IntPtr context, uint normalized_coords, uint addressing_mode, uint filter_mode, out int errcode_ret);

		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateSamplerWithProperties(IntPtr context, ulong[] sampler_properties, out int errcode_ret);

		[DllImport(Library.Name)]
		internal static extern int clRetainSampler(IntPtr sampler);

		[DllImport(Library.Name)]
		internal static extern int clReleaseSampler(IntPtr sampler);

		#endregion

		#region Events

		[DllImport(Library.Name)]
		internal static extern IntPtr clCreateUserEvent(IntPtr context, out int errcode_ret);

		/// <summary>
		/// execution_status is CL_COMPLETE or a negative error code, and can be set only once per
		/// user event.
		/// </summary>
		[DllImport(Library.Name)]
		internal static extern int clSetUserEventStatus(IntPtr @event, int execution_status);

		[DllImport(Library.Name)]
		internal static extern int clSetEventCallback(IntPtr @event, int command_exec_callback_type, EventCallback pfn_notify, IntPtr user_data);

		[DllImport(Library.Name)]
		internal static extern int clRetainEvent(IntPtr @event);

		[DllImport(Library.Name)]
		internal static extern int clReleaseEvent(IntPtr @event);

		#endregion
	}
}
