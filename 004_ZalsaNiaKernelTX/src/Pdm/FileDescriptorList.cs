/*
 * List of FileDescriptor that serializes itself as a 32-bit count followed by each descriptor's
 * own layout, and is rebuilt from that form by the reader constructor.
 */
using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm
{
	[Serializable]
	public sealed class FileDescriptorList : List<FileDescriptor>, ISerializable
	{
		#region Public   constructors - default

		public FileDescriptorList()
		{
		}

		#endregion Public   constructors - default

		#region Constructors - Serialization

		internal FileDescriptorList(SerializationInfo info, StreamingContext context)
			: this(new SerializationBinaryReader(info))
		{
		}

		/// <summary>
		/// The count read first seeds the capacity, and the loop reads one descriptor per slot of
		/// that capacity, in the order Write produced them.
		/// </summary>
		internal FileDescriptorList(SerializationBinaryReader inReader)
			: base(inReader.ReadInt32())
		{
			for (int i = 0; i < Capacity; i++)
			{
				Add(new FileDescriptor(inReader));
			}
		}

		#endregion Constructors - Serialization

		#region ISerializable

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			using (var writer = new SerializationBinaryWriter(info))
			{
				Write(writer);
			}
		}

		internal void Write(SerializationBinaryWriter inWriter)
		{
			inWriter.Write(Count);

			foreach (FileDescriptor fileDescriptor in this)
			{
				fileDescriptor.Write(inWriter);
			}
		}

		#endregion ISerializable
	}
}
