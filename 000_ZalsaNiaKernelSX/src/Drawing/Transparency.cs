using System;

namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// A level of transparency from 0 (opaque) to 1 (invisible).
	/// </summary>
	[Serializable]
	public sealed class Transparency
	{
		/// <summary>
		/// Half transparent.
		/// </summary>
		public static readonly Transparency SemiTransparent = new Transparency(0.5f);

		private readonly float value;

		private Transparency(float inValue)
		{
			value = inValue;
		}

		/// <summary>
		/// Gets the transparency of a value, clamped to 0..1.
		/// </summary>
		public static Transparency FromFloat(float inValue)
		{
			return new Transparency(System.Math.Min(1f, System.Math.Max(0f, inValue)));
		}

		public float ToFloat()
		{
			return value;
		}
	}
}
