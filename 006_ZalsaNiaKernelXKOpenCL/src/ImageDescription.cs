using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	/// <summary>
	/// The image description the image create call reads (cl_image_desc); the field order and
	/// types must match the native structure.
	/// </summary>
	internal struct ImageDescription
	{
		public MemObjectType image_type;
		public IntPtr image_width;
		public IntPtr image_height;
		public IntPtr image_depth;
		public IntPtr image_array_size;
		public IntPtr image_row_pitch;
		public IntPtr image_slice_pitch;
		public uint num_mip_levels;
		public uint num_samples;
		public IntPtr buffer;
	}
}
