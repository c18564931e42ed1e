/*
 * Keeps a list of per-application statistic data sets and loads or saves them as one binary file
 * made of a header string, a version string and the sets. Read and Write catch their own I/O
 * errors and log them through Trace rather than throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Globalization;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.WX.Statistics
{
	///	<summary>
	///	The statistics for an application. Use of WX functions.
	///	</summary>
	internal sealed class StatisticsDocument
	{
		#region Fields

		private Version version;
		private List<StatisticDataSet> dataSets = new List<StatisticDataSet>();

		#endregion Fields

		#region Constructors

		public StatisticsDocument()
		{
			// A new document starts at the current version; Read replaces it with the version
			// stored in the file.
			version = Version.Current;
		}

		#endregion Constructors

		#region Properties

		///	<summary>
		///	Gets the file format version.
		///	</summary>
		public Version Version
		{
			get { return version; }
		}

		///	<summary>
		///	Gets the data base.
		///	</summary>
		public List<StatisticDataSet> DataSets
		{
			get { return dataSets; }
		}

		///	<summary>
		///	Gets the unique data set.
		///	</summary>
		public StatisticDataSet UniqueDataSet
		{
			get
			{
				// Throws whenever the count is not exactly one, including when no set has been
				// read yet.
				if (dataSets.Count != 1)
				{
					throw new Exception("More than one StatisticDataSet.");
				}

				return dataSets[0];
			}
		}

		#endregion Properties

		#region Methods

		///	<summary>
		///	Reads a file.
		///	</summary>
		///	<param name="inPath">File path</param>
		public bool Read(string inPath)
		{
			BinaryReader reader = null;
			try
			{
				FileStream stream = File.Open(inPath,
											  FileMode.Open,
											  FileAccess.Read,
											  FileShare.Read);
				reader = new BinaryReader(stream, Encoding.UTF8);

				string header = reader.ReadString();
				// The header must match the one Write emits; any other file is rejected before
				// anything else is read.
				if (header == "ZalsaNia Statistics Document")
				{
					version = new Version(reader.ReadString());
				}
				else
				{
					return false;
				}

				// Files whose stored version is older than 7.6.134 are rejected, returning false
				// with no sets added.
				if (version.IsBefore(7, 6, 134))
				{
					return false;
				}

				int nbDataSets = reader.ReadInt32();
				for (int i = 0; i < nbDataSets; i++)
				{
					StatisticDataSet dataSet = new StatisticDataSet(reader,
																	version);
					dataSets.Add(dataSet);
				}
			}
			catch (Exception ex)
			{
				// Sets read before the failure stay in DataSets, so a false result can leave a
				// partial document.
				Trace.WriteTimeAndLine("StatisticsDocument.Read: " + ex.ToString());
				return false;
			}
			finally
			{
				if (reader != null)
				{
					reader.Dispose();
				}
			}

			return true;
		}

		///	<summary>
		///	Writes a file.
		///	</summary>
		///	<param name="inPath">File path</param>
		public void Write(string inPath)
		{
			// Backup
			string backupPath = Path.ChangeExtension(inPath, "TopSta.bak");
			try
			{
				// If removing the old backup or moving the current file fails, nothing is written
				// at all.
				if (File.Exists(backupPath)) File.Delete(backupPath);
				if (File.Exists(inPath)) File.Move(inPath, backupPath);
			}
			catch
			{
				return;
			}

			// Writes file
			BinaryWriter writer = null;
			try
			{
				string path = Path.GetDirectoryName(inPath);
				if (!Directory.Exists(path)) Directory.CreateDirectory(path);

				FileStream streamOut = File.Create(inPath);
				writer = new BinaryWriter(streamOut, Encoding.UTF8);

				writer.Write("ZalsaNia Statistics Document");
				// The current version is written, not the version field loaded by an earlier Read.
				writer.Write(Version.Current.GetReadableString());

				writer.Write(dataSets.Count);
				foreach (StatisticDataSet dataSet in dataSets)
				{
					dataSet.Write(writer);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteTimeAndLine("StatisticsDocument.Write: " + ex.ToString());
				return;
			}
			finally
			{
				if (writer != null)
				{
					writer.Dispose();
				}
			}
		}

		#endregion Methods
	}
}
