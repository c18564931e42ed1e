using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Starts and ends the root sessions of the application's assemblies: in each assembly that uses this kernel, the
	/// static class named like the given root session (e.g. "Session") in the namespace named after the assembly.
	/// </summary>
	public static class SessionManager
	{
		#region Nested types

		/// <summary>
		/// Compiles every method of the searched assemblies ahead, in pre-compilation mode.
		/// </summary>
		public class AssemblyCompilationSearch : Reflection.ClassInstanceSearch
		{
			public AssemblyCompilationSearch()
				: base(typeof(object), null)
			{
			}

			public override void Search(System.Reflection.Assembly inAssembly)
			{
				if (Reflection.Assembly.PreCompilationMode == 0)
					return;
				foreach (Type lType in Reflection.Assembly.GetLoadableTypes(inAssembly))
				{
					if (lType.ContainsGenericParameters)
						continue;
					foreach (MethodBase lMethod in lType.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
					{
						if (!lMethod.IsAbstract && !lMethod.ContainsGenericParameters)
							RuntimeHelpers.PrepareMethod(lMethod.MethodHandle);
					}
				}
			}
		}

		#endregion

		#region Fields

		private static readonly List<Type> startedSessions = new List<Type>();

		#endregion

		#region Methods

		/// <summary>
		/// Starts the root sessions not started yet, each assembly's after those of the assemblies it references.
		/// </summary>
		public static void Start(Type inRootSession)
		{
			foreach (System.Reflection.Assembly lAssembly in Reflection.Assembly.GetApplicationAssemblies())
			{
				Type lSession = lAssembly.GetType(lAssembly.GetName().Name + "." + inRootSession.Name);
				if (lSession == null || startedSessions.Contains(lSession))
					continue;
				startedSessions.Add(lSession);
				lSession.GetMethod("Start", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null)?.Invoke(null, null);
			}
		}

		/// <summary>
		/// Ends the started sessions, in the reverse order.
		/// </summary>
		public static void EndSessions()
		{
			for (int i = startedSessions.Count - 1; i >= 0; --i)
				startedSessions[i].GetMethod("End", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null)?.Invoke(null, null);
			startedSessions.Clear();
		}

		#endregion
	}
}
