namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// Two values kept together.
	/// </summary>
	public class Pair<T1, T2>
	{
		public Pair(T1 inFirst, T2 inSecond)
		{
			First = inFirst;
			Second = inSecond;
		}

		public T1 First { get; set; }

		public T2 Second { get; set; }
	}
}
