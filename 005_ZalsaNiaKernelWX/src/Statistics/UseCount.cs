namespace ZalsaNia.Kernel.WX.Statistics
{
	///	<summary>
	///	How many times a value of a statistic was used, and by how many users once data sets are merged.
	///	</summary>
	internal sealed class UseCount
	{
		public UseCount()
		{
		}

		public UseCount(int inOverallCount)
		{
			OverallCount = inOverallCount;
		}

		///	<summary>
		///	Gets or sets how many times the value was used.
		///	</summary>
		public int OverallCount { get; set; }

		///	<summary>
		///	Gets or sets how many users used the value at least once.
		///	</summary>
		public int UsedOnce { get; set; }
	}
}
