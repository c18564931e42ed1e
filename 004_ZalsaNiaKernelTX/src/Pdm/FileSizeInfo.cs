/*
 * Holds the file size of one PDM object as a node in a tree of parent and children, raising events
 * when its size or completion flag changes. RateText gives a node's size as a percentage of the
 * summed sizes of its parent's children. FileSizeInfoList holds the children and hands element
 * reading and writing to FileSizeInfo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using Math = System.Math;

namespace ZalsaNia.Kernel.TX.Pdm
{
	[Serializable]
	public sealed class FileSizeInfo : IWritable
	{
		private PdmObjectId pdmObjectId;
		private long fileSize;
		private FileSizeInfoList children;
		private FileSizeInfo parent;
		private bool isCompleted;

		public event EventHandler FilesSizeChanged;

		public event EventHandler IsCompletedChanged;
		

		public PdmObjectId ObjectId
		{
			get
			{
				return pdmObjectId;
			}
		}


		public long FileSize
		{
			get
			{
				return fileSize;
			}
			set
			{
				// Assigning the current value raises nothing; FilesSizeChanged fires only on a
				// real change, and only on this node, not on its parent.
				if (fileSize != value)
				{
					fileSize = value;
					OnFilesSizeChanged(new EventArgs());
				}
			}
		}


		public bool IsCompleted
		{
			get
			{
				return isCompleted;
			}
			set
			{
				if (isCompleted != value)
				{
					isCompleted = value;
					OnIsCompletedChanged(new EventArgs());
				}
			}
		}


		public FileSizeInfo Parent
		{
			get
			{
				return parent;
			}
			// Setting Parent does not add this node to the parent's Children; callers keep both
			// sides in step, since RateText reads parent.Children.
			set
			{
				parent = value;
			}
		}

		public FileSizeInfoList Children
		{
			get
			{
				return children;
			}
			set
			{
				children = value;
			}
		}

		public string RateText
		{
			get
			{
				double rate;
				// Root gives 100, a parent whose own FileSize is 0 gives 0; otherwise this size
				// over the sum of the siblings' sizes, rounded to one decimal: sizes 300 and 700
				// give 30 % for the first, 1 of 3 gives 33.3 %.
				if (parent == null)
				{
					rate = 100.0;
				}
				else if (parent.FileSize == 0)
				{
					rate = 0.0;
				}
				else
				{
					long parentFilesize = 0;
					foreach (FileSizeInfo fileInfo in parent.Children)
					{
						parentFilesize += fileInfo.FileSize;
					}

					if (parentFilesize == 0)
					{
						rate = 0.0;
					}
					else
					{
						rate = Math.Round(FileSize / (double)parentFilesize * 100, 1);
					}
				}

				return rate.ToString() + " %";
			}
		}

        internal string GetSizeText(ByteUnit inByteUnit)
        {
            return ZalsaNia.Kernel.SX.Long.GetReadableFileSize(fileSize, inByteUnit, 2);
        }

        #region Events

        private void OnFilesSizeChanged(EventArgs e)
		{
			if (FilesSizeChanged != null)
			{
				FilesSizeChanged(this, e);
			}
		}

		private void OnIsCompletedChanged(EventArgs e)
		{
			if (IsCompletedChanged != null)
			{
				IsCompletedChanged(this, e);
			}
		}
		#endregion Events

		#region Public   constructors

		/// <summary>
		/// Starts at size 0 with no children list and IsCompleted false.
		/// </summary>
		public FileSizeInfo(PdmObjectId inPdmObjectId)
			:
			this(inPdmObjectId, 0, null)
		{
		}

		public FileSizeInfo(PdmObjectId inPdmObjectId, long inFileSize, FileSizeInfoList inChildren)
		{
			pdmObjectId = inPdmObjectId;
			fileSize = inFileSize;
			children = inChildren;
		}

		#endregion Public   constructors

		#region Constructors - Serialization

		internal FileSizeInfo(SerializationInfo info, StreamingContext context)
			: this((IReader)new SerializationBinaryReader(info))
		{
		}

		/// <summary>
		/// Field order must match Write: object id, size, children (read with this node as their
		/// parent argument), parent, completion flag.
		/// </summary>
		internal FileSizeInfo(IReader inReader)
		{
			pdmObjectId = new PdmObjectId(inReader);
			fileSize = inReader.ReadInt64();
			children = new FileSizeInfoList(inReader, this);
            parent = new FileSizeInfo(inReader);
			isCompleted = inReader.ReadBoolean();
		}

		#endregion Constructors - Serialization

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			using (var writer = new SerializationBinaryWriter(info))
			{
				Write(writer);
			}
		}

		public void Write(IWriter inWriter)
		{
			pdmObjectId.Write(inWriter);
			inWriter.Write(fileSize);
			children.Write(inWriter);
            parent.Write(inWriter);
            inWriter.Write(isCompleted);
		}
	}

	[Serializable]
	public sealed class FileSizeInfoList : SX.Collections.Generic.List<FileSizeInfo>
	{
		#region Public   constructors - default

		public FileSizeInfoList()
		{
		}

		public FileSizeInfoList(int inCapacity)
			: base(inCapacity)
		{
		}

		public FileSizeInfoList(FileSizeInfoList inOriginal)
			: base(inOriginal, false)
		{
		}

		public FileSizeInfoList(SX.IO.IReader inReader, object inParent)
			: base(inReader, inParent)
		{
		}

		#endregion Public   constructors - default

		/// <summary>
		/// inParent is not passed on, so elements read here get no Parent from it.
		/// </summary>
		protected override FileSizeInfo ReadNewObject(SX.IO.IReader inReader, object inParent)
		{
			return new FileSizeInfo(inReader);
		}

		protected override void WriteObject(FileSizeInfo inObject, SX.IO.IWriter inWriter)
		{
			inObject.Write(inWriter);
		}
	}
}
