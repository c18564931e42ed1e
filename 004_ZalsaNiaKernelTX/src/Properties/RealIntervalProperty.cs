/*
 * Describes a grid of real numbers from a minimum to a maximum spaced by a step, stored as three
 * Real fields. The fields are set by direct values, by reading from a stream, or by copying, and
 * Write stores them in the same order the reader constructor reads them. Equality, hashing and
 * ordering all use the three fields, and Satisfies evaluates only Equals and Different. Contains
 * and GetValues use a 1e-12 tolerance so that floating-point drift does not push values at the
 * ends or on grid points out of the interval.
 */
using System;
using ZalsaNia.Kernel.TX.Units;
using System.Globalization;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Reflection;
using Object = System.Object;
using String = System.String;
using Math = System.Math;

namespace ZalsaNia.Kernel.TX.Properties
{
	[Serializable]
	public class RealIntervalProperty : Property
	{
		public RealIntervalProperty(Real inMinimalValue, Real inMaximalValue, Real inStep)
		{
			this.minimalValue = inMinimalValue;
			this.maximalValue = inMaximalValue;
			this.step = inStep;
		}
		
		/// <summary>
		/// This constructor creates a property by deserializing it from an object input stream.
		/// </summary>
		public RealIntervalProperty(IReader inReader) : base(inReader)
		{
			// The base data is read first, then minimum, maximum and step, matching the order used
			// by Write.
			this.minimalValue = new Real(inReader);
			this.maximalValue = new Real(inReader);
			this.step = new Real(inReader);
		}
		
		public RealIntervalProperty(RealIntervalProperty inOriginal) : base(inOriginal)
		{
			this.minimalValue = inOriginal.minimalValue;
			this.maximalValue = inOriginal.maximalValue;
			this.step = inOriginal.step;
		}
		
		#region Duplicate

		public override object Clone()
		{
			return new RealIntervalProperty(this);
		}

		#endregion
		
		#region IProperty members

		public override PropertyTypeId TypeId { get { return PropertyTypeId.RealInterval; } }
		public Real MinimalValue { get { return this.minimalValue; } set { this.minimalValue = value; } }
		public Real MaximalValue { get { return this.maximalValue; } set { this.maximalValue = value; } }
		public Real Step { get { return this.step; } set { this.step = value; } }

		#endregion
		
		#region Object members

		public override String ToString()
		{
			return "[" + this.minimalValue.ToString() + ", " +  this.maximalValue.ToString() + "] / " +  this.step.ToString();
		}

		public override String ToString(CultureInfo inCultureInfo)
		{
			return "[" + this.minimalValue.ToString(inCultureInfo)  + ", " + this.maximalValue.ToString(inCultureInfo) + "] / " + this.step.ToString(inCultureInfo);
		}
		
		public override bool Equals(Object inObject)
		{
			RealIntervalProperty lProperty = inObject as RealIntervalProperty;
			if (lProperty == null)
				return false;

			// Compares the same three fields as Equals(Property), so both overloads agree, and
			// GetHashCode combines exactly these fields.
			return this.minimalValue == lProperty.minimalValue && this.maximalValue == lProperty.maximalValue && step == lProperty.step;
		}
		
		#endregion

		#region Method

		public override int GetHashCode()
		{
			// XOR of the three field hashes keeps equal intervals hashing equally.
			return this.minimalValue.GetHashCode () ^ this.maximalValue.GetHashCode () ^ this.step.GetHashCode ();
		}

		public override bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			RealIntervalProperty lValue = inValue as RealIntervalProperty;
			if (lValue == null)
				return false;

			switch(inOperator)
			{
				case PropertyOperator.Equals: return this.Equals((Property)lValue) ;
				case PropertyOperator.Different: return !this.Equals((Property)lValue) ;
				// A value that is not an interval has already returned false; any operator other
				// than Equals or Different throws instead of answering.
				default : throw new System.NotImplementedException("Condition can't be evaluated");
			}
		}
		
		public bool Contains(Property inProperty)
		{
			RealProperty lProperty = inProperty as RealProperty;
			if (lProperty == null)
			{
				return false;
			}
			double lValue = lProperty.Value;
			// Rejects values outside the bounds widened by 1e-12 on each side before testing the
			// grid.
			if ((lValue < this.MinimalValue.Value - 1e-12) || (this.MaximalValue.Value + 1e-12 < lValue))
			{
				return false;
			}
			// Snaps to the nearest grid point: with minimum 0, step 0.25 and value 0.5, the ratio
			// 2 rounds to 2, so the closest point is 0.5 and the result is true. With value 0.3,
			// the ratio 1.2 rounds to 1, the closest point is 0.25, and the result is false.
			double lClosestValue = (double)this.MinimalValue + Math.Round ((lValue - (double)this.MinimalValue) / this.Step.Value) * this.Step.Value;
			return Math.Abs (lValue - lClosestValue) < 1e-12;
		}

		/// <summary>
		/// This method returns all values of this interval as a sorted list
		/// </summary>
		public SX.Collections.Generic.List<double> GetValues()
		{
			SX.Collections.Generic.List<double> lValues = new SX.Collections.Generic.List<double>();
			double lValue = this.MinimalValue.Value;
			// Adds the step repeatedly, and the 1e-12 slack keeps the maximum in the list despite
			// drift. For example, 0 to 1 by 0.25 yields 0, 0.25, 0.5, 0.75 and 1.
			while (lValue <= this.MaximalValue.Value + 1e-12)
			{
				lValues.Add(lValue);
				lValue += this.Step.Value;
			}
			return lValues;
		}

		public override long FindMemoryUsage()
		{
			// Counts the three Real fields on top of the base usage, and checked throws
			// OverflowException if the sum overflows.
			return checked(base.FindMemoryUsage() + 3 * Real.MemoryUsage);
		}

		#endregion
		
		#region IPersistable Members
		
		public override void Write(IWriter inWriter)
		{
			base.Write(inWriter);
			this.minimalValue.Write(inWriter);
			this.maximalValue.Write(inWriter);
			this.step.Write(inWriter);
		}

		#endregion

		#region IComparable<Property> members

		public override int CompareTo(Property inOther)
		{
			RealIntervalProperty lIntervalOther = inOther as RealIntervalProperty;
			if (lIntervalOther == null)
			{
				RealProperty lRealOther = inOther as RealProperty;
				if (lRealOther != null)
				{
					// Against a single real, the order is set by the minimum, and ties return -1
					// so the interval sorts first. Any other property type also returns -1.
					int lResult = this.MinimalValue.CompareTo(lRealOther.ValueWithFormat);
					if (lResult != 0)
						return lResult;
					else
						return -1;
				}
				else
					return -1;
			}
			else
			{
				// Orders intervals by minimum, then maximum, then step.
				if (this.MinimalValue != lIntervalOther.MinimalValue)
					return this.MinimalValue.CompareTo(lIntervalOther.MinimalValue);
				else if (this.MaximalValue != lIntervalOther.MaximalValue)
					return this.MaximalValue.CompareTo(lIntervalOther.MaximalValue);
				else
					return this.Step.CompareTo(lIntervalOther.Step);
			}
		}

		#endregion

		#region IEquatable<IProperty>

		public override bool Equals(Property inOther)
		{
			RealIntervalProperty lOther = inOther as RealIntervalProperty;
			if (lOther == null)
			{
				return false;
			}

			return this.minimalValue == lOther.minimalValue &&
				this.maximalValue == lOther.maximalValue &&
				this.step == lOther.step;
		}

		#endregion

		#region Variables declarations

		private Real minimalValue;
		private Real maximalValue;
		private Real step;
		
		#endregion
	}
}
