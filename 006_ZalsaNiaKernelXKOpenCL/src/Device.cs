/*
 * Wraps a native device handle, resetting its version fields and filling its extension table when
 * constructed, then answers extension queries from that table. Both constructors hand the handle
 * to the base wrapper first. If setup throws, they dispose the base wrapper before the exception
 * propagates, so a half-built Device does not keep its wrapped state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	public partial class Device : Wrapper
	{
		internal Device(nint inObject, [MarshalAs(UnmanagedType.U1)] bool inIncrementReferenceCount)
			: base(inObject, inIncrementReferenceCount)
		{
			// flag becomes true only after SetupExtensions returns; the finally block reads it to
			// tell a thrown exception apart from normal completion.
			bool flag = false;
			try
			{
				platformVersion = 0;
				deviceVersion = 0;
				languageVersion = 0;
				SetupExtensions();
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					base.Dispose(true);
				}
			}
		}

		internal Device(nint inObject)
			: base(inObject)
		{
			bool flag = false;
			try
			{
				platformVersion = 0;
				deviceVersion = 0;
				languageVersion = 0;
				SetupExtensions();
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					base.Dispose(true);
				}
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsExtensionSupported(string @extension)
		{
			// Only the presence of the key counts. The bool stored with each name is not
			// consulted, so a name mapped to false still reports true.
			return availableExtensions.ContainsKey(@extension);
		}

		protected override void Retain(nint inObject)
		{
		}

		protected override void Release(nint inObject)
		{
		}

		private static Dictionary<nint, Dictionary<string, bool>> allExtensions = new Dictionary<nint, Dictionary<string, bool>>();

		private int platformVersion;

		private int deviceVersion;

		private int languageVersion;

		private Dictionary<string, bool> availableExtensions;
	}
}
