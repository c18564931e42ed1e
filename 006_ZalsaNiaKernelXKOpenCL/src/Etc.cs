namespace ZalsaNia.Kernel.XK.OpenCL
{

	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using ZalsaNia.Kernel.XK.OpenCL.Types.Mono;

	/// <summary>
	/// A number of immutable classes that represent canonical OpenCL structures
	/// and fields.
	/// There are no *Info classes or structures, because the special GetInfo 
	/// method takes care of directly populating real managed lists Note also 
	/// that each of these classes is always passed by value, in order to avoid
	/// aliasing effects.
	/// </summary>
	public sealed class ContextProperties
	{
		/// <summary>
		/// Keys are IntPtr so they fit the pointer-sized key/value property list the runtime reads;
		/// Helper.BuildContextPropertyArray builds that list from these keys and their values.
		/// </summary>
		public static readonly IntPtr CONTEXT_PLATFORM               = new IntPtr(Cl.CL_CONTEXT_PLATFORM);					
		/// <summary>
		/// Keys marked with PlatformVersion(12) need a version 1.2 platform, on the same 10/11/12
		/// scale that Context.PlatformVersion reports.
		/// </summary>
		[PlatformVersion(12)]
		public static readonly IntPtr CONTEXT_INTEROP_USER_SYNC      = new IntPtr(Cl.CL_CONTEXT_INTEROP_USER_SYNC);							
		[PlatformVersion(12)]
		public static readonly IntPtr CONTEXT_MEMORY_INITIALIZE_KHR  = new IntPtr(0x200E);						
		[PlatformVersion(12)]
		public static readonly IntPtr CONTEXT_TERMINATE_KHR          = new IntPtr(0x2010);								
		///<summary>
		/// cl_khr_gl_sharing extension prototypes 
		/// </summary>
		public static readonly IntPtr GL_CONTEXT_KHR                 = new IntPtr(Cl.CL_GL_CONTEXT_KHR);									
		public static readonly IntPtr EGL_DISPLAY_KHR                = new IntPtr(Cl.CL_EGL_DISPLAY_KHR);									
		public static readonly IntPtr GLX_DISPLAY_KHR                = new IntPtr(Cl.CL_GLX_DISPLAY_KHR);									
		public static readonly IntPtr WGL_HDC_KHR                    = new IntPtr(Cl.CL_WGL_HDC_KHR);									
		public static readonly IntPtr CGL_SHAREGROUP_KHR             = new IntPtr(Cl.CL_CGL_SHAREGROUP_KHR);									

	}


	[DebuggerDisplay("({image_channel_order},{image_channel_data_type})")]
	public struct ImageFormat
	{
		/// <summary>
		/// The field order and types must match the runtime's image format structure, so reordering
		/// these fields would break calls that receive it.
		/// </summary>
		public ChannelOrder       image_channel_order;	
		public ChannelType        image_channel_data_type;	

		public ImageFormat(ChannelOrder inChannelOrder, ChannelType inChannelType)
		{
			image_channel_order = inChannelOrder;	
			image_channel_data_type = inChannelType;	
		}	
	}

	[DebuggerDisplay("({origin},{size})")]
	public struct BufferRegion
	{
		/// <summary>
		/// Origin and size are byte values held as IntPtr so they match the native size_t width in
		/// both 32 and 64 bit processes.
		/// </summary>
		public IntPtr origin;
		public IntPtr size;

		public BufferRegion(IntPtr origin, IntPtr size)
		{
			this.origin = origin;
			this.size = size;
		}
	}

	public struct Binary
	{
		public IntPtr ptr;
		public IntPtr size;

		public Binary(IntPtr ptr, IntPtr size)
		{
			this.ptr = ptr;
			this.size = size;
		}
	}

	/// <summary>
	/// Two wrappers count as equal when they hold the same native handle, so separate managed
	/// wrappers of one runtime object act as one key in sets and dictionaries.
	/// </summary>
	public class WrapperEqualityComparer : IEqualityComparer<Wrapper>
	{
		public static readonly WrapperEqualityComparer Default = new WrapperEqualityComparer();

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool Equals(Wrapper inObj1, Wrapper inObj2)
		{
			return inObj1.Inner == inObj2.Inner;
		}

		public virtual int GetHashCode(Wrapper inObj)
		{
			return inObj.Inner.GetHashCode();
		}
	}


}
