using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZalsaNia.Kernel.SX.Reflection
{
	/// <summary>
	/// The assemblies of the application: those that use this kernel. Searches added with <see cref="AddSearch"/> run on
	/// each of them, those loaded later included.
	/// </summary>
	public static class Assembly
	{
		#region Fields

		private static readonly object syncRoot = new object();

		private static readonly List<ClassInstanceSearch> searches = new List<ClassInstanceSearch>();

		private static readonly List<System.Reflection.Assembly> searchedAssemblies = new List<System.Reflection.Assembly>();

		#endregion

		#region Properties

		/// <summary>
		/// Whether the assemblies are compiled ahead as they are searched (command line switch "/precompile"): 0 when not.
		/// </summary>
		public static int PreCompilationMode { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Runs the search on the assemblies of the application, and on those loaded later.
		/// </summary>
		public static void AddSearch(ClassInstanceSearch inSearch)
		{
			System.Reflection.Assembly[] lAssemblies;
			lock (syncRoot)
			{
				searches.Add(inSearch);
				lAssemblies = GetApplicationAssemblies().ToArray();
			}
			foreach (System.Reflection.Assembly lAssembly in lAssemblies)
				inSearch.Search(lAssembly);
		}

		/// <summary>
		/// Loads the assembly file and runs the searches on it.
		/// </summary>
		public static System.Reflection.Assembly Load(string inPath)
		{
			System.Reflection.Assembly lAssembly = System.Reflection.Assembly.LoadFrom(inPath);
			ClassInstanceSearch[] lSearches;
			lock (syncRoot)
			{
				if (searchedAssemblies.Contains(lAssembly))
					return lAssembly;
				searchedAssemblies.Add(lAssembly);
				lSearches = searches.ToArray();
			}
			foreach (ClassInstanceSearch lSearch in lSearches)
				lSearch.Search(lAssembly);
			return lAssembly;
		}

		/// <summary>
		/// The type of that full name in the loaded assemblies, null when there is none.
		/// </summary>
		public static Type GetTypeFromName(string inFullName)
		{
			if (string.IsNullOrEmpty(inFullName))
				return null;
			Type lType = Type.GetType(inFullName);
			if (lType != null)
				return lType;
			foreach (System.Reflection.Assembly lAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				lType = lAssembly.GetType(inFullName);
				if (lType != null)
					return lType;
			}
			return null;
		}

		/// <summary>
		/// An instance of the type of that full name made with its parameterless constructor, null when there is no such type.
		/// </summary>
		public static object CreateInstanceFromName(string inFullName)
		{
			Type lType = GetTypeFromName(inFullName);
			return lType == null ? null : Activator.CreateInstance(lType);
		}

		/// <summary>
		/// The assemblies of the application: this kernel and the loaded assemblies that reference it, with the assemblies
		/// they reference that reference it too (loaded now), each after those it references. Marks them searched.
		/// </summary>
		internal static List<System.Reflection.Assembly> GetApplicationAssemblies()
		{
			string lKernelName = typeof(Assembly).Assembly.GetName().Name;
			List<System.Reflection.Assembly> lOrdered = new List<System.Reflection.Assembly>();
			HashSet<string> lVisited = new HashSet<string>();
			void Visit(System.Reflection.Assembly inAssembly)
			{
				if (!lVisited.Add(inAssembly.FullName))
					return;
				AssemblyName[] lReferences = inAssembly.GetReferencedAssemblies();
				if (inAssembly.GetName().Name != lKernelName && !lReferences.Any(inName => inName.Name == lKernelName))
					return;
				foreach (AssemblyName lReference in lReferences)
				{
					try
					{
						Visit(System.Reflection.Assembly.Load(lReference));
					}
					catch (Exception e) when (e is System.IO.IOException || e is BadImageFormatException)
					{
					}
				}
				lOrdered.Add(inAssembly);
			}
			foreach (System.Reflection.Assembly lAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (!lAssembly.IsDynamic && !lAssembly.ReflectionOnly)
					Visit(lAssembly);
			}
			foreach (System.Reflection.Assembly lAssembly in lOrdered)
			{
				if (!searchedAssemblies.Contains(lAssembly))
					searchedAssemblies.Add(lAssembly);
			}
			return lOrdered;
		}

		/// <summary>
		/// The types of the assembly that could be loaded.
		/// </summary>
		internal static IEnumerable<Type> GetLoadableTypes(System.Reflection.Assembly inAssembly)
		{
			try
			{
				return inAssembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(inType => inType != null);
			}
		}

		#endregion
	}
}
