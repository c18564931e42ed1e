namespace ZalsaNia.Kernel.TX.Documents
{
    using ZalsaNia.Kernel.SX;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using IOBinaryReader = SX.IO.BinaryReader;
    /// <summary>
    /// Reads the checksum stored in a document header, and computes an XOR checksum over the bytes
    /// that follow the header.
    /// </summary>
    public static class DocumentChecksummer
    {
        // Win32 File I/O API constants for cache management
        private const uint GENERIC_READ = 0x80000000;
        private const uint FILE_FLAG_NO_BUFFERING = 0x20000000;

        // Win32 File I/O API declarations for cache management
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateFile(
            string lpFileName,
            uint dwDesiredAccess,
            uint dwShareMode,
            IntPtr lpSecurityAttributes,
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>Version from which a global checksum is stored in a file</summary>
        internal static readonly SX.Version GlobalChecksumVersion = new SX.Version(7, 12, 228, 0);

        /// <summary>Reads the file checksum stored in a docmument and returns whether this was succesful. Writes the result to <paramref name="outChecksum"/>
        /// and whether the file is recognized as a ZalsaNia file to <paramref name="outHasZalsaNiaHeader"/></summary>
        public static bool ReadFileChecksum(string inFullName, out ulong outChecksum, out bool outHasZalsaNiaHeader)
        {
            // FileShare.Read lets other readers keep the file open while the header is read.
            var reader = new IOBinaryReader(new FileStream(inFullName, FileMode.Open, FileAccess.Read, FileShare.Read));
            outHasZalsaNiaHeader = false;

            try
            {
                ulong? storedChecksum;
                // This throws NotAZalsaNiaFileException for a foreign file. The catch below then
                // returns false and leaves outHasZalsaNiaHeader false.
                InitializeReader(reader, out storedChecksum);
                // This is reached only when the header string and version were read without an
                // exception.
                outHasZalsaNiaHeader = true;

                if (storedChecksum.HasValue)
                {
                    outChecksum = storedChecksum.Value;
                    return true;
                }

                // No checksum stored (old file version)
                outChecksum = 0;
                // A file whose version is below GlobalChecksumVersion has a valid header but no
                // stored checksum.
                return false;
            }
            catch
            {
                // Any read failure, including a bad header, is reported as false with a checksum
                // of 0 and is not rethrown.
                outChecksum = 0;
                return false;
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Invalidates the file system cache for a specific file path.
        /// This forces the OS to re-read the file from disk on next access,
        /// bypassing the file system cache.
        /// </summary>
        public static void InvalidateReadCache(string inFilePath)
        {
            // Share mode 0 asks for exclusive access. The open fails while another handle is open,
            // and then nothing happens.
            IntPtr fileHandle = CreateFile(
                inFilePath,
                GENERIC_READ,
                0,                    // exclusive access for consistency
                IntPtr.Zero,
                3,                    // OPEN_EXISTING
                FILE_FLAG_NO_BUFFERING,
                IntPtr.Zero);

            // The handle is closed right away. Nothing is read through it.
            if (fileHandle != IntPtr.Zero)
            {
                // Close causes OS to invalidate file system cache for this path
                CloseHandle(fileHandle);
            }
        }

        /// <summary>
        /// Calculates the checksum of the file contents for global integrity verification.
        /// This checksum is independent of the file path and only depends on the actual file bytes.
        /// </summary>
        /// <returns>The calculated 64-bit checksum using XOR-based algorithm, or 0 if no data available.</returns>
        public static unsafe ulong ComputeFileChecksum(string inFullName)
        {
            // Invalidate OS file system cache BEFORE opening
            InvalidateReadCache(inFullName);

            // SequentialScan hint tells OS this is a scan-once operation
            var reader = new IOBinaryReader(new FileStream(inFullName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan));
            try
            {
                ulong checksum = 0;

                // The checksum covers only the bytes after the header, version and any stored
                // checksum. This keeps the stored value out of its own input.
                InitializeReader(reader, out _);

                // Use binary reading for performance instead of ReadLine()
                // Process 8 bytes at a time (ulong) for optimal speed
                long startPosition = reader.Position;
                byte[] buffer = new byte[4096]; // 4KB buffer for efficient I/O
                int bytesRead;

                // Calculate alignment to ensure 8-byte boundaries
                int alignment = checked((int)(startPosition & 0x7)); // & 7 = % 8 but faster
                // Bytes before the next 8-byte file offset are folded in at their position within
                // a word. Example: a start position of 13 gives alignment 5, so 3 bytes are read
                // and shifted into bits 40, 48 and 56.
                if (alignment != 0)
                {
                    // XOR remaining bytes to align to 8-byte boundary
                    bytesRead = reader.ReadBytes(buffer, 0, checked(sizeof(ulong) - alignment));
                    for (int i = 0; i < bytesRead; i = checked(i + 1))
                    {
                        // The shift puts each byte where it would sit in the word covering that
                        // file offset, so leading bytes line up with the later ulong reads.
                        checksum ^= (ulong)buffer[i] << checked(8 * (i + alignment));
                    }
                }

                // Read data in large chunks and XOR as ulong values
                fixed (byte* pBuffer = buffer)
                {
                    // The buffer is pinned so that it can be read as 8-byte words. The words are
                    // taken in the machine's byte order.
                    ulong* pUlong = (ulong*)pBuffer;
                    while ((bytesRead = reader.ReadBytes(buffer, 0, buffer.Length)) > 0)
                    {
                        // Process complete ulong values
                        int ulongCount = bytesRead / sizeof(ulong);
                        for (int i = 0; i < ulongCount; i = checked(i + 1))
                        {
                            // XOR does not depend on order. Swapping two whole aligned words
                            // therefore leaves the checksum unchanged.
                            checksum ^= (ulong)pUlong[i];
                        }

                        // Handle remaining bytes (partial ulong at end of buffer)
                        bytesRead &= 0x7; // % 8 but faster
                        // Leftover bytes of a read that is not a multiple of 8 are shifted from
                        // bit 0 upward. For example, 4100 bytes read gives 512 words plus 4 bytes.
                        if (bytesRead > 0)
                        {
                            // The leftover bytes start right after the last whole word in the
                            // buffer.
                            byte* pRemainder = (byte*)pUlong + checked(sizeof(ulong) * ulongCount);
                            for (int i = 0; i < bytesRead; i = checked(i + 1))
                            {
                                checksum ^= (ulong)pRemainder[i] << checked(8 * i);
                            }
                        }
                    }
                }

                return checksum;
            }
            finally
            {
                // An error on close is ignored, so it cannot replace the checksum result or the
                // exception from the try block.
                try
                {
                    reader.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reads header and version from stream. Throws NotAZalsaNiaFileException if the header is not recognized.
        /// </summary>
        internal static void InitializeReader(SX.IO.IReader ioReader, out ulong? outChecksum)
        {
            // The checksum stays null unless the file version is new enough to carry one.
            outChecksum = null;

            string header;
            try
            {
                header = ioReader.ReadString();
            }
            catch
            {
                // A failed string read is treated as an empty header. The mismatch check below
                // then throws NotAZalsaNiaFileException instead of the read error.
                header = string.Empty;
            }

            // The header is compared ordinally, so case and culture differences count as a
            // mismatch.
            if (!System.StringComparer.Ordinal.Equals(header, "ZalsaNia"))
            {
                // When the reader wraps a file, the file name is added to the exception message to
                // help diagnosis.
                FileStream fileStream = ioReader.Stream as FileStream;
                if (fileStream != null)
                {
                    string fileName = fileStream.Name ?? "No Name";
                    throw new NotAZalsaNiaFileException(
                        $"Not a ZalsaNia file. FileSize: {fileStream.Length.ToString()} String read: {header} FileName: {fileName}");
                }

                throw new NotAZalsaNiaFileException(
                    $"Not a ZalsaNia file. FileSize: {ioReader.Stream.Length} String read: {header}");
            }

            // The version is stored on the reader so that later reads can depend on it. It must be
            // read right after the header.
            ioReader.FileVersion = (SX.Version)ioReader.ReadInt32();

            // Read the checksum if it's at least 7.12.228
            if (ioReader.FileVersion >= GlobalChecksumVersion)
            {
                // The checksum is present only from GlobalChecksumVersion onward. Reading it for
                // older files would consume content bytes.
                outChecksum = ioReader.ReadUInt64();
            }
        }
    }
}
