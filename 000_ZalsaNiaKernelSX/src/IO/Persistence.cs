using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Writes objects with their type, and reads them back as new objects of that type. The type is recorded by the GUID of
	/// its <see cref="GuidAttribute"/>: every <see cref="IWritable"/> class or struct with one, in the loaded assemblies, is
	/// found by it. The object is read by its constructor taking (<see cref="IReader"/>, object), the object being the
	/// parent or PDM client given to the read, or else by its constructor taking an <see cref="IReader"/>.
	/// </summary>
	public static class Persistence
	{
		#region Fields

		private static readonly object sLock = new object();

		/// <summary>
		/// The persistent types by GUID, of the assemblies in <see cref="sSearchedAssemblies"/>.
		/// </summary>
		private static readonly Dictionary<System.Guid, Type> sTypes = new Dictionary<System.Guid, Type>();

		private static readonly HashSet<Assembly> sSearchedAssemblies = new HashSet<Assembly>();

		#endregion

		#region Objects

		/// <summary>
		/// Writes the GUID of the type of <paramref name="inObject"/> and then the object; a null object is written as an empty GUID.
		/// </summary>
		public static void Write(IWritable inObject, IWriter inWriter)
		{
			if (inObject == null)
			{
				inWriter.Write(System.Guid.Empty.ToByteArray());
				return;
			}
			inWriter.Write(inObject.GetType().GUID.ToByteArray());
			inObject.Write(inWriter);
		}

		/// <summary>
		/// Reads an object written by <see cref="Write"/>.
		/// </summary>
		public static object ReadNew(IReader inReader)
		{
			return ReadNew(inReader, null, null);
		}

		/// <summary>
		/// Reads an object written by <see cref="Write"/>, giving <paramref name="inParent"/> to its reading constructor.
		/// </summary>
		public static object ReadNew(IReader inReader, object inParent)
		{
			return ReadNew(inReader, inParent, null);
		}

		/// <summary>
		/// Reads an object written by <see cref="Write"/> with <paramref name="inReadConstructor"/> when given, whatever the recorded type.
		/// </summary>
		public static object ReadNew(IReader inReader, object inParent, ConstructorInfo inReadConstructor)
		{
			System.Guid lGuid = new System.Guid(inReader.ReadBytes(16));
			return Read(inReader, inParent, lGuid, inReadConstructor);
		}

		/// <summary>
		/// Like <see cref="ReadNew(IReader, object)"/>, except that an object whose type GUID is one of <paramref name="inExceptions"/>
		/// is not read: null is returned, with <paramref name="outIsException"/> set, and the reader stands after the GUID.
		/// </summary>
		public static object ReadNewWithExceptions(IReader inReader, object inParent, ICollection<System.Guid> inExceptions, out System.Guid outGuid, out bool outIsException)
		{
			outGuid = new System.Guid(inReader.ReadBytes(16));
			outIsException = inExceptions.Contains(outGuid);
			if (outIsException)
				return null;
			return Read(inReader, inParent, outGuid, null);
		}

		private static object Read(IReader inReader, object inParent, System.Guid inGuid, ConstructorInfo inReadConstructor)
		{
			if (inGuid == System.Guid.Empty)
				return null;

			ConstructorInfo lConstructor = inReadConstructor ?? FindReadConstructor(FindType(inGuid));
			object[] lArguments = lConstructor.GetParameters().Length == 2 ? new object[] { inReader, inParent } : new object[] { inReader };
			try
			{
				return lConstructor.Invoke(lArguments);
			}
			catch (TargetInvocationException e)
			{
				// The reading constructor's own exception (a bad file, a refused version) reaches the caller as thrown.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		private static ConstructorInfo FindReadConstructor(Type inType)
		{
			const BindingFlags lFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			ConstructorInfo lConstructor = inType.GetConstructor(lFlags, null, new Type[] { typeof(IReader), typeof(object) }, null)
				?? inType.GetConstructor(lFlags, null, new Type[] { typeof(IReader) }, null);
			if (lConstructor == null)
				throw new MissingMethodException("The persistent type " + inType.FullName + " has no constructor reading from an IReader.");
			return lConstructor;
		}

		#endregion

		#region Types

		/// <summary>
		/// Finds the persistent type of GUID <paramref name="inGuid"/>, searching the assemblies loaded since the last search.
		/// </summary>
		internal static Type FindType(System.Guid inGuid)
		{
			lock (sLock)
			{
				Type lType;
				if (!sTypes.TryGetValue(inGuid, out lType))
				{
					SearchLoadedAssemblies();
					if (!sTypes.TryGetValue(inGuid, out lType))
						throw new TypeLoadException("No loaded persistent type has the GUID " + inGuid.ToString("B") + ".");
				}
				return lType;
			}
		}

		/// <summary>
		/// Adds the persistent types of the loaded assemblies not searched yet.
		/// </summary>
		internal static void SearchLoadedAssemblies()
		{
			lock (sLock)
			{
				foreach (Assembly lAssembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (lAssembly.IsDynamic || !sSearchedAssemblies.Add(lAssembly))
						continue;
					foreach (Type lType in Reflection.Assembly.GetLoadableTypes(lAssembly))
					{
						if (lType.IsAbstract || lType.IsInterface || !typeof(IWritable).IsAssignableFrom(lType) || !lType.IsDefined(typeof(GuidAttribute), false))
							continue;
						Type lOther;
						if (sTypes.TryGetValue(lType.GUID, out lOther) && lOther != lType)
							throw new InvalidOperationException("The persistent types " + lOther.FullName + " and " + lType.FullName + " have the same GUID " + lType.GUID.ToString("B") + ".");
						sTypes[lType.GUID] = lType;
					}
				}
			}
		}

		#endregion

		#region Strings

		/// <summary>
		/// Writes a string that may be null.
		/// </summary>
		public static void WriteStringNull(string inString, IWriter inWriter)
		{
			inWriter.Write(inString != null);
			if (inString != null)
				inWriter.Write(inString);
		}

		/// <summary>
		/// Reads a string written by <see cref="WriteStringNull"/>.
		/// </summary>
		public static void ReadStringNull(IReader inReader, ref string outString)
		{
			outString = inReader.ReadBoolean() ? inReader.ReadString() : null;
		}

		#endregion
	}
}
