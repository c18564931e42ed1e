using System.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Statistics
{
	///	<summary>
	///	The statistics for a command or an activator.
	///	</summary>
	internal sealed class StatisticData
	{
		#region Fields

		private string description;
		private int userCount;
		/// <summary>
		/// Never written to the file, so it is false again after every read.
		/// </summary>
		private bool isDeclared = false;
		private SortedDictionary<string, UseCount> valuesAndUseCount =
													new SortedDictionary<string, UseCount>();

		#endregion Fields

		#region Constructors

		///	<summary>
		///	The constructor.
		///	</summary>
		///	<param name="inDescription">The description of the command or 
		///							    the activator</param>
		public StatisticData(string inDescription)
		{
			description = inDescription;
		}

		#endregion Constructors

		#region Properties

		///	<summary>
		///	Gets the description.
		///	</summary>
		public string Description
		{
			get { return description; }
		}

		///	<summary>
		///	Gets/sets the user count.
		///	</summary>
		public int UserCount
		{
			get { return userCount; }
			set { userCount = value; }
		}

		///	<summary>
		///	Gets the values and their use count.
		///	</summary>
		public SortedDictionary<string, UseCount> ValuesAndUseCount
		{
			get { return valuesAndUseCount; }
		}

		///	<summary>
		///	Gets/sets whether the data is declared or not.
		///	</summary>
		public bool IsDeclared
		{
			get { return isDeclared; }
			set { isDeclared = value; }
		}

		#endregion Properties
	}
}
