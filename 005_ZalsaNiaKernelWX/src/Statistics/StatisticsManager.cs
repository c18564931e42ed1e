using System;
using System.Windows.Forms;
using Microsoft.Win32;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;

using Path = ZalsaNia.Kernel.SX.IO.Path;

namespace ZalsaNia.Kernel.WX.Statistics
{
	///	<summary>
	///	The use statistics of the application on this computer: each statistic, declared by category and name, counts
	///	the use of its values. They are read from the application's ".TopSta" file at the start and written back at the
	///	end and on saving.
	///	</summary>
	public static class StatisticsManager
	{
		#region Fields

		private static StatisticsDocument document;

		#endregion Fields

		#region Properties

		///	<summary>
		///	Gets the data set of this application, read at the start.
		///	</summary>
		private static StatisticDataSet DataSet
		{
			get
			{
				if (document == null)
					Start();

				return document.UniqueDataSet;
			}
		}

		#endregion Properties

		#region Methods

		///	<summary>
		///	Reads the statistics of the application, or starts new ones when there are none or they cannot be read.
		///	</summary>
		internal static void Start()
		{
			document = new StatisticsDocument();
			string lPath = GetStatisticsFilePath();

			if (System.IO.File.Exists(lPath) && document.Read(lPath) && document.DataSets.Count == 1)
				return;

			document = new StatisticsDocument();
			document.DataSets.Add(new StatisticDataSet(SX.UI.Application.Name));
		}

		///	<summary>
		///	Writes the statistics and forgets them.
		///	</summary>
		internal static void End()
		{
			if (document == null)
				return;

			Write();
			document = null;
		}

		///	<summary>
		///	Writes the statistics to the application's file.
		///	</summary>
		public static void Write()
		{
			if (document == null)
				return;

			document.Write(GetStatisticsFilePath());
		}

		///	<summary>
		///	Gets the path of the statistics file of the application.
		///	</summary>
		public static string GetStatisticsFilePath()
		{
			return Path.ApplicationDataDirectoryWithVersion + Path.MakeRelativeFilePath(typeof(StatisticsManager), SX.UI.Application.Name + ".TopSta");
		}

		///	<summary>
		///	Opens the registry key of the statistics of the company, or null when there is none.
		///	</summary>
		internal static RegistryKey GetStatisticsKey()
		{
			return Registry.CurrentUser.OpenSubKey("Software\\" + SX.UI.Application.CompanyName + "\\Statistics");
		}

		///	<summary>
		///	Declares a statistic with its description, for the statistics of this session.
		///	</summary>
		public static void DeclareStatistic(string inCategory, string inName, string inDescription)
		{
			GetOrAdd(inCategory, inName, inDescription).IsDeclared = true;
		}

		///	<summary>
		///	Makes inValue the only value of the statistic, used once.
		///	</summary>
		public static void SetUniqueValue(string inCategory, string inName, string inValue)
		{
			StatisticData lData = GetOrAdd(inCategory, inName, string.Empty);
			lData.ValuesAndUseCount.Clear();
			lData.ValuesAndUseCount.Add(inValue, new UseCount(1) { UsedOnce = 1 });
		}

		///	<summary>
		///	Counts one more use of inValue.
		///	</summary>
		public static void IncrementValueUseCount(string inCategory, string inName, string inValue)
		{
			StatisticData lData = GetOrAdd(inCategory, inName, string.Empty);

			if (lData.ValuesAndUseCount.TryGetValue(inValue, out UseCount lUseCount))
				lUseCount.OverallCount++;
			else
				lData.ValuesAndUseCount.Add(inValue, new UseCount(1) { UsedOnce = 1 });
		}

		///	<summary>
		///	Forgets the values of the statistic.
		///	</summary>
		public static void DeleteValues(string inCategory, string inName)
		{
			GetOrAdd(inCategory, inName, string.Empty).ValuesAndUseCount.Clear();
		}

		///	<summary>
		///	Asks the user to join the improvement program, which sends these statistics; the answer is kept.
		///	</summary>
		public static void AskForAgreement()
		{
			bool lAgrees = Config.GetBoolValue(typeof(StatisticsManager), "Agreement", false);
			string lMessage = Resources.Manager.GetString("Do you agree to send the anonymous use statistics of the application to improve it?");

			DialogResult lResult = MessageBox.Show(lMessage, Application.FullName, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
				lAgrees ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
			Config.SetBoolValue(typeof(StatisticsManager), "Agreement", lResult == DialogResult.Yes);
		}

		///	<summary>
		///	Gets the statistic, added without description when it was never declared nor read.
		///	</summary>
		private static StatisticData GetOrAdd(string inCategory, string inName, string inDescription)
		{
			if (!DataSet.TryGetValue(inCategory, inName, out StatisticData lData))
			{
				lData = new StatisticData(inDescription);
				DataSet.Add(inCategory, inName, lData);
			}

			return lData;
		}

		#endregion Methods
	}
}
