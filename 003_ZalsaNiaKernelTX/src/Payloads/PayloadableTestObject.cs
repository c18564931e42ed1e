/*
 * Wraps a single string as a payload that can be cloned, sized in memory, written through an
 * IWriter and rebuilt from an IReader; Write and the reader constructor must keep the same field
 * order.
 */
using System;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Payloads
{
	[Guid("43749C03-B520-4A63-AD81-468AAFD96242")]
	internal sealed class PayloadableTestObject : IPayloadable, ICloneable, IMemoryUsage, IWritable
	{
		public PayloadableTestObject (string inText)
		{
			this.text = inText;
		}

		public PayloadableTestObject (PayloadableTestObject inOriginal)
		{
			this.text = inOriginal.text;
		}

		/// <summary>
		/// Reads exactly the one string that Write emits.
		/// </summary>
		internal PayloadableTestObject (IReader inReader)
		{
			this.text = inReader.ReadString ();
		}

		#region IPayloadable Members

		public string Text
		{
			get
			{
				return this.text;
			}
		}

		#endregion

		#region ICloneable Members

		public object Clone ()
		{
			// Goes through the copy constructor, so the clone shares the immutable text reference.
			return new PayloadableTestObject (this);
		}

		#endregion

		#region IMemoryUsage Members

		public long FindMemoryUsage ()
		{
			// Adds a fixed 20 to the string's own estimate.
			return 20L + SX.String.FindMemoryUsage (this.text);
		}

		#endregion

		#region IWritable Members

		public void Write (IWriter inWriter)
		{
			inWriter.Write (this.text);
		}

		#endregion

		private string text;
	}
}
