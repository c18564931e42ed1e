using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace ZalsaNia.Deployment.TX.Setups
{
    /// <summary>
    /// Builds a self-extracting executable from a folder.
    /// </summary>
    internal static class SelfExtractingExeBuilder
    {
        /// <summary>
        /// Creates a self-extracting executable.
        /// </summary>
        /// <param name="inFileName">Output executable path.</param>
        /// <param name="inExeFileName">Base executable containing extraction logic.</param>
        /// <param name="inFilesFolder">Root folder of files to embed.</param>
        /// <param name="inFilePaths">Paths of files to embed.</param>
        /// <param name="inStartData">Optional address where files data starts.</param>
        public static bool CreateExecutable(string inFileName, string inExeFileName, string inFilesFolder, List<string> inFilePaths, Int32? inStartData)
        {
            // The output starts as a byte-for-byte copy of the extractor executable, so everything
            // written after this point forms a trailer that follows the extractor's own bytes.
            FileStream evOutStream = File.Create(inFileName);
            CopyBytes(inExeFileName, evOutStream);

            Console.WriteLine();

            // Write signature to file end
            StreamWriter evOutWriter = new StreamWriter(evOutStream, System.Text.Encoding.Unicode);
            if (inStartData.HasValue)
            {
                // The start address line is written only when a value is given, so the trailer has
                // one line fewer when it is absent.
                evOutWriter.WriteLine(inStartData);
                evOutWriter.Flush();
            }

            Console.WriteLine("Writing files table: " + inFilePaths.Count + " files");

            evOutWriter.WriteLine(inFilePaths.Count);
            evOutWriter.Flush();
            // This records where the placeholder line begins, so the real value can be written
            // over it later without shifting any other bytes.
            long evStartHeaderData = evOutStream.Position;

            // The nine-digit placeholder sets the width of the field. The later overwrite has to
            // produce a line of exactly the same length, so the end position must stay below
            // 1,000,000,000 or it would spill into the file table.
            evOutWriter.WriteLine("{0:D9}", 123456789L);
            evOutWriter.Flush();
            List<string> nTmpPaths = new List<string>();

            // Write files information
            foreach (string evPath in inFilePaths)
            {
                // Write new path
                string evRelativePath = evPath.Replace(inFilesFolder, string.Empty);

                // Create temporary file with compressed stream
                string nTmpPath = Path.GetTempFileName();
                Process evCompressorProcess = new Process();
                // The compressor is found by a bare file name, so it is looked up relative to the
                // working directory and the search path.
                evCompressorProcess.StartInfo = new ProcessStartInfo("ZalsaNia.Deployment.FileCompressor.exe", "\"" + evPath + "\" \"" + nTmpPath + "\"");
                evCompressorProcess.StartInfo.UseShellExecute = false;
                evCompressorProcess.StartInfo.CreateNoWindow = true;

                evCompressorProcess.Start();
                // The compressor's exit code is not checked, so the size recorded below is
                // whatever the temp file holds once the process has finished.
                evCompressorProcess.WaitForExit();

                // Get temporary file size
                FileInfo tmpInfo = new FileInfo(nTmpPath);

                // Append <TAB> + tmp length to record line
                evOutWriter.WriteLine(evRelativePath + "\t" + tmpInfo.Length);
                evOutWriter.Flush();

                // Add tmp to list of temporary files
                nTmpPaths.Add(nTmpPath);
            }

            // The end of the file table is the offset where the compressed data begins. For
            // example, if the table ends at byte 4096, the placeholder becomes 000004096.
            long evStartEnd = evOutStream.Position;
            evOutStream.Position = evStartHeaderData;
            evOutWriter.WriteLine("{0:D9}", evStartEnd);
            evOutWriter.Flush();
            // The stream is moved back to the end of the table so the data is appended after it
            // rather than written over it.
            evOutStream.Position = evStartEnd;

            Console.WriteLine();
            Console.WriteLine("Writing files...");
            Console.WriteLine();

            // Copy bytes from each temporary file and remove the temporary file
            foreach (string tmpPath in nTmpPaths)
            {
                Console.WriteLine(tmpPath.Replace(Path.GetTempPath(), string.Empty));
                // The temporary files are copied in the same order as the table records, which
                // keeps each size matched to its data.
                CopyBytes(tmpPath, evOutStream);
                File.Delete(tmpPath);
            }

            // Done
            evOutStream.Dispose();
            Console.WriteLine();
            Console.WriteLine("Setup generated in: " + inFileName);

            return true;
        }

        /// <summary>
        /// Adds a folder to the list of files to embed.
        /// </summary>
        /// <param name="inFolder">The folder.</param>
        /// <param name="ioFilePaths">List of file paths.</param>
        public static void AddFolder(string inFolder, List<string> ioFilePaths)
        {
            Console.WriteLine(inFolder + "\\*.*");
            // All subdirectories are included. Paths are added in the order the file system
            // returns them, which then becomes the table order.
            string[] evFiles = Directory.GetFiles(inFolder, "*.*", SearchOption.AllDirectories);
            ioFilePaths.AddRange(evFiles);
        }

        /// <summary>
	    /// Copies file bytes to specified stream.
	    /// </summary>
	    /// <param name="inFilePath">The source file path.</param>
	    /// <param name="inTgtStream">The target stream.</param>
	    /// <returns>The size in bytes copied to the target stream starting from its current position.</returns>
	    private static long CopyBytes(string inFilePath, FileStream inTgtStream)
        {
            using (FileStream nSrsStream = File.Open(inFilePath, FileMode.Open, FileAccess.Read))
            {
                long evSourceLength = nSrsStream.Length;

                try
                {
                    // An 8 MB buffer is reused for every read, so a file of any size is copied in
                    // chunks.
                    byte[] evBuffer = new byte[1024 * 1024 * 8];
                    int evRead;
                    while (true)
                    {
                        evRead = nSrsStream.Read(evBuffer, 0, evBuffer.Length);
                        if (evRead == 0)
                        {
                            break;
                        }

                        inTgtStream.Write(evBuffer, 0, evRead);
                    }
                }
                catch
                {
                    return -1;
                }

                // On success this returns the source length measured before copying started, not a
                // count of the bytes actually written.
                return evSourceLength;
            }
        }
    }
}
