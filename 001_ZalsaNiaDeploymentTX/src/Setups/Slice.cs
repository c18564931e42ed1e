/*
 * Splits setup files larger than one chunk into numbered .part files beside the original, and
 * writes a PowerShell script that joins them back. The new parts and the script are then recorded
 * in the setup file list. SliceFiles must run first, because it sets the static buffer and
 * chunkSize that SliceFile reads. For each oversized file, the first chunk replaces the original
 * file and the remaining chunks and the script are added as setup entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ZalsaNia.Deployment.TX.Setups
{
	class Slice
	{
		/// <summary>
		/// Shared read buffer of bufferSize bytes, allocated by SliceFiles; SliceFile reads into it
		/// and writes the same bytes out.
		/// </summary>
		static byte[] buffer;
		const int bufferSize = 4096;
		static int chunkSize;

		/// <summary>
		/// Copies the input in bufferSize reads. It opens a new part file on the first non-empty
		/// read after a chunk closes, and closes that part once the bytes counted for it reach
		/// chunkSize or the input ends. Each closed part's path is appended to outChunks. Part
		/// names are the file name plus a four-digit counter, e.g. setup.bin0001.part,
		/// setup.bin0002.part.
		/// </summary>
		private static bool SliceFile(string inFilePath, string inTargetPath, ref List<string> outChunks)
		{
			int chunkCounter = 0;

			string initialFileName = Path.GetFileName(inFilePath);

			string targetFolder = inTargetPath;
			using (FileStream inputStream = File.OpenRead(inFilePath))
			{
				int bytesRead;
				int totalReadSize = 0;

				FileStream fileStream = null;
				string targetFileName = string.Empty;
				string targetFilePath = string.Empty;

				while (true)
				{
					bytesRead = inputStream.Read(buffer, 0, bufferSize);

					if (bytesRead > 0 && fileStream == null)
					{
						chunkCounter++;
						targetFileName = string.Format("{0}{1:D4}.part", initialFileName, chunkCounter);
						targetFilePath = Path.Combine(targetFolder, targetFileName);

						if (!Directory.Exists(targetFolder))
							Directory.CreateDirectory(targetFolder);

						fileStream = File.Create(targetFilePath);
					}

					totalReadSize += bytesRead;

					// The buffer just read is written before the part is closed, so a chunk ends
					// with the read that reached chunkSize; the count then restarts at zero for
					// the next chunk.
					if (bytesRead == 0 || totalReadSize >= chunkSize)
					{
						// write chunk
						if (fileStream != null)
						{
							fileStream.Write(buffer, 0, bytesRead);
							fileStream.Dispose();
							fileStream = null;
						}

						if (targetFilePath.Length > 0)
						{
							outChunks.Add(targetFilePath);
						}

						totalReadSize = 0;

						if (bytesRead != 0)
							continue;

						break;
					}

					// write buffer
					fileStream.Write(buffer, 0, bytesRead);
				}
			}

			return true;
		}

		/// <summary>
		/// Builds a PowerShell single-quoted literal by doubling embedded quotes, so a'b.dat
		/// becomes 'a''b.dat'.
		/// </summary>
		private static string QuotePowerShell(string inText)
		{
			return "'" + inText.Replace("'", "''") + "'";
		}

		internal static bool SliceFiles(ref SetupFileList inFiles, ref List<string> outBatchFiles)
		{
			// Sets the shared state SliceFile needs. The chunk size, 2,040,107,008, is 498,073 ×
			// 4096, an exact multiple of bufferSize, so with full reads every part but the last
			// has exactly that size.
			buffer = new byte[bufferSize];

			// 1.9 GB
			chunkSize = 2040107008;

			for (int i = 0; i < inFiles.Count; i++)
			{
				SetupFile file = inFiles[i];
				if (!File.Exists(file.FilePath))
					continue;

				string initialFileName = Path.GetFileName(file.FilePath);
				string initialFolder = Path.GetDirectoryName(file.FilePath);
				string relativeFolder = Path.GetDirectoryName(file.RelativePath);

				string batchFileName = initialFileName + ".ps1";
				string batchFilePath = Path.Combine(initialFolder, batchFileName);

				List<string> chunkFilePaths = new List<string>();

				// An existing script marks a file sliced earlier: part 0001 already sits under the
				// original name, so the scan collects 0002, 0003 and so on until the first missing
				// number.
				if (File.Exists(batchFilePath))
				{
					int i2 = 2;
					while (true)
					{
						string chunkFileName = string.Format("{0}{1:D4}.part", initialFileName, i2);
						string chunkFilePath = Path.Combine(initialFolder, chunkFileName);
						if (!File.Exists(chunkFilePath))
							break;

						chunkFilePaths.Add(chunkFilePath);
						i2++;
					}
				}
				else
				{
					FileInfo info = new FileInfo(file.FilePath);
					// Files no larger than one chunk are left untouched and get no script.
					if (info.Length <= chunkSize)
						continue;

					if (!SliceFile(file.FilePath, initialFolder, ref chunkFilePaths))
						return false;

					string newFile = chunkFilePaths[0];

					// The read-only flag is cleared because File.Delete fails on read-only files;
					// part 0001 then takes the original path and is dropped from the list of
					// remaining parts.
					FileAttributes attributes = File.GetAttributes(file.FilePath);
					File.SetAttributes(file.FilePath, attributes & ~FileAttributes.ReadOnly);
					File.Delete(file.FilePath);
					File.Move(newFile, file.FilePath);
					chunkFilePaths.RemoveAt(0);

					// The script, run from its own folder, renames part 0001 back to its part
					// name, streams every part in counter order into a file with the original
					// name, then deletes all parts.
					StreamWriter sr = new StreamWriter(batchFilePath, false, Encoding.ASCII);
					sr.WriteLine("Set-Location $PSScriptRoot");
					sr.WriteLine("Rename-Item -Path " + QuotePowerShell(initialFileName) + " -NewName " + QuotePowerShell(Path.GetFileName(newFile)));
					string chunksList = "Get-Content -ReadCount 256kb -Encoding Byte";
					chunksList += " " + QuotePowerShell(Path.GetFileName(newFile));
					for (int i2 = 0; i2 < chunkFilePaths.Count; i2++)
					{
						chunksList += "," + QuotePowerShell(Path.GetFileName(chunkFilePaths[i2]));
					}
					chunksList += " | Set-Content -Encoding Byte " + QuotePowerShell(initialFileName);
					sr.WriteLine(chunksList);
					sr.WriteLine("Remove-Item " + QuotePowerShell(initialFileName + "*.part"));
					sr.Close();
				}

				// Each remaining part is matched case-insensitively by relative path against the
				// list; a match is repointed and marked not removed, otherwise a clone of the
				// source entry is appended.
				for (int j = 0; j < chunkFilePaths.Count; j++)
				{
					string chunkFilePath = chunkFilePaths[j];
					string chunkRelativePath = Path.Combine(relativeFolder, Path.GetFileName(chunkFilePath));

					int k = -1;
					for (int m = 0; m < inFiles.Count; m++)
					{
						if (inFiles[m].RelativePath.Equals(chunkRelativePath, StringComparison.InvariantCultureIgnoreCase))
						{
							k = m;
							break;
						}
					}

					if (k != -1)
					{
						inFiles[k].FilePath = chunkFilePath;
						inFiles[k].RemovedFile = false;
					}
					else
					{
						SetupFile setupFile = file.Clone() as SetupFile;
						setupFile.FilePath = chunkFilePath;
						setupFile.RelativePath = chunkRelativePath;
						inFiles.Add(setupFile);
						i++;
					}
				}

				// The script is registered the same way and reported through outBatchFiles only
				// when the file has parts beyond the first.
				if (chunkFilePaths.Count > 0)
				{
					string relativeBatchFilePath = Path.Combine(relativeFolder, batchFileName);
					int l = -1;
					for (int j = 0; j < inFiles.Count; j++)
					{
						if (inFiles[j].RelativePath.Equals(relativeBatchFilePath, StringComparison.InvariantCultureIgnoreCase))
						{
							l = j;
							break;
						}
					}

					if (l != -1)
					{
						inFiles[l].FilePath = batchFilePath;
						inFiles[l].RemovedFile = false;
					}
					else
					{
						SetupFile setupFile = file.Clone() as SetupFile;
						setupFile.FilePath = batchFilePath;
						setupFile.RelativePath = relativeBatchFilePath;
						inFiles.Add(setupFile);
						i++;
					}

					outBatchFiles.Add(relativeBatchFilePath);
				}
			}

			return true;
		}
	}
}
