/*
 * Holds the message strings and small static helpers that the OpenCL wrapper classes share. The
 * named constants hold the text attached to a failed call, and most of them are the exact OpenCL
 * function name. CheckError turns a non-success status code into an OpenCLErrorException that
 * carries that text and a symbolic label from GetErrorLabel, but only while
 * Platform.ThrowExceptionOnError is set. FreeHandles releases a list of GCHandles in bulk and
 * empties the list. The private GetTypeSize measures value types as they would be laid out for
 * native code. The class is abstract, so it is not instantiated directly and is used through its
 * static members.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Common functions used by the wrapper classes.
    /// </summary>
    internal abstract partial class Helper
    {
        /// <summary>
        /// Each constant is the message for one kind of failing operation. Most are exactly the
        /// OpenCL API function name, so an error report names the native call that returned the
        /// code.
        /// </summary>
        internal const string __GET_DEVICE_INFO_ERR = "clGetDeviceInfo";
        internal const string __GET_PLATFORM_INFO_ERR = "clGetPlatformInfo";
        internal const string __GET_DEVICE_IDS_ERR = "clGetDeviceIDs";
        internal const string __GET_PLATFORM_IDS_ERR = "clGetPlatformIDs";
        internal const string __GET_CONTEXT_INFO_ERR = "clGetContextInfo";
        internal const string __GET_EVENT_INFO_ERR = "clGetEventInfo";
        internal const string __GET_EVENT_PROFILING_INFO_ERR = "clGetEventProfilingInfo";
        internal const string __GET_MEM_OBJECT_INFO_ERR = "clGetMemObjectInfo";
        internal const string __GET_IMAGE_INFO_ERR = "clGetImageInfo";
        internal const string __GET_SAMPLER_INFO_ERR = "clGetSamplerInfo";
        internal const string __GET_KERNEL_INFO_ERR = "clGetKernelInfo";
        internal const string __GET_KERNEL_ARG_INFO_ERR = "clGetKernelArgInfo";
        internal const string __GET_KERNEL_WORK_GROUP_INFO_ERR = "clGetKernelWorkGroupInfo";
        internal const string __GET_PROGRAM_INFO_ERR = "clGetProgramInfo";
        internal const string __GET_PROGRAM_BUILD_INFO_ERR = "clGetProgramBuildInfo";
        internal const string __GET_COMMAND_QUEUE_INFO_ERR = "clGetCommandQueueInfo";
        internal const string __GET_PIPE_INFO_ERR = "clGetPipeInfo";
        internal const string __CREATE_CONTEXT_ERR = "clCreateContext";
        internal const string __CREATE_CONTEXT_FROM_TYPE_ERR = "clCreateContextFromType";
        internal const string __GET_SUPPORTED_IMAGE_FORMATS_ERR =
            "clGetSupportedImageFormats";
        internal const string __CREATE_BUFFER_ERR = "clCreateBuffer";
        internal const string __CREATE_PIPE_ERR = "clCreatePipe";
        /// <summary>
        /// Unlike its neighbours this is not an OpenCL C API function name but a C++-style
        /// qualified name.
        /// </summary>
        internal const string __COPY_ERR = "cl::copy";
        internal const string __CREATE_SUBBUFFER_ERR = "clCreateSubBuffer";
        internal const string __CREATE_GL_BUFFER_ERR = "clCreateFromGLBuffer";
        internal const string __CREATE_GL_RENDER_BUFFER_ERR = "clCreateFromGLBuffer";
        internal const string __GET_GL_OBJECT_INFO_ERR = "clGetGLObjectInfo";
        internal const string __GET_GL_TEXTURE_INFO_ERR = "clGetGLTextureInfo";
        internal const string __CREATE_IMAGE_ERR = "clCreateImage";
        internal const string __CREATE_GL_TEXTURE_ERR = "clCreateFromGLTexture";
        /// <summary>
        /// A plain description rather than a function name, like the retain/release and
        /// vector-capacity messages below.
        /// </summary>
        internal const string __IMAGE_DIMENSION_ERR = "Incorrect image dimensions";
        internal const string __CREATE_SAMPLER_ERR = "clCreateSampler";
        internal const string __CREATE_SAMPLER_WITH_PROPERTIES_ERR =
            "clCreateSamplerWithProperties";
        internal const string __SET_MEM_OBJECT_DESTRUCTOR_CALLBACK_ERR =
            "clSetMemObjectDestructorCallback";
        internal const string __CREATE_USER_EVENT_ERR = "clCreateUserEvent";
        internal const string __SET_USER_EVENT_STATUS_ERR = "clSetUserEventStatus";
        internal const string __SET_EVENT_CALLBACK_ERR = "clSetEventCallback";
        internal const string __WAIT_FOR_EVENTS_ERR = "clWaitForEvents";
        internal const string __CREATE_KERNEL_ERR = "clCreateKernel";
        internal const string __SET_KERNEL_ARGS_ERR = "clSetKernelArg";
        internal const string __CREATE_PROGRAM_WITH_SOURCE_ERR =
            "clCreateProgramWithSource";
        internal const string __CREATE_PROGRAM_WITH_BINARY_ERR =
            "clCreateProgramWithBinary";
        internal const string __CREATE_PROGRAM_WITH_BUILT_IN_KERNELS_ERR =
            "clCreateProgramWithBuiltInKernels";
        internal const string __BUILD_PROGRAM_ERR = "clBuildProgram";
        internal const string __COMPILE_PROGRAM_ERR = "clCompileProgram";
        internal const string __LINK_PROGRAM_ERR = "clLinkProgram";
        internal const string __SET_PRINTF_CALLBACK_ERR = "clSetPrintfCallback";
        internal const string __CREATE_KERNELS_IN_PROGRAM_ERR =
            "clCreateKernelsInProgram";
        internal const string __CREATE_COMMAND_QUEUE_ERR = "clCreateCommandQueue";
        internal const string __CREATE_COMMAND_QUEUE_WITH_PROPERTIES_ERR =
            "clCreateCommandQueueWithProperties";
        internal const string __SET_COMMAND_QUEUE_PROPERTY_ERR =
            "clSetCommandQueueProperty";
        internal const string __ENQUEUE_READ_BUFFER_ERR = "clEnqueueReadBuffer";
        internal const string __ENQUEUE_READ_BUFFER_RECT_ERR = "clEnqueueReadBufferRect";
        internal const string __ENQUEUE_WRITE_BUFFER_ERR = "clEnqueueWriteBuffer";
        internal const string __ENQUEUE_WRITE_BUFFER_RECT_ERR =
            "clEnqueueWriteBufferRect";
        internal const string __ENQUEUE_COPY_BUFFER_ERR = "clEnqueueCopyBuffer";
        internal const string __ENQUEUE_COPY_BUFFER_RECT_ERR = "clEnqueueCopyBufferRect";
        internal const string __ENQUEUE_FILL_BUFFER_ERR = "clEnqueueFillBuffer";
        internal const string __ENQUEUE_READ_IMAGE_ERR = "clEnqueueReadImage";
        internal const string __ENQUEUE_WRITE_IMAGE_ERR = "clEnqueueWriteImage";
        internal const string __ENQUEUE_COPY_IMAGE_ERR = "clEnqueueCopyImage";
        internal const string __ENQUEUE_FILL_IMAGE_ERR = "clEnqueueFillImage";
        internal const string __ENQUEUE_COPY_IMAGE_TO_BUFFER_ERR =
            "clEnqueueCopyImageToBuffer";
        internal const string __ENQUEUE_COPY_BUFFER_TO_IMAGE_ERR =
            "clEnqueueCopyBufferToImage";
        internal const string __ENQUEUE_MAP_BUFFER_ERR = "clEnqueueMapBuffer";
        internal const string __ENQUEUE_MAP_IMAGE_ERR = "clEnqueueMapImage";
        internal const string __ENQUEUE_UNMAP_MEM_OBJECT_ERR = "clEnqueueUnmapMemObject";
        internal const string __ENQUEUE_NDRANGE_KERNEL_ERR = "clEnqueueNDRangeKernel";
        internal const string __ENQUEUE_TASK_ERR = "clEnqueueTask";
        internal const string __ENQUEUE_NATIVE_KERNEL = "clEnqueueNativeKernel";
        internal const string __ENQUEUE_MIGRATE_MEM_OBJECTS_ERR =
            "clEnqueueMigrateMemObjects";
        internal const string __ENQUEUE_BARRIER_WITH_WAIT_LIST_ERR =
            "clEnqueueBarrierWithWaitList";
        internal const string __ENQUEUE_ACQUIRE_GL_ERR = "clEnqueueAcquireGLObjects";
        internal const string __ENQUEUE_RELEASE_GL_ERR = "clEnqueueReleaseGLObjects";
        internal const string __RETAIN_ERR = "Retain Object";
        internal const string __RELEASE_ERR = "Release Object";
        internal const string __RETAIN_COMMAND_QUEUE_ERR = "clRetainCommandQueue";
        internal const string __RELEASE_COMMAND_QUEUE_ERR = "clReleaseCommandQueue";
        internal const string __RETAIN_CONTEXT_ERR = "clRetainContext";
        internal const string __RELEASE_CONTEXT_ERR = "clReleaseContext";
        internal const string __RETAIN_EVENT_ERR = "clRetainEvent";
        internal const string __RELEASE_EVENT_ERR = "clReleaseEvent";
        internal const string __RETAIN_KERNEL_ERR = "clRetainKernel";
        internal const string __RELEASE_KERNEL_ERR = "clReleaseKernel";
        internal const string __RETAIN_MEM_OBJECT_ERR = "clRetainMemObject";
        internal const string __RELEASE_MEM_OBJECT_ERR = "clReleaseMemObject";
        internal const string __RETAIN_PROGRAM_ERR = "clRetainProgram";
        internal const string __RELEASE_PROGRAM_ERR = "clReleaseProgram";
        internal const string __RETAIN_SAMPLER_ERR = "clRetainSampler";
        internal const string __RELEASE_SAMPLER_ERR = "clReleaseSampler";
        internal const string __FLUSH_ERR = "clFlush";
        internal const string __FINISH_ERR = "clFinish";
        internal const string __VECTOR_CAPACITY_ERR = "Vector capacity error";

        /// <summary>
        /// The last group covers clCreateSubDevices and calls superseded in later OpenCL versions,
        /// such as clCreateImage2D, clCreateImage3D and clEnqueueMarker. It also covers KHR
        /// extension entry points.
        /// </summary>
        internal const string __CREATE_SUB_DEVICES = "clCreateSubDevices";
        internal const string __ENQUEUE_MARKER_ERR = "clEnqueueMarker";
        internal const string __ENQUEUE_MARKER_WITH_WAIT_LIST_ERR =
            "clEnqueueMarkerWithWaitList";
        internal const string __ENQUEUE_WAIT_FOR_EVENTS_ERR = "clEnqueueWaitForEvents";
        internal const string __ENQUEUE_BARRIER_ERR = "clEnqueueBarrier";
        internal const string __UNLOAD_COMPILER_ERR = "clUnloadCompiler";
        internal const string __CREATE_GL_TEXTURE_2D_ERR = "clCreateFromGLTexture2D";
        internal const string __CREATE_GL_TEXTURE_3D_ERR = "clCreateFromGLTexture3D";
        internal const string __CREATE_GL_RENDERBUFFER_ERR = "clCreateFromGLRenderbuffer";
        internal const string __CREATE_IMAGE2D_ERR = "clCreateImage2D";
        internal const string __CREATE_IMAGE3D_ERR = "clCreateImage3D";
        internal const string __TERMINATE_CONTEXT_KHR_ERR = "clTerminateContextKHR";
        internal const string __CREATE_EVENT_FROM_GL_KHR_ERR = "clCreateEventFromGLsyncKHR";
        internal const string __GET_GL_CONTEXT_INFO_KHR_ERR = "clGetGLContextInfoKHR";

        /// <summary>
        /// Free GCHandles in a vector IN PLACE Clear
        /// </summary>
        /// <param name="ioHandles"> input GCHandle vector</param>
        internal static void FreeHandles(List<GCHandle> ioHandles)
        {

            // A null list is accepted; nothing is freed and no exception is thrown.
            if (ioHandles != null)
            {
                foreach (GCHandle toRelease in ioHandles)
                {
                    // GCHandle is a struct, so the loop variable is a copy, yet Free still
                    // releases the underlying handle it refers to. If an entry was never
                    // allocated, Free throws InvalidOperationException, the loop stops, and the
                    // list is left uncleared.
                    toRelease.Free();
                }
                // Clearing is needed because the list still holds copies of the handle values just
                // released. A later pass over the same list would call Free on handles that are no
                // longer allocated.
                ioHandles.Clear();
            }
        }

        /// <summary>
        /// Copy object to pointer
        /// </summary>
        /// <param name="inObjectData">The in object data to copy</param>
        /// <param name="inPointer">The in pointer to target</param>
        internal static void CopyObjectDataToPointer(object inObjectData, IntPtr inPointer)
        {
            // All the work is passed to ExecuteObjectData, with CopyData as the operation and
            // inPointer handed through. No argument is checked here, so a null object or
            // IntPtr.Zero reaches that call unchanged.
            ExecuteObjectData<int, IntPtr>(inObjectData, CopyData, inPointer);
        }

        /// <summary>
        /// Takes a native status code and the message constant for the call that produced it, for
        /// example CheckError(err, __CREATE_BUFFER_ERR).
        /// </summary>
        internal static void CheckError(int inError, string inMsg)
        {
            // Both conditions must hold to throw. With ThrowExceptionOnError off, a failing code
            // returns silently and the caller has to inspect inError itself. CL_SUCCESS never
            // throws, whatever the switch says.
            if (inError != Result.CL_SUCCESS && Platform.ThrowExceptionOnError)
            {
                // Example: Result.CL_INVALID_VALUE yields the label "CL_INVALID_VALUE". A code
                // missing from the table yields an empty label, but the exception is still thrown
                // with the numeric code and inMsg.
                string error = GetErrorLabel(inError);
                throw new OpenCLErrorException(inError, error, inMsg);
            }
        }

        /// <summary>
        /// Computes size of type
        /// </summary>
        /// <param name="inType">input type</param>
        /// <returns>size of type</returns>
        /// <exception cref="InvalidOperationException">if type isn't value type</exception>
        private static int GetTypeSize(Type inType)
        {
            // Only value types are measured; any class, interface or array type throws an
            // InvalidOperationException with no message.
            if (!inType.IsValueType)
            {
                throw new InvalidOperationException();
            }
            if (inType.IsEnum)
            {
                // Enums are measured through their underlying integral type. For example, an enum
                // declared as byte gives 1 and a default int-backed enum gives 4.
                inType = Enum.GetUnderlyingType(inType);
            }
            // Marshal.SizeOf gives the unmanaged size, which can differ from the managed one; for
            // example, bool marshals as 4 bytes.
            return Marshal.SizeOf(inType);
        }

        /// <summary>
        /// Computes label of Error
        /// </summary>
        /// <param name="inError">input error code</param>
        /// <returns>label string</returns>
        private static string GetErrorLabel(int inError)
        {
            // Maps a status code to the name of its Result constant, and in every listed case the
            // label text is exactly that constant's name.
            switch (inError)
            {
                case Result.CL_SUCCESS:
                    return "CL_SUCCESS";
                case Result.CL_DEVICE_NOT_FOUND:
                    return "CL_DEVICE_NOT_FOUND";
                case Result.CL_DEVICE_NOT_AVAILABLE:
                    return "CL_DEVICE_NOT_AVAILABLE";
                case Result.CL_COMPILER_NOT_AVAILABLE:
                    return "CL_COMPILER_NOT_AVAILABLE";
                case Result.CL_MEM_OBJECT_ALLOCATION_FAILURE:
                    return "CL_MEM_OBJECT_ALLOCATION_FAILURE";
                case Result.CL_OUT_OF_RESOURCES:
                    return "CL_OUT_OF_RESOURCES";
                case Result.CL_OUT_OF_HOST_MEMORY:
                    return "CL_OUT_OF_HOST_MEMORY";
                case Result.CL_PROFILING_INFO_NOT_AVAILABLE:
                    return "CL_PROFILING_INFO_NOT_AVAILABLE";
                case Result.CL_MEM_COPY_OVERLAP:
                    return "CL_MEM_COPY_OVERLAP";
                case Result.CL_IMAGE_FORMAT_MISMATCH:
                    return "CL_IMAGE_FORMAT_MISMATCH";
                case Result.CL_IMAGE_FORMAT_NOT_SUPPORTED:
                    return "CL_IMAGE_FORMAT_NOT_SUPPORTED";
                case Result.CL_BUILD_PROGRAM_FAILURE:
                    return "CL_BUILD_PROGRAM_FAILURE";
                case Result.CL_MAP_FAILURE:
                    return "CL_MAP_FAILURE";
                case Result.CL_MISALIGNED_SUB_BUFFER_OFFSET:
                    return "CL_MISALIGNED_SUB_BUFFER_OFFSET";
                case Result.CL_EXEC_STATUS_ERROR_FOR_EVENTS_IN_WAIT_LIST:
                    return "CL_EXEC_STATUS_ERROR_FOR_EVENTS_IN_WAIT_LIST";
                case Result.CL_COMPILE_PROGRAM_FAILURE:
                    return "CL_COMPILE_PROGRAM_FAILURE";
                case Result.CL_LINKER_NOT_AVAILABLE:
                    return "CL_LINKER_NOT_AVAILABLE";
                case Result.CL_LINK_PROGRAM_FAILURE:
                    return "CL_LINK_PROGRAM_FAILURE";
                case Result.CL_DEVICE_PARTITION_FAILED:
                    return "CL_DEVICE_PARTITION_FAILED";
                case Result.CL_KERNEL_ARG_INFO_NOT_AVAILABLE:
                    return "CL_KERNEL_ARG_INFO_NOT_AVAILABLE";

                // Codes for invalid arguments, invalid objects and invalid state follow, labelled
                // the same way.
                case Result.CL_INVALID_VALUE:
                    return "CL_INVALID_VALUE";
                case Result.CL_INVALID_DEVICE_TYPE:
                    return "CL_INVALID_DEVICE_TYPE";
                case Result.CL_INVALID_PLATFORM:
                    return "CL_INVALID_PLATFORM";
                case Result.CL_INVALID_DEVICE:
                    return "CL_INVALID_DEVICE";
                case Result.CL_INVALID_CONTEXT:
                    return "CL_INVALID_CONTEXT";
                case Result.CL_INVALID_QUEUE_PROPERTIES:
                    return "CL_INVALID_QUEUE_PROPERTIES";
                case Result.CL_INVALID_COMMAND_QUEUE:
                    return "CL_INVALID_COMMAND_QUEUE";
                case Result.CL_INVALID_HOST_PTR:
                    return "CL_INVALID_HOST_PTR";
                case Result.CL_INVALID_MEM_OBJECT:
                    return "CL_INVALID_MEM_OBJECT";
                case Result.CL_INVALID_IMAGE_FORMAT_DESCRIPTOR:
                    return "CL_INVALID_IMAGE_FORMAT_DESCRIPTOR";
                case Result.CL_INVALID_IMAGE_SIZE:
                    return "CL_INVALID_IMAGE_SIZE";
                case Result.CL_INVALID_SAMPLER:
                    return "CL_INVALID_SAMPLER";
                case Result.CL_INVALID_BINARY:
                    return "CL_INVALID_BINARY";
                case Result.CL_INVALID_BUILD_OPTIONS:
                    return "CL_INVALID_BUILD_OPTIONS";
                case Result.CL_INVALID_PROGRAM:
                    return "CL_INVALID_PROGRAM";
                case Result.CL_INVALID_PROGRAM_EXECUTABLE:
                    return "CL_INVALID_PROGRAM_EXECUTABLE";
                case Result.CL_INVALID_KERNEL_NAME:
                    return "CL_INVALID_KERNEL_NAME";
                case Result.CL_INVALID_KERNEL_DEFINITION:
                    return "CL_INVALID_KERNEL_DEFINITION";
                case Result.CL_INVALID_KERNEL:
                    return "CL_INVALID_KERNEL";
                case Result.CL_INVALID_ARG_INDEX:
                    return "CL_INVALID_ARG_INDEX";
                case Result.CL_INVALID_ARG_VALUE:
                    return "CL_INVALID_ARG_VALUE";
                case Result.CL_INVALID_ARG_SIZE:
                    return "CL_INVALID_ARG_SIZE";
                case Result.CL_INVALID_KERNEL_ARGS:
                    return "CL_INVALID_KERNEL_ARGS";
                case Result.CL_INVALID_WORK_DIMENSION:
                    return "CL_INVALID_WORK_DIMENSION";
                case Result.CL_INVALID_WORK_GROUP_SIZE:
                    return "CL_INVALID_WORK_GROUP_SIZE";
                case Result.CL_INVALID_WORK_ITEM_SIZE:
                    return "CL_INVALID_WORK_ITEM_SIZE";
                case Result.CL_INVALID_GLOBAL_OFFSET:
                    return "CL_INVALID_GLOBAL_OFFSET";
                case Result.CL_INVALID_EVENT_WAIT_LIST:
                    return "CL_INVALID_EVENT_WAIT_LIST";
                case Result.CL_INVALID_EVENT:
                    return "CL_INVALID_EVENT";
                case Result.CL_INVALID_OPERATION:
                    return "CL_INVALID_OPERATION";
                case Result.CL_INVALID_GL_OBJECT:
                    return "CL_INVALID_GL_OBJECT";
                case Result.CL_INVALID_BUFFER_SIZE:
                    return "CL_INVALID_BUFFER_SIZE";
                case Result.CL_INVALID_MIP_LEVEL:
                    return "CL_INVALID_MIP_LEVEL";
                case Result.CL_INVALID_GLOBAL_WORK_SIZE:
                    return "CL_INVALID_GLOBAL_WORK_SIZE";
                case Result.CL_INVALID_PROPERTY:
                    return "CL_INVALID_PROPERTY";
                case Result.CL_INVALID_IMAGE_DESCRIPTOR:
                    return "CL_INVALID_IMAGE_DESCRIPTOR";
                case Result.CL_INVALID_COMPILER_OPTIONS:
                    return "CL_INVALID_COMPILER_OPTIONS";
                case Result.CL_INVALID_LINKER_OPTIONS:
                    return "CL_INVALID_LINKER_OPTIONS";
                case Result.CL_INVALID_DEVICE_PARTITION_COUNT:
                    return "CL_INVALID_DEVICE_PARTITION_COUNT";

                // Codes defined by OpenCL extensions, marked by the KHR and EXT suffixes.
                case Result.CL_INVALID_GL_SHAREGROUP_REFERENCE_KHR:
                    return "CL_INVALID_GL_SHAREGROUP_REFERENCE_KHR";
                case Result.CL_PLATFORM_NOT_FOUND_KHR:
                    return "CL_PLATFORM_NOT_FOUND_KHR";
                case Result.CL_DEVICE_PARTITION_FAILED_EXT:
                    return "CL_DEVICE_PARTITION_FAILED_EXT";
                case Result.CL_INVALID_PARTITION_COUNT_EXT:
                    return "CL_INVALID_PARTITION_COUNT_EXT";
                case Result.CL_INVALID_PARTITION_NAME_EXT:
                    return "CL_INVALID_PARTITION_NAME_EXT";
                // Any code not listed above produces an empty label rather than an exception, so
                // CheckError can still report the failure.
                default:
                    return string.Empty;
            }
        }
    }
}
