using System;

namespace ZalsaNia.Kernel.MX.Algebra
{
    internal class SimpleVectorCalculator : IVectorCalculator
    {
        public SimpleVectorCalculator()
        {
        }

        /// <summary>
        /// Adds the product of a matrix by a vector to a vector.
        /// </summary>
        /// <param name="inVec1">The first vector</param>
        /// <param name="inMat">The matrix</param>
        /// <param name="inVec2">The second vector</param>
        /// <param name="inVec1Count">The first vector storage size.</param>
        /// <param name="inVec2Count">The second vector storage size.</param>
        /// <param name="inMatColumnCapacity">The matrix column capacity</param>
        public unsafe void AddProduct(double* inVec1, double* inMat, double* inVec2, int inVec1Count, int inVec2Count, int inMatColumnCapacity)
        {
            double* ptrVec1 = inVec1;
            double* ptrMat = inMat;
            double* ptrVec2;
            int matskip = inMatColumnCapacity - inVec2Count;
            double val;

            for (int ii = inVec1Count; ii > 0; --ii)
            {
                ptrVec2 = inVec2;
                val = *ptrVec1;
                for (int jj = inVec2Count; jj > 0; --jj)
                {
                    val += (*ptrMat) * (*ptrVec2);
                    ++ptrMat;
                    ++ptrVec2;
                }
                (*ptrVec1) = val;
                ++ptrVec1;
                ptrMat += matskip;
            }
        }

        /// <summary>
        /// Subtracts the product of a matrix by a vector to a vector.
        /// </summary>
        /// <param name="inVec1">The first vector</param>
        /// <param name="inMat">The matrix</param>
        /// <param name="inVec2">The second vector</param>
        /// <param name="inVec1Count">The first vector storage size.</param>
        /// <param name="inVec2Count">The second vector storage size.</param>
        /// <param name="inMatColumnCapacity">The matrix column capacity</param>
        public unsafe void SubtractProduct(double* inVec1, double* inMat, double* inVec2, int inVec1Count, int inVec2Count, int inMatColumnCapacity)
        {
            double* ptrVec1 = inVec1;
            double* ptrMat = inMat;
            double* ptrVec2;
            int matskip = inMatColumnCapacity - inVec2Count;
            double val;

            for (int ii = inVec1Count; ii > 0; --ii)
            {
                ptrVec2 = inVec2;
                val = *ptrVec1;
                for (int jj = inVec2Count; jj > 0; --jj)
                {
                    val -= (*ptrMat) * (*ptrVec2);
                    ++ptrMat;
                    ++ptrVec2;
                }
                (*ptrVec1) = val;
                ++ptrVec1;
                ptrMat += matskip;
            }
        }

        /// <summary>
        /// Sets the product of a matrix by a vector into the first vector.
        /// </summary>
        /// <param name="inVec1">The first vector.</param>
        /// <param name="inMat">The matrix</param>
        /// <param name="inVec2">The second vector.</param>
        /// <param name="inVec1Count">The first vector storage size.</param>
        /// <param name="inVec2Count">The second vector storage size.</param>
        /// <param name="inMatColumnCapacity">The matrix column capacity</param>
        /// <param name="inTranspose">Specifies whether the product of the transposed matrix should be used.</param>
        public unsafe void SetProduct(double* inVec1, double* inMat, double* inVec2, int inVec1Count, int inVec2Count, int inMatColumnCapacity, bool inTranspose)
        {
            double* ptrVec1 = inVec1;
            double* ptrMat = inMat;
            double* ptrVec2 = inVec2;
            int ii;
            int jj;

            if (inTranspose)
            {
                double* ptrMatTemp;
                double val;

                for (ii = inVec1Count; ii > 0; --ii)
                {
                    ptrMatTemp = ptrMat;
                    ptrVec2 = inVec2;
                    val = 0.0;
                    for (jj = inVec2Count; jj > 0; --jj)
                    {
                        val += (*ptrMatTemp) * (*ptrVec2);
                        ptrMatTemp += inMatColumnCapacity;
                        ++ptrVec2;
                    }
                    (*ptrVec1) = val;
                    ++ptrVec1;
                    ++ptrMat;
                }
            }
            else
            {
                int matskip = inMatColumnCapacity - inVec2Count;
                double val;

                for (ii = inVec1Count; ii > 0; --ii)
                {
                    ptrVec2 = inVec2;
                    val = 0.0;
                    for (jj = inVec2Count; jj > 0; --jj)
                    {
                        val += (*ptrMat) * (*ptrVec2);
                        ++ptrMat;
                        ++ptrVec2;
                    }
                    (*ptrVec1) = val;
                    ++ptrVec1;
                    ptrMat += matskip;
                }
            }
        }

        /// <summary>
        /// Gets the square norm of the specified vector.
        /// </summary>
        /// <param name="inVec">The vector</param>
        /// <param name="inVecCount">The count of vector elements</param>
        public unsafe double GetSqrNorm(double* inVec, int inVecCount)
        {
            double sum = 0.0;
            double* vecPtr = inVec;

            for (int ii = inVecCount; ii > 0; --ii)
            {
                sum += (*vecPtr) * (*vecPtr);
                ++vecPtr;
            }

            return sum;
        }

        /// <summary>
        /// Gets the norm of the specified vector.
        /// </summary>
        /// <param name="inVec">The vector</param>
        /// <param name="inVecCount">The count of vector elements</param>
        public unsafe double GetNorm(double* inVec, int inVecCount)
        {
            return Math.Sqrt(GetSqrNorm(inVec, inVecCount));
        }

        /// <summary>
        /// Gets the absolute norm of the specified vector (the sum of the valueAbs of all components).
        /// </summary>
        /// <param name="inVec">The vector</param>
        /// <param name="inVecCount">The count of vector elements</param>
        public unsafe double GetAbsoluteNorm(double* inVec, int inVecCount)
        {
            double sum = 0.0;
            double* vecPtr = inVec;

            for (int ii = inVecCount; ii > 0; --ii)
            {
                sum += Math.Abs(*vecPtr);
                ++vecPtr;
            }

            return sum;
        }

        /// <summary>
        /// Finds the maximum absolute value of the specified vector.
        /// </summary>
        /// <param name="inVec">The vector.</param>
        /// <param name="inVecCount">The count of elements in the vector.</param>
        /// <param name="outI">Receives the index of the vector with the maximum absolute value.</param>
        public unsafe double FindMaxValueAbs(double* inVec, int inVecCount, out int outI)
        {
            // Starts at -1, so an empty vector gives -1 and outI -1, and a zero vector gives index
            // 0.
            double maxAbsVal = -1.0;
            double* ptr = inVec;
            outI = -1;

            for (int ii = 0; ii < inVecCount; ++ii)
            {
                double val = Math.Abs(*ptr);

                if (val > maxAbsVal)
                {
                    maxAbsVal = val;
                    outI = ii;
                }

                ++ptr;
            }

            return maxAbsVal;
        }

        /// <summary>
        /// Finds the maximum absolute value of the specified vector.
        /// </summary>
        /// <param name="inVec">The vector.</param>
        /// <param name="inVecCount">The count of elements in the vector.</param>
        public unsafe double FindMaxValueAbs(double* inVec, int inVecCount)
        {
            double maxAbsVal = -1.0;
            double* ptr = inVec;

            for (int ii = 0; ii < inVecCount; ++ii)
            {
                double val = Math.Abs(*ptr);

                if (val > maxAbsVal)
                {
                    maxAbsVal = val;
                }

                ++ptr;
            }

            return maxAbsVal;
        }

        /// <summary>
        /// Adds the first vector to the second into the first.
        /// </summary>
        /// <param name="inVec1">The first vector.</param>
        /// <param name="inVec2">The second vector.</param>
        /// <param name="inVecCount">The count of elements in the vectors.</param>
        public unsafe void Add(double* inVec1, double* inVec2, int inVecCount)
        {
            double* ptrVec1 = inVec1;
            double* ptrVec2 = inVec2;

            for (int ii = inVecCount; ii > 0; --ii)
            {
                (*ptrVec1) += (*ptrVec2);
                ++ptrVec1;
                ++ptrVec2;
            }
        }

        /// <summary>
        /// Adds the second vector with the specified scale to the first into the first.
        /// </summary>
        /// <param name="inVec1">The first vector.</param>
        /// <param name="inScale">The first scale factor.</param>
        /// <param name="inVec2">The second vector.</param>
        /// <param name="inVecCount">The count of elements in the vectors.</param>
        public unsafe void Add(double* inVec1, double inScale, double* inVec2, int inVecCount)
        {
            double* ptrVec1 = inVec1;
            double* ptrVec2 = inVec2;

            for (int ii = inVecCount; ii > 0; --ii)
            {
                (*ptrVec1) += (*ptrVec2) * inScale;
                ++ptrVec1;
                ++ptrVec2;
            }
        }

        /// <summary>
        /// Subtract the first vector to the second into the first.
        /// </summary>
        /// <param name="inVec1">The first vector.</param>
        /// <param name="inVec2">The second vector.</param>
        /// <param name="inVecCount">The count of elements in the vectors.</param>
        public unsafe void Subtract(double* inVec1, double* inVec2, int inVecCount)
        {
            double* ptrVec1 = inVec1;
            double* ptrVec2 = inVec2;

            for (int ii = inVecCount; ii > 0; --ii)
            {
                (*ptrVec1) -= (*ptrVec2);
                ++ptrVec1;
                ++ptrVec2;
            }
        }

        /// <summary>
        /// Scales the specified vector by the given scale factor into itself.
        /// </summary>
        /// <param name="inVal">The scale factor.</param>
        /// <param name="inVec">The vector to scale.</param>
        /// <param name="inVecCount">The count of elements in the vector.</param>
        public unsafe void Scale(double inVal, double* inVec, int inVecCount)
        {
            double* ptrVec = inVec;

            for (int ii = inVecCount; ii > 0; --ii)
            {
                (*ptrVec) *= inVal;
                ++ptrVec;
            }
        }

        /// <summary>
        /// Gets the dot product of the two specified vectors.
        /// </summary>
        /// <param name="inVec1">The first vector.</param>
        /// <param name="inVec2">The second vector.</param>
        /// <param name="inVecCount">The count of elements in the specified vectors.</param>
        public unsafe double GetDotProduct(double* inVec1, double* inVec2, int inVecCount)
        {
            double val;
            double* ptrVec1 = inVec1;
            double* ptrVec2 = inVec2;
            val = 0.0;

            for (int ii = inVecCount; ii > 0; --ii)
            {
                val += (*ptrVec1++) * (*ptrVec2++);
            }

            return val;
        }

        public unsafe void Copy(double* inDestVec, double* inSrcVec, int inVecCount)
        {
            double* dest = inDestVec;
            double* src = inSrcVec;

            for (int i = inVecCount; i > 0; --i)
            {
                *dest++ = * src++;
            }
        }

        /// <summary>
        /// Strides are in elements; a stride equal to a matrix column capacity copies one column.
        /// </summary>
        public unsafe void Copy(double* inDestVec, int inDestStride, double* inSrcVec, int inSrcStride, int inVecCount)
        {
            double* dest = inDestVec;
            double* src = inSrcVec;

            for (int i = inVecCount; i > 0; --i)
            {
                *dest = *src;
                dest += inDestStride;
                src += inSrcStride;
            }
        }

        public unsafe void CopyScaled(double* inDestVec, double inScale, double* inSrcVec, int inVecCount)
        {
            double* dest = inDestVec;
            double* src = inSrcVec;

            for (int i = inVecCount; i > 0; --i)
            {
                *dest++ = * src++ * inScale;
            }
        }

        public unsafe void SetSum(double* inDestVec, double* inVec1, double* inVec2, int inVecCount)
        {
            double* dest = inDestVec;
            double* src1 = inVec1;
            double* src2 = inVec2;

            for (int i = inVecCount; i > 0; --i)
            {
                *dest++ = * src1++ + * src2++;
            }
        }
    }
}
