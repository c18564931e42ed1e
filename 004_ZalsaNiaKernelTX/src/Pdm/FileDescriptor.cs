/*
 * Identifies one stored file of a minor revision of a PDM object, together with its vault, storage
 * area, project and extensions, and turns that identity into a relative path. A file with a
 * non-empty ExplicitFileName counts as external: its path ends in a subfolder holding that name,
 * and IsFileValid skips the length and header checks for it. Value equality, hashing and the
 * binary layout written by Write and read back by the SerializationBinaryReader constructor all
 * cover the same seven fields, so a field added to one must be added to all of them.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.IO;
using FileStream = System.IO.FileStream;
using File = System.IO.File;

namespace ZalsaNia.Kernel.TX.Pdm
{
	[Serializable]
	public sealed class FileDescriptor : IEquatable<FileDescriptor>, ISerializable
	{
		public const string ToDeleteExtension = ".TD";

		/// <summary>
		/// Id de la base
		/// Peut valoir PdmObjectId.Empty dans le cas général
		/// (Ne projet pas des fichiers qui appartiennent à différentes bases)
		/// </summary>
		public PdmObjectId VaultId;

		public string StorageArea;

		/// <summary>
		/// Id du projet courant, Si PdmObjectId.Empty alors il n'y a pas de projet en cours
		/// </summary>
		public readonly PdmObjectId ProjectId;

		/// <summary>
		/// Id du part en révision mineure courante
		/// </summary>
		public MinorRevisionId MinorRevisionId;

		/// <summary>
		/// Dans le cas où l'on représente un fichier "sciettement"
		/// </summary>
		public readonly string ExplicitFileName;

		public readonly string Extension;

		/// <summary>
		/// Not set by the main constructor, only by the copy constructor, by deserialization or by
		/// assignment afterwards; where it lands in the path depends on IsExternal.
		/// </summary>
		public string AdditionalExtension;

        /// <summary>
        /// Files declared with this version or later, or with an Empty version, get the
        /// exact-length check in IsFileValid; older versions skip it.
        /// </summary>
        private static readonly SX.Version checkFileSizeVersion = new SX.Version(7, 11, 300, 0);

        public PdmObjectId ObjectId
        {
            get
            {
                return MinorRevisionId.ObjectId;
            }
        }

        public short MajorRevisionIndex
        {
            get
            {
                return MinorRevisionId.MajorRevisionIndex;
            }
        }

        public short MinorRevisionIndex
        {
            get
            {
                return MinorRevisionId.MinorRevisionIndex;
            }
        }

        public bool IsExternal
        {
            get
            {
                // Null and empty both count as not external, so an empty ExplicitFileName gets the
                // internal path layout.
                return !string.IsNullOrEmpty(ExplicitFileName);
            }
        }

        public bool HasAdditionalExtension
        {
            get
            {
                return !string.IsNullOrEmpty(AdditionalExtension);
            }
        }

        /// <summary>
        /// Le Nom de fichier LOCAL de fichier d'un part en révision mineure
        /// Format : \[PdmClassId]\[Domain]\[Name]_[MajorRevision]_[MinorRevision][Extension]
        /// </summary>
        public string FileRelativePath
        {
            get
            {
                // Création de la chaine
                var den = new System.Text.StringBuilder("\\");
                // ClassId is written as its byte value, not its name; class 3, domain D, name N,
                // revisions 1 and 2, Extension .prt and AdditionalExtension .bak give
                // \3\D\N_1_2.prt.bak.
                den.Append((byte)MinorRevisionId.ClassId);
                den.Append("\\");
                den.Append(MinorRevisionId.Domain);
                den.Append("\\");
                den.Append(MinorRevisionId.Name);
                den.Append("_");
                den.Append(MinorRevisionId.MajorRevisionIndex);
                den.Append("_");
                den.Append(MinorRevisionId.MinorRevisionIndex);

                // For an external file the revision part becomes a folder: the additional
                // extension goes on the folder name, then the explicit name and Extension follow,
                // e.g. \3\D\N_1_2.bak\a.pdf.
                if (IsExternal)
                {
                    if (HasAdditionalExtension)
                    {
                        den.Append(AdditionalExtension);
                    }

                    den.Append("\\");
                    den.Append(ExplicitFileName);
                    den.Append(Extension);
                }
                else
                {
                    den.Append(Extension);

                    if (HasAdditionalExtension)
                    {
                        den.Append(AdditionalExtension);
                    }
                }

                return den.ToString();
            }
        }

        public string OldFileRelativeName
        {
            get
            {
                // Création de la chaine
                var den = new System.Text.StringBuilder("\\D");
                // Same suffix rules as FileRelativePath, but the stem is \D followed by the minor
                // revision's identifying string instead of separate class, domain and name
                // segments.
                den.Append(MinorRevisionId.GetIdentifyingString());

                if (IsExternal)
                {
                    if (HasAdditionalExtension)
                    {
                        den.Append(AdditionalExtension);
                    }

                    den.Append("\\");
                    den.Append(ExplicitFileName);
                    den.Append(Extension);
                }
                else
                {
                    den.Append(Extension);

                    if (HasAdditionalExtension)
                    {
                        den.Append(AdditionalExtension);
                    }
                }

                return den.ToString();
            }
        }

        /// <summary>
        /// VaultId, StorageArea, Extension and ExplicitFileName may be null; Write records them as
        /// absent and the reader restores them as null.
        /// </summary>
        public FileDescriptor(PdmObjectId inVaultId, string inStorageArea, PdmObjectId inProjectId, MinorRevisionId inMinorRevisionId, string inExtension, string inExplicitFileName)
		{
			VaultId = inVaultId;
			StorageArea = inStorageArea;
			ProjectId = inProjectId;
			MinorRevisionId = inMinorRevisionId;
			Extension = inExtension;
			ExplicitFileName = inExplicitFileName;
		}

		/// <summary>
		/// Copies every field, including AdditionalExtension, so the copy compares equal to the
		/// original.
		/// </summary>
		public FileDescriptor(FileDescriptor inOriginal)
		{
			VaultId = inOriginal.VaultId;
			StorageArea = inOriginal.StorageArea;
			ProjectId = inOriginal.ProjectId;
			MinorRevisionId = inOriginal.MinorRevisionId;
			Extension = inOriginal.Extension;
			ExplicitFileName = inOriginal.ExplicitFileName;
			AdditionalExtension = inOriginal.AdditionalExtension;
		}

		#region Constructors - Serialization

		internal FileDescriptor(SerializationInfo info, StreamingContext context)
			: this(new SerializationBinaryReader(info))
		{
		}

		/// <summary>
		/// Reads in the order Write writes: a presence flag before VaultId, StorageArea, Extension,
		/// ExplicitFileName and AdditionalExtension, while ProjectId and MinorRevisionId carry no
		/// flag; a false flag leaves the field null.
		/// </summary>
		internal FileDescriptor(SerializationBinaryReader inReader)
		{
			if (inReader.ReadBoolean())
			{
				VaultId = new PdmObjectId(inReader);
			}


			if (inReader.ReadBoolean())
			{
				StorageArea = inReader.ReadString();
			}

			ProjectId = new PdmObjectId(inReader);
			MinorRevisionId = new MinorRevisionId(inReader);

			if (inReader.ReadBoolean())
			{
				Extension = inReader.ReadString();
			}

			if (inReader.ReadBoolean())
			{
				ExplicitFileName = inReader.ReadString();
			}

			if (inReader.ReadBoolean())
			{
				AdditionalExtension = inReader.ReadString();
			}
		}

		#endregion Constructors - Serialization

		#region OPERATORS

		/// <summary>
		/// Null equals only null; otherwise all seven fields must match, strings by ordinal value.
		/// The != operator is kept as the exact negation, and both Equals overloads route here.
		/// </summary>
		public static bool operator ==(FileDescriptor inFileDescriptor1, FileDescriptor inFileDescriptor2)
		{
			if (inFileDescriptor1 is null)
			{
				if (inFileDescriptor2 is null)
				{
					return (true);
				}
				else
				{
					return (false);
				}
			}
			else
			{
				if (inFileDescriptor2 is null)
				{
					return (false);
				}
				else
				{
					return (inFileDescriptor1.VaultId == inFileDescriptor2.VaultId
						&& inFileDescriptor1.StorageArea == inFileDescriptor2.StorageArea
						&& inFileDescriptor1.ProjectId == inFileDescriptor2.ProjectId
						&& inFileDescriptor1.MinorRevisionId == inFileDescriptor2.MinorRevisionId
						&& inFileDescriptor1.ExplicitFileName == inFileDescriptor2.ExplicitFileName
						&& inFileDescriptor1.Extension == inFileDescriptor2.Extension
						&& inFileDescriptor1.AdditionalExtension == inFileDescriptor2.AdditionalExtension);
				}
			}
		}

		public static bool operator !=(FileDescriptor inFileDescriptor1, FileDescriptor inFileDescriptor2)
		{
			if (inFileDescriptor1 is null)
			{
				if (inFileDescriptor2 is null)
				{
					return (false);
				}
				else
				{
					return (true);
				}
			}
			else
			{
				if (inFileDescriptor2 is null)
				{
					return (true);
				}
				else
				{
					return (inFileDescriptor1.VaultId != inFileDescriptor2.VaultId
						|| inFileDescriptor1.StorageArea != inFileDescriptor2.StorageArea
						|| inFileDescriptor1.ProjectId != inFileDescriptor2.ProjectId
						|| inFileDescriptor1.MinorRevisionId != inFileDescriptor2.MinorRevisionId
						|| inFileDescriptor1.ExplicitFileName != inFileDescriptor2.ExplicitFileName
						|| inFileDescriptor1.Extension != inFileDescriptor2.Extension
						|| inFileDescriptor1.AdditionalExtension != inFileDescriptor2.AdditionalExtension);
				}
			}
		}

		#endregion OPERATORS

		#region File

		/// <summary>
		/// Same as the full overload with the ZalsaNia header check always on.
		/// </summary>
		public bool IsFileValid(
			string inFilePath,
			SX.Version inFileVersion,
			long inFileSize,
			bool inRenameCorrupted,
			bool inDisposeFileStream,
			out FileStream outFileStream)
		{
			return IsFileValid(
				inFilePath,
				inFileVersion,
				inFileSize,
				inRenameCorrupted,
				true,
				inDisposeFileStream,
				out outFileStream);
		}

		/// <summary>
		/// Runs up to three checks and returns false at the first failure: zero length, length
		/// differing from inFileSize, and a leading string other than ZalsaNia. With
		/// inRenameCorrupted the failing file is copied to its path plus .corrupted, overwriting an
		/// earlier copy, then deleted. outFileStream is set only when the header check runs; with
		/// inDisposeFileStream false the caller gets the open read stream and must dispose it.
		/// </summary>
		public bool IsFileValid(
			string inFilePath,
			SX.Version inFileVersion,
			long inFileSize,
			bool inRenameCorrupted,
			bool inCheckZalsaNiaHeader,
			bool inDisposeFileStream,
			out FileStream outFileStream)
		{
			outFileStream = null;

			// Test si le fichier a une taille nulle
			var fileInfo = new FileInfo(inFilePath);
			if (fileInfo.Length == 0 && !IsExternal)
			{
				if (inRenameCorrupted)
				{
					// Attributes are reset first so that a read-only file can still be deleted
					// after it is copied aside.
					File.SetAttributes(inFilePath, FileAttributes.Normal);
					File.Copy(inFilePath, inFilePath + ".corrupted", true);
					File.Delete(inFilePath);
				}

				Trace.WriteTimeAndLine("FileDescriptor.IsFileValid: fileInfo.Length is 0");

				return false;
			}

			// Ne pas faire le check rapide sur fichiers de size 0, on peut sauver un truc avec un champ à 0
			// mais il faut que la version soit complètement paumée à Empty (pour ne pas supprimer le fichier)
			if (!IsExternal
				&& (inFileVersion == SX.Version.Empty || inFileVersion >= checkFileSizeVersion))
			{
				// An expected size of 0 or less means unknown and skips the comparison; expected
				// 1024 with 1000 on disk fails, expected 0 passes.
				if (inFileSize > 0 && fileInfo.Length != inFileSize)
				{
					if (inRenameCorrupted)
					{
						File.SetAttributes(inFilePath, FileAttributes.Normal);
						File.Copy(inFilePath, inFilePath + ".corrupted", true);
						File.Delete(inFilePath);
					}

					Trace.WriteTimeAndLine("FileDescriptor.IsFileValid: File size invalid " + fileInfo.Length.ToString());

					return false;
				}
			}

			// Test l'entête du fichier
			if (inCheckZalsaNiaHeader && !IsExternal)
			{
				try
				{
					// Read-only, sharing reads; if opening throws, the exception propagates and
					// the finally block sees a null stream.
					outFileStream = new FileStream(inFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
					using (IReader zalsaNiaVersionReader = new SX.IO.BinaryReader(outFileStream, true))
					{
						string zalsaNiaHeader;
						// Any read failure, such as a truncated file, is treated as a wrong header
						// rather than thrown.
						try
						{
							zalsaNiaHeader = zalsaNiaVersionReader.ReadString();
						}
						catch
						{
							zalsaNiaHeader = string.Empty;
						}

						// Ordinal comparison, so case matters: zalsania fails.
						if (!StringComparer.Ordinal.Equals(zalsaNiaHeader, "ZalsaNia"))
						{
							if (inRenameCorrupted)
							{
								File.SetAttributes(inFilePath, FileAttributes.Normal);
								File.Copy(inFilePath, inFilePath + ".corrupted", true);
								File.Delete(inFilePath);
							}

							return false;
						}
					}
				}
				finally
				{
					// Runs on every exit from the header check, including the early false return
					// and exceptions.
					if (inDisposeFileStream && outFileStream != null)
					{
						outFileStream.Dispose();
					}
				}
			}
			return true;
		}

		#endregion File

		#region Methodes   publiques

		public override string ToString()
		{
			return FileRelativePath;
		}

		/// <summary>
		/// Any non-FileDescriptor, null included, is unequal.
		/// </summary>
		public override bool Equals(object o)
		{
			return o is FileDescriptor && (this == (FileDescriptor)o);
		}

		public override int GetHashCode()
		{
			// XORs the hashes of the fields == compares, skipping nulls, so equal descriptors hash
			// alike; VaultId, StorageArea, MinorRevisionId and AdditionalExtension are public and
			// writable, so changing them on an item held in a hash-based collection changes its
			// hash.
			int hashcode = 0;

			if (VaultId != null)
			{
				hashcode = hashcode ^ VaultId.GetHashCode();
			}

			if (StorageArea != null)
			{
				hashcode = hashcode ^ StorageArea.GetHashCode();
			}

			if (ProjectId != null)
			{
				hashcode = hashcode ^ ProjectId.GetHashCode();
			}

			if (MinorRevisionId != null)
			{
				hashcode = hashcode ^ MinorRevisionId.GetHashCode();
			}

			if (ExplicitFileName != null)
			{
				hashcode = hashcode ^ ExplicitFileName.GetHashCode();
			}

			if (Extension != null)
			{
				hashcode = hashcode ^ Extension.GetHashCode();
			}

			if (AdditionalExtension != null)
			{
				hashcode = hashcode ^ AdditionalExtension.GetHashCode();
			}

			return (hashcode);
		}

		#endregion Methodes   publiques

		#region IEquatable<FileDescriptor> Members

		public bool Equals(FileDescriptor inOther)
		{
			return this == inOther;
		}

		#endregion IEquatable<FileDescriptor> Members

		#region ISerializable

		/// <summary>
		/// Overload resolution sends this to the internal Write(SerializationBinaryWriter) below;
		/// the writer is disposed afterwards.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			using (var writer = new SerializationBinaryWriter(info))
			{
				Write(writer);
			}
		}

		internal void Write(SerializationBinaryWriter inWriter)
		{
			if (VaultId != null)
			{
				inWriter.Write(true);
				VaultId.Write(inWriter);
			}
			else
			{
				inWriter.Write(false);
			}


			if (StorageArea != null)
			{
				inWriter.Write(true);
				inWriter.Write(StorageArea);
			}
			else
			{
				inWriter.Write(false);
			}

			// No presence flag for these two: they are written and read unconditionally.
			ProjectId.Write(inWriter);
			MinorRevisionId.Write(inWriter);

			if (Extension != null)
			{
				inWriter.Write(true);
				inWriter.Write(Extension);
			}
			else
			{
				inWriter.Write(false);
			}


			if (ExplicitFileName != null)
			{
				inWriter.Write(true);
				inWriter.Write(ExplicitFileName);
			}
			else
			{
				inWriter.Write(false);
			}

			if (AdditionalExtension != null)
			{
				inWriter.Write(true);
				inWriter.Write(AdditionalExtension);
			}
			else
			{
				inWriter.Write(false);
			}
		}

		#endregion ISerializable
	}
}
