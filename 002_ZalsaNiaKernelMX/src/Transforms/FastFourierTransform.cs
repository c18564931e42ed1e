namespace ZalsaNia.Kernel.MX.Transforms {
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;
  using GC = System.GC;
  using ZalsaNia.Kernel.SX;
  using ZalsaNia.Kernel.SX.Collections.Generic;
  using ZalsaNia.Kernel.XK.OpenCL;

  /// <summary>The class that implements the FFTS library interface.
  /// <para>The FFT of f(t) is defined by F(ω) = INTEGRAL f(t) * e^(-i*ω*t) * dt</para>
  /// <para>taken on the t values from 0 to T-1. This class trades off accuracy for higher performance.
  /// To avoid problems with numerical stability, shift the t values so that they are symmetrically
  /// distributed in the range +/- T if the underlying function is periodic at period T.</para></summary>
  public sealed class FastFourierTransform : IDisposable {
    #region PInvoke
    [DllImport("ffts.dll", EntryPoint = "ffts_init_1d")]
    private static extern IntPtr ffts_init_1d(IntPtr N, Int32 sign);

    [DllImport("ffts.dll", EntryPoint = "ffts_init_2d")]
    private static extern IntPtr ffts_init_2d(IntPtr N1, IntPtr N2, Int32 sign);

    [DllImport("ffts.dll", EntryPoint = "ffts_init_nd")]
    private static extern IntPtr ffts_init_nd(Int32 rank, IntPtr[] Ns, Int32 sign);

    [DllImport("ffts.dll", EntryPoint = "ffts_init_1d_real")]
    private static extern IntPtr ffts_init_1d_real(IntPtr N, Int32 sign);

    [DllImport("ffts.dll", EntryPoint = "ffts_execute")]
    private static extern void ffts_execute(IntPtr p, IntPtr input, IntPtr output);

    [DllImport("ffts.dll", EntryPoint = "ffts_free")]
    private static extern void ffts_free(IntPtr p);
    #endregion

    private readonly ZalsaNia.Kernel.SX.Version version;
    private Int32 dimension;
    private FastFourierTransform.Direction direction;
    private Boolean isReal;
    private IntPtr[] sizes;
    private Int32 totalSize;
    private IntPtr plan;
    private Int32 expectedInputCount;
    private Int32 expectedInputSize;
    private Int32 expectedOutputCount;
    private Int32 expectedOutputSize;
    private const Int32 PointerAlignment = 32;
    private const Int32 SizeAlignment = 64;

    /// <summary>Gets the dimension of the transform.</summary>
    public Int32 Dimension {
      get { return this.dimension; }
    }

    /// <summary>Gets the condition value indicating whether a real transform is prepared.</summary>
    public Boolean IsReal {
      get { return this.isReal; }
    }

    /// <summary>Gets the direction of the transform.</summary>
    public FastFourierTransform.Direction TransformDirection {
      get { return this.direction; }
    }

    /// <summary>Initializes a new instance of the FastFourierTransform class.</summary>
    /// <param name="inVersion">The version of the library.</param>
    public FastFourierTransform(ZalsaNia.Kernel.SX.Version inVersion) {
      this.version = inVersion;
      // A zero handle means no plan is prepared yet.
      this.plan = IntPtr.Zero;
      this.dimension = 0;
      this.direction = FastFourierTransform.Direction.Forward;
    }

    /// <summary>Finalizes an instance of the FastFourierTransform class.</summary>
    ~FastFourierTransform() {
      this.Dispose(false);
    }

    /// <summary>Gets the size of the indicated dimension.</summary>
    public Int32 GetSize(Int32 inDimension) {
      return this.sizes[inDimension].ToInt32();
    }

    /// <summary>Prepares a complex forward or backward 1d transformation of the provided size.</summary>
    public void PrepareComplex1D(Int32 inSize, FastFourierTransform.Direction inDirection) {
      this.Prepare1D(inSize, inDirection, false);
    }

    /// <summary>Prepares a complex forward or backward 2d transformation of the provided size.</summary>
    public void PrepareComplex2D(Int32 inSize1, Int32 inSize2, FastFourierTransform.Direction inDirection) {
      this.Prepare2D(inSize1, inSize2, inDirection);
    }

    /// <summary>Prepares a complex forward or backward ND transformation.</summary>
    public void PrepareComplexND(Int32 inDimension, Int32[] inSizes, FastFourierTransform.Direction inDirection) {
      this.PrepareND(inDimension, inSizes, inDirection);
    }

    /// <summary>Prepares a real forward or backward 1d transformation.</summary>
    public void PrepareReal1D(Int32 inSize, FastFourierTransform.Direction inDirection) {
      this.Prepare1D(inSize, inDirection, true);
    }

    private void Prepare1D(Int32 inSize, FastFourierTransform.Direction inDirection, Boolean inReal) {
      // Only the sign of the exponent is compared, so Backward and Inverse count as the same plan.
      // The dimension test comes before any use of sizes, which is still null until the first
      // prepare.
      if (this.isReal == inReal && this.dimension == 1 && this.sizes[0].ToInt32() == inSize && this.direction > 0 == inDirection > 0)
        return;
      // Real transforms accept only power-of-two lengths, and the check runs before the old plan
      // is released, so a rejected size leaves the current plan in place.
      if (inReal && !Int.IsPowerOf2(inSize))
        throw new ArgumentException("Size must be a power of two.", "inSize");
      this.ReleasePlan();
      this.isReal = inReal;
      this.dimension = 1;
      this.sizes = new IntPtr[1];
      this.sizes[0] = new IntPtr(inSize);
      this.direction = inDirection;
      // Forward uses exponent sign -1, while Backward and Inverse both use +1. Inverse differs
      // only by the scaling done after execution.
      Int32 vDirection = (inDirection == FastFourierTransform.Direction.Forward) ? -1 : 1;
      if (inReal)
        this.plan = FastFourierTransform.ffts_init_1d_real(this.sizes[0], vDirection);
      else
        this.plan = FastFourierTransform.ffts_init_1d(this.sizes[0], vDirection);
      this.UpdateExpectedSizes();
    }

    private void Prepare2D(Int32 inSize1, Int32 inSize2, FastFourierTransform.Direction inDirection) {
      if (!this.isReal && this.dimension == 2 && this.sizes[0].ToInt32() == inSize1 && this.sizes[1].ToInt32() == inSize2 && this.direction > 0 == inDirection > 0)
        return;
      this.ReleasePlan();
      this.isReal = false;
      this.dimension = 2;
      this.sizes = new IntPtr[2];
      this.sizes[0] = new IntPtr(inSize1);
      this.sizes[1] = new IntPtr(inSize2);
      this.direction = inDirection;
      Int32 vDirection = (inDirection == FastFourierTransform.Direction.Forward) ? -1 : 1;
      this.plan = FastFourierTransform.ffts_init_2d(this.sizes[0], this.sizes[1], vDirection);
      this.UpdateExpectedSizes();
    }

    private void PrepareND(Int32 inDimension, Int32[] inSizes, FastFourierTransform.Direction inDirection) {
      // Stored sizes are read only when the dimension matches, so both arrays are long enough.
      // inSizes must hold at least inDimension entries.
      if (!this.isReal && this.dimension == inDimension && this.direction > 0 == inDirection > 0) {
        Boolean vOk = true;
        for (Int32 vD = 0; vD < inDimension; vD++)
          if (this.sizes[vD].ToInt32() != inSizes[vD]) {
            vOk = false;
            break;
          }
        if (vOk)
          return;
      }
      this.ReleasePlan();
      this.isReal = false;
      this.dimension = inDimension;
      this.direction = inDirection;
      this.sizes = new IntPtr[inDimension];
      for (Int32 vD = 0; vD < inDimension; vD++)
        this.sizes[vD] = new IntPtr(inSizes[vD]);
      Int32 vDirection = (inDirection == FastFourierTransform.Direction.Forward) ? -1 : 1;
      // Sizes are passed as IntPtr so that they match the native pointer-sized length type.
      this.plan = FastFourierTransform.ffts_init_nd(inDimension, this.sizes, vDirection);
      this.UpdateExpectedSizes();
    }

    private void UpdateExpectedSizes() {
      // Update the total size.
      this.totalSize = 1;
      for (Int32 vD = 0; vD < this.dimension; vD++)
        this.totalSize *= this.sizes[vD].ToInt32();

      // Update the expected sizes of the lists.
      if (this.isReal) {
        if (this.direction == FastFourierTransform.Direction.Forward) {
          this.expectedInputCount = this.totalSize;
          // N real samples give N/2+1 complex bins stored as interleaved pairs. For example, N = 8
          // takes 8 floats in and gives 10 floats out.
          this.expectedOutputCount = 2 * (this.totalSize / 2 + 1);
        } else {
          this.expectedInputCount = 2 * (this.totalSize / 2 + 1);
          this.expectedOutputCount = this.totalSize;
        }
      } else
        this.expectedInputCount = this.expectedOutputCount = 2 * this.totalSize;
      // Byte counts are rounded up to a multiple of 64 at 4 bytes per float. For example, 10
      // floats are 40 bytes, padded to 64, and 200 floats are 800 bytes, padded to 832.
      this.expectedInputSize = (this.expectedInputCount * 4 + FastFourierTransform.SizeAlignment - 1) & ~(FastFourierTransform.SizeAlignment - 1);
      this.expectedOutputSize = (this.expectedOutputCount * 4 + FastFourierTransform.SizeAlignment - 1) & ~(FastFourierTransform.SizeAlignment - 1);
    }

    /// <summary>Computes the transformation for the provided input.</summary>
    /// <param name="inInput">The input to transform.</param>
    /// <param name="outResult">The transformed result.</param>
    public void Compute(IList<Single> inInput, IList<Single> outResult) {
      // The result is cleared before validation, so it is also empty when the input is rejected.
      outResult.Clear();
      if (inInput.Count < this.expectedInputCount)
        throw new ArgumentException("Input list does not have the expected size.", "inInput");

      // Maybe we need to reallocate the input list. It is copied if it doesn't satisfy the pointer or size constraints.
      IAlignedList vInput;
      AlignedList<Single> vCopiedInput = null;
      vInput = inInput as IAlignedList;
      // A copy is made unless the list is aligned, its pointer is a multiple of 32 and its size is
      // a multiple of 64. Only the first expectedInputCount values are copied, so any extra input
      // is ignored.
      if (vInput == null || (vInput.Alignment & (FastFourierTransform.PointerAlignment - 1)) != 0 || (vInput.Size & (FastFourierTransform.SizeAlignment - 1)) != 0) {
        vCopiedInput = new AlignedList<Single>(this.expectedInputSize / 4, FastFourierTransform.PointerAlignment);
        vCopiedInput.AddRange(inInput, 0, this.expectedInputCount);
        vInput = vCopiedInput;
      }

      // Maybe we need to reallocate the output list. It is replaced if it doesn't satisfy the pointer constraint.
      IAlignedList vOutput;
      AlignedList<Single> vCopiedOutput = null;
      vOutput = outResult as IAlignedList;
      // The output is tested only for pointer alignment, because ComputeAligned resizes it to the
      // padded length itself.
      if (vOutput == null || (vOutput.Alignment & (FastFourierTransform.PointerAlignment - 1)) != 0) {
        vCopiedOutput = new AlignedList<Single>(this.expectedOutputSize / 4, FastFourierTransform.PointerAlignment);
        vOutput = vCopiedOutput;
      }

      this.ComputeAligned(vInput, vOutput);

      if (vCopiedInput != null)
        vCopiedInput.Dispose();
      if (vCopiedOutput != null) {
        ListEditor.AddRange(vCopiedOutput, outResult);
        vCopiedOutput.Dispose();
      }
    }

    private unsafe void ComputeAligned(IAlignedList inInput, IAlignedList outResult) {
      // The count is widened to the padded length before the native call so that the whole padded
      // region belongs to the list. It is trimmed to the logical count afterwards.
      outResult.Count = this.expectedOutputSize / 4;
      FastFourierTransform.ffts_execute(this.plan, inInput.Ptr, outResult.Ptr);
      if (this.direction == FastFourierTransform.Direction.Inverse) {
        // The inverse is scaled by 1/N over all dimensions. For example, an 8 by 4 complex grid
        // gets the factor 1/32 over 64 floats.
        Single vFactor = (Single)(1.0 / this.totalSize);
        Int32 vCount = this.isReal ? this.totalSize : 2 * this.totalSize;
        Single* vResult = (Single*)outResult.Ptr.ToPointer();
        for (Int32 vK = 0; vK < vCount; vK++)
          *(vResult + vK) *= vFactor;
      }
      outResult.Count = this.expectedOutputCount;
    }

    /// <summary>The direction of the transformation.</summary>
    public enum Direction {
      /// <summary>Negative exponent in the FFT.</summary>
      Forward = -1,
      /// <summary>Positive exponent in the iFFT.</summary>
      Backward = 1,
      /// <summary>Like <see cref="FastFourierTransform.Direction.Backward"/> and details are handled in <see cref="FastFourierTransform.Compute"/>(IList, IList).</summary>
      Inverse = 2
    }

    /// <summary>
    /// Zeroing the handle makes a repeated release do nothing, so Dispose, the finalizer and a new
    /// prepare never free one plan twice.
    /// </summary>
    private void ReleasePlan() {
      if (this.plan != IntPtr.Zero) {
        FastFourierTransform.ffts_free(this.plan);
        this.plan = IntPtr.Zero;
      }
    }

    /// <summary>
    /// Only the native plan is held, so disposing and finalizing do the same work.
    /// </summary>
    private void Dispose(Boolean inDisposing) {
      this.ReleasePlan();
    }

    /// <summary>Releases the resources used by the class instance.</summary>
    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
