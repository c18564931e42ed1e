/*
 * Wraps an OpenCL status code in a value type so results compare by code and print by name. The
 * casts convert both ways without checking, so any int, named or not, becomes a Result and comes
 * back unchanged. Equality, both == overloads and the hash all rest on the single code field, so
 * two Results are equal exactly when their codes are.
 */
using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	/// <summary>
	/// The error code an OpenCL call returns (cl_int): 0 is success, failures are negative. It
	/// converts to and from int with a cast; the CL_* constants are the codes as int, so they also
	/// serve as case labels where the code is held as an int.
	/// </summary>
	[Serializable]
	public struct Result : IEquatable<Result>
	{
		/// <summary>
		/// A default Result also holds code 0, so it equals SUCCESS.
		/// </summary>
		public static readonly Result SUCCESS = new Result(CL_SUCCESS);
		/// <summary>
		/// Success is a second name for the same value.
		/// </summary>
		public static readonly Result Success = SUCCESS;

		public const int CL_SUCCESS = 0;
		public const int CL_DEVICE_NOT_FOUND = -1;
		public const int CL_DEVICE_NOT_AVAILABLE = -2;
		public const int CL_COMPILER_NOT_AVAILABLE = -3;
		public const int CL_MEM_OBJECT_ALLOCATION_FAILURE = -4;
		public const int CL_OUT_OF_RESOURCES = -5;
		public const int CL_OUT_OF_HOST_MEMORY = -6;
		public const int CL_PROFILING_INFO_NOT_AVAILABLE = -7;
		public const int CL_MEM_COPY_OVERLAP = -8;
		public const int CL_IMAGE_FORMAT_MISMATCH = -9;
		public const int CL_IMAGE_FORMAT_NOT_SUPPORTED = -10;
		public const int CL_BUILD_PROGRAM_FAILURE = -11;
		public const int CL_MAP_FAILURE = -12;
		public const int CL_MISALIGNED_SUB_BUFFER_OFFSET = -13;
		public const int CL_EXEC_STATUS_ERROR_FOR_EVENTS_IN_WAIT_LIST = -14;
		public const int CL_COMPILE_PROGRAM_FAILURE = -15;
		public const int CL_LINKER_NOT_AVAILABLE = -16;
		public const int CL_LINK_PROGRAM_FAILURE = -17;
		public const int CL_DEVICE_PARTITION_FAILED = -18;
		public const int CL_KERNEL_ARG_INFO_NOT_AVAILABLE = -19;
		/// <summary>
		/// The core codes skip -20 to -29; the INVALID_ codes start at -30.
		/// </summary>
		public const int CL_INVALID_VALUE = -30;
		public const int CL_INVALID_DEVICE_TYPE = -31;
		public const int CL_INVALID_PLATFORM = -32;
		public const int CL_INVALID_DEVICE = -33;
		public const int CL_INVALID_CONTEXT = -34;
		public const int CL_INVALID_QUEUE_PROPERTIES = -35;
		public const int CL_INVALID_COMMAND_QUEUE = -36;
		public const int CL_INVALID_HOST_PTR = -37;
		public const int CL_INVALID_MEM_OBJECT = -38;
		public const int CL_INVALID_IMAGE_FORMAT_DESCRIPTOR = -39;
		public const int CL_INVALID_IMAGE_SIZE = -40;
		public const int CL_INVALID_SAMPLER = -41;
		public const int CL_INVALID_BINARY = -42;
		public const int CL_INVALID_BUILD_OPTIONS = -43;
		public const int CL_INVALID_PROGRAM = -44;
		public const int CL_INVALID_PROGRAM_EXECUTABLE = -45;
		public const int CL_INVALID_KERNEL_NAME = -46;
		public const int CL_INVALID_KERNEL_DEFINITION = -47;
		public const int CL_INVALID_KERNEL = -48;
		public const int CL_INVALID_ARG_INDEX = -49;
		public const int CL_INVALID_ARG_VALUE = -50;
		public const int CL_INVALID_ARG_SIZE = -51;
		public const int CL_INVALID_KERNEL_ARGS = -52;
		public const int CL_INVALID_WORK_DIMENSION = -53;
		public const int CL_INVALID_WORK_GROUP_SIZE = -54;
		public const int CL_INVALID_WORK_ITEM_SIZE = -55;
		public const int CL_INVALID_GLOBAL_OFFSET = -56;
		public const int CL_INVALID_EVENT_WAIT_LIST = -57;
		public const int CL_INVALID_EVENT = -58;
		public const int CL_INVALID_OPERATION = -59;
		public const int CL_INVALID_GL_OBJECT = -60;
		public const int CL_INVALID_BUFFER_SIZE = -61;
		public const int CL_INVALID_MIP_LEVEL = -62;
		public const int CL_INVALID_GLOBAL_WORK_SIZE = -63;
		public const int CL_INVALID_PROPERTY = -64;
		public const int CL_INVALID_IMAGE_DESCRIPTOR = -65;
		public const int CL_INVALID_COMPILER_OPTIONS = -66;
		public const int CL_INVALID_LINKER_OPTIONS = -67;
		public const int CL_INVALID_DEVICE_PARTITION_COUNT = -68;
		/// <summary>
		/// The KHR and EXT codes come from extensions and lie far below the core range, from -1000
		/// downward.
		/// </summary>
		public const int CL_INVALID_GL_SHAREGROUP_REFERENCE_KHR = -1000;
		public const int CL_PLATFORM_NOT_FOUND_KHR = -1001;
		public const int CL_DEVICE_PARTITION_FAILED_EXT = -1057;
		public const int CL_INVALID_PARTITION_COUNT_EXT = -1058;
		public const int CL_INVALID_PARTITION_NAME_EXT = -1059;

		private readonly int code;

		private Result(int inCode)
		{
			code = inCode;
		}

		/// <summary>
		/// There is no range check: (Result)-5 holds the code of CL_OUT_OF_RESOURCES, and
		/// (Result)-20, which has no constant here, still converts.
		/// </summary>
		public static explicit operator Result(int inCode)
		{
			return new Result(inCode);
		}

		public static explicit operator int(Result inResult)
		{
			return inResult.code;
		}

		public static bool operator ==(Result inLeft, Result inRight)
		{
			return inLeft.code == inRight.code;
		}

		public static bool operator !=(Result inLeft, Result inRight)
		{
			return inLeft.code != inRight.code;
		}

		/// <summary>
		/// Lets a Result be compared with a CL_* constant without a cast. This overload covers only
		/// a Result on the left.
		/// </summary>
		public static bool operator ==(Result inLeft, int inRight)
		{
			return inLeft.code == inRight;
		}

		public static bool operator !=(Result inLeft, int inRight)
		{
			return inLeft.code != inRight;
		}

		public bool Equals(Result inOther)
		{
			return code == inOther.code;
		}

		public override bool Equals(object inOther)
		{
			// A boxed int is not a Result, so Equals(object) returns false for it even where ==
			// with the same int would be true.
			return inOther is Result && Equals((Result)inOther);
		}

		public override int GetHashCode()
		{
			// The code itself serves as the hash, which keeps it consistent with Equals.
			return code;
		}

		/// <summary>
		/// The name of the code as in the standard's headers (CL_BUILD_PROGRAM_FAILURE), or the
		/// number for a code without a name.
		/// </summary>
		public override string ToString()
		{
			// An empty label means no name is known. The decimal code is then printed instead, so
			// a code without a label prints as, for example, "-20".
			string lLabel = Helper.GetErrorText(code);
			return lLabel.Length > 0 ? lLabel : code.ToString();
		}
	}
}
