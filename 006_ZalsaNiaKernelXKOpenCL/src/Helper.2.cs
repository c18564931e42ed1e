namespace ZalsaNia.Kernel.XK.OpenCL
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The native arrays and object data the wrapper classes hand to the OpenCL calls.
	/// </summary>
	internal abstract partial class Helper
	{
		/// <summary>
		/// Builds the zero-terminated key/value list of context properties in unmanaged memory,
		/// which the caller frees with Marshal.FreeHGlobal. A wrapper value (a Platform) gives its
		/// handle, any other value its integer. A null list gives a null pointer (no properties).
		/// </summary>
		internal static unsafe long* BuildContextPropertyArray(IList<object> inProperties)
		{
			if (inProperties == null)
			{
				return null;
			}
			long* lArray = (long*) Marshal.AllocHGlobal((inProperties.Count + 1) * sizeof(long));
			for (int lIndex = 0; lIndex < inProperties.Count; lIndex++)
			{
				lArray[lIndex] = GetPropertyValue(inProperties[lIndex]);
			}
			lArray[inProperties.Count] = 0;
			return lArray;
		}

		/// <summary>
		/// Copies the handles of the wrappers into an unmanaged array of outCount entries, which the
		/// caller frees with Marshal.FreeHGlobal. The handles are plain values, so nothing is added
		/// to ioHandles. A null or empty collection gives a null pointer and a count of zero.
		/// </summary>
		internal static unsafe long* CreateObjectArray<T>(ICollection<T> inObjects, out int outCount, ref List<GCHandle> ioHandles)
			where T : Wrapper
		{
			outCount = inObjects == null ? 0 : inObjects.Count;
			if (outCount == 0)
			{
				return null;
			}
			long* lArray = (long*) Marshal.AllocHGlobal(outCount * sizeof(long));
			int lIndex = 0;
			foreach (T lObject in inObjects)
			{
				lArray[lIndex++] = (long) lObject.Inner;
			}
			return lArray;
		}

		/// <summary>
		/// Calls inCallback with a pointer to the data of inObjectData and its size in bytes: a
		/// wrapper gives its handle, an aligned list its block, an array its pinned elements and a
		/// value its unmanaged copy. Null gives a null pointer and a size of zero.
		/// </summary>
		internal static unsafe T ExecuteObjectData<T, U>(object inObjectData, ObjectDataCallback<T, U> inCallback, U inUserData)
		{
			if (inObjectData == null)
			{
				return inCallback(IntPtr.Zero, 0, inUserData);
			}

			Wrapper lWrapper = inObjectData as Wrapper;
			if (lWrapper != null)
			{
				IntPtr lHandle = lWrapper.Inner;
				T lResult = inCallback(new IntPtr(&lHandle), IntPtr.Size, inUserData);
				GC.KeepAlive(lWrapper);
				return lResult;
			}

			IAlignedList lList = inObjectData as IAlignedList;
			if (lList != null)
			{
				return inCallback(lList.Ptr, checked((int) lList.Size), inUserData);
			}

			Array lArray = inObjectData as Array;
			if (lArray != null)
			{
				GCHandle lPinned = GCHandle.Alloc(lArray, GCHandleType.Pinned);
				try
				{
					return inCallback(lPinned.AddrOfPinnedObject(), lArray.Length * GetTypeSize(lArray.GetType().GetElementType()), inUserData);
				}
				finally
				{
					lPinned.Free();
				}
			}

			Type lType = inObjectData.GetType();
			int lSize = GetTypeSize(lType);
			object lValue = lType.IsEnum ? Convert.ChangeType(inObjectData, Enum.GetUnderlyingType(lType)) : inObjectData;
			IntPtr lData = Marshal.AllocHGlobal(lSize);
			try
			{
				Marshal.StructureToPtr(lValue, lData, false);
				return inCallback(lData, lSize, inUserData);
			}
			finally
			{
				Marshal.FreeHGlobal(lData);
			}
		}

		/// <summary>
		/// The name of an error code (see GetErrorLabel), empty for a code without one.
		/// </summary>
		internal static string GetErrorText(int inError)
		{
			return GetErrorLabel(inError);
		}

		/// <summary>
		/// Reads the version out of a version text such as "OpenCL 1.2 ..." or "OpenCL C 2.0 ...",
		/// on the scale major * 10 + minor (12, 20); 0 when the text has no version.
		/// </summary>
		internal static int ParseVersion(string inText)
		{
			foreach (string lWord in inText.Split(' '))
			{
				string[] lParts = lWord.Split('.');
				int lMajor, lMinor;
				if (lParts.Length == 2 && int.TryParse(lParts[0], out lMajor) && int.TryParse(lParts[1], out lMinor))
				{
					return lMajor * 10 + lMinor;
				}
			}
			return 0;
		}

		/// <summary>
		/// Copies inSize bytes from inObjectPointer to the pointer given as user data.
		/// </summary>
		private static unsafe int CopyData(IntPtr inObjectPointer, int inSize, IntPtr inUserData)
		{
			System.Buffer.MemoryCopy(inObjectPointer.ToPointer(), inUserData.ToPointer(), inSize, inSize);
			return inSize;
		}

		private static long GetPropertyValue(object inValue)
		{
			Wrapper lWrapper = inValue as Wrapper;
			if (lWrapper != null)
			{
				return (long) lWrapper.Inner;
			}
			if (inValue is IntPtr)
			{
				return (long) (IntPtr) inValue;
			}
			return Convert.ToInt64(inValue);
		}
	}
}
