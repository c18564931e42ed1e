using System;
using System.IO;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Statistics
{
	///	<summary>
	///	The statistics for an application.
	///	</summary>
	internal sealed class StatisticDataSet :
					SortedDictionary<string, StatisticData>
	{
		#region Fields

		private string applicationName;

		#endregion Fields

		#region Constructors

		///	<summary>
		///	The constructor.
		///	</summary>
		///	<param name="inApplicationName">The application name</param>
		public StatisticDataSet(string inApplicationName)
		{
			applicationName = inApplicationName;
		}

		///	<summary>
		///	The constructor reading the data set from a file.
		///	</summary>
		///	<param name="inReader">The reader</param>
		///	<param name="inVersion">The version of the file</param>
		public StatisticDataSet(BinaryReader inReader, ZalsaNia.Kernel.SX.Version inVersion)
		{
			applicationName = inReader.ReadString();

			int nbDataByCategory = inReader.ReadInt32();
			for (int iData = 0; iData < nbDataByCategory; iData++)
			{
				string category = inReader.ReadString();
				string name = inReader.ReadString();
				string description = inReader.ReadString();

				StatisticData data;
				// A key repeated in the file reuses the earlier entry; its user count is
				// overwritten by the later one.
				if (!TryGetValue(category, name, out data))
				{
					data = new StatisticData(description);
				}

				data.UserCount = inReader.ReadInt32();

				int nbValues = inReader.ReadInt32();
				for (int iValue = 0; iValue < nbValues; iValue++)
				{
					string value = inReader.ReadString();
					UseCount useCount = new UseCount();
					useCount.OverallCount = inReader.ReadInt32();
					useCount.UsedOnce = inReader.ReadInt32();

					// Add throws on a value repeated within one entry, which makes the whole read
					// fail.
					data.ValuesAndUseCount.Add(value, useCount);
				}

				if (!ContainsKey(category, name))
				{
					Add(category, name, data);
				}
			}
		}

		#endregion Constructors

		#region Properties

		///	<summary>
		///	Gets the name of the application.
		///	</summary>
		public string ApplicationName
		{
			get { return applicationName; }
		}

		#endregion Properties

		#region Methods

		///	<summary>
		///	Tries to get a StatisticData given the category and the name.
		///	</summary>
		public bool TryGetValue(string inCategory, string inName, out StatisticData outStatisticData)
		{
			// Keys are "category/name"; a slash inside the category or name would split
			// differently when written.
			return TryGetValue(inCategory + "/" + inName, out outStatisticData);
		}

		///	<summary>
		///	Adds a StatisticData given the category and the name.
		///	</summary>
		public void Add(string inCategory, string inName, StatisticData inStatisticData)
		{
			Add(inCategory + "/" + inName, inStatisticData);
		}

		///	<summary>
		///	Determines whether the dictionary contains a key 
		/// which is made of the category and the name.
		///	</summary>
		public bool ContainsKey(string inCategory, string inName)
		{
			return ContainsKey(inCategory + "/" + inName);
		}

		///	<summary>
		///	Writes the dataset.
		///	</summary>
		public void Write(BinaryWriter inWriter)
		{
			inWriter.Write(applicationName);

			inWriter.Write(Count);
			foreach (KeyValuePair<string, StatisticData> pair in this)
			{
				// Only the first two parts are written, so any text after a second slash is lost.
				string[] categoryAndName = pair.Key.Split('/');
				inWriter.Write(categoryAndName[0]);
				inWriter.Write(categoryAndName[1]);
				inWriter.Write(pair.Value.Description);
				inWriter.Write(pair.Value.UserCount);
				inWriter.Write(pair.Value.ValuesAndUseCount.Count);
				foreach (KeyValuePair<string, UseCount> valueAndUseCount in pair.Value.ValuesAndUseCount)
				{
					inWriter.Write(valueAndUseCount.Key);
					inWriter.Write(valueAndUseCount.Value.OverallCount);
					inWriter.Write(valueAndUseCount.Value.UsedOnce);
				}
			}
		}

		///	<summary>
		///	Adds another StatisticDataSet to this.
		///	</summary>
		///	<param name="inOtherDataSet">The other DataSet</param>
		///	<param name="inComputeUsedOnce">Whether to compute "used once time"</param>
		public void Add(StatisticDataSet inOtherDataSet, bool inComputeUsedOnce)
		{
			foreach (KeyValuePair<string, StatisticData> pair in inOtherDataSet)
			{
				StatisticData data;
				if (!TryGetValue(pair.Key, out data))
				{
					data = new StatisticData(pair.Value.Description);
					Add(pair.Key, data);
				}

				bool once = false;

				foreach (KeyValuePair<string, UseCount> pair2 in pair.Value.ValuesAndUseCount)
				{
					once = true;
					UseCount useCount;
					if (data.ValuesAndUseCount.TryGetValue(pair2.Key, out useCount))
					{
						useCount.OverallCount += pair2.Value.OverallCount;
					}
					else
					{
						// A new UseCount is stored by the assignment below; a found one is stored
						// again in the same way, so this works whether UseCount is a class or a
						// struct.
						useCount = new UseCount(pair2.Value.OverallCount);
					}

					if (inComputeUsedOnce)
					{
						// In this mode each merged set counts once per value; otherwise the other
						// set's figure replaces the total instead of adding to it.
						++(useCount.UsedOnce);
					}
					else
					{
						useCount.UsedOnce = pair2.Value.UsedOnce;
					}

					data.ValuesAndUseCount[pair2.Key] = useCount;
				}

				if (inComputeUsedOnce)
				{
					if (once)
					{
						// The user count grows only when the merged entry has at least one value.
						++(data.UserCount);
					}
				}
				else
				{
					data.UserCount = pair.Value.UserCount;
				}
			}
		}

		private string GetOldHeader()
		{
			return string.Format("{0} {1} Statistics File", Application.Name, ZalsaNia.Kernel.SX.Version.Current.GetMajorMinorString());
		}

		#endregion Methods
	}
}
