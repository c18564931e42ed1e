/*
 * Wraps an OpenCL sampler and chooses the creation call by the context's platform version. Below
 * 2.0 it calls clCreateSampler with positional arguments. From 2.0 on it builds a zero-terminated
 * property list for clCreateSamplerWithProperties. Either way the handle is stored before the
 * error check, and the object is disposed if construction throws.
 */
using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
    /// <summary>
    /// Represents an OpenCL cl_sampler type
    /// </summary>
    public class Sampler : Wrapper
    {
        // CL_SAMPLER_NORMALIZED_COORDS
        private const ulong NormalizedCoordsKey = 0x1152;

        // CL_SAMPLER_ADDRESSING_MODE
        private const ulong AddressingModeKey = 0x1153;

        // CL_SAMPLER_FILTER_MODE
        private const ulong FilterModeKey = 0x1154;

        /// <summary>
        /// Creates an OpenCL sampler object.
        /// Equivalent to the OpenCL API cl_sampler::clCreateSampler call
        /// </summary>
        /// <param name="inContext"></param>
        /// <param name="inNormalizedCoords"></param>
        /// <param name="inAddressingMode"></param>
        /// <param name="inFilterMode"></param>
        /// <param name="outErr"></param>
        public Sampler(
            Context inContext,
            bool inNormalizedCoords,
            AddressingMode inAddressingMode,
            FilterMode inFilterMode,
            out Result outErr)
            : base(IntPtr.Zero)
        {
            bool lInitialized = false;
            try
            {
                int lError;
                // For example, a version of 12 takes this branch, while 20 or higher takes the
                // property list.
                if (inContext.PlatformVersion < 20)
                {
                    // Convert.ToUInt32 turns the bool into 1 or 0, the form OpenCL expects for the
                    // normalized-coordinates flag.
                    IntPtr lInner = Cl.clCreateSampler(inContext.Inner, Convert.ToUInt32(inNormalizedCoords, null), (uint)inAddressingMode, (uint)inFilterMode, out lError);
                    Inner = lInner;
                    Helper.CheckError(lError, "clCreateSampler");
                }
                else
                {
                    // Three key/value pairs carrying the same values as the older call, followed
                    // by zeros that end the list.
                    ulong[] lProperties = new ulong[8] {
                        NormalizedCoordsKey,
                        Convert.ToUInt32(inNormalizedCoords, null),
                        AddressingModeKey,
                        (uint) inAddressingMode,
                        FilterModeKey,
                        (uint) inFilterMode,
                        0, 0 };

                    IntPtr lInner = Cl.clCreateSamplerWithProperties(inContext.Inner, lProperties, out lError);
                    Inner = lInner;
                    Helper.CheckError(lError, "clCreateSamplerWithProperties");
                }
                outErr = (Result)lError;
                // Keeps the context reachable until the native call has used its handle.
                GC.KeepAlive(inContext);
                lInitialized = true;
            }
            finally
            {
                if (!lInitialized)
                    Dispose(true);
            }
        }

        public Sampler(Sampler inOriginal)
            : base(inOriginal)
        { }

        internal Sampler(IntPtr inObject, bool inIncrementReferenceCount)
            : base(inObject, inIncrementReferenceCount) { }

        internal Sampler(IntPtr inObject)
            : base(inObject) { }

        /// <summary>
        /// Retain and Release each forward to the native call and let CheckError react to a
        /// non-success status.
        /// </summary>
        protected override void Retain(IntPtr inObject)
        {
            Helper.CheckError(Cl.clRetainSampler(inObject), "clRetainSampler");
        }

        protected override void Release(IntPtr inObject)
        {
            Helper.CheckError(Cl.clReleaseSampler(inObject), "clReleaseSampler");
        }
    }
}
