using System;

namespace ZalsaNia.Kernel.SX.Reflection
{
	/// <summary>
	/// Searches the assemblies of the application for the concrete classes deriving from a type, and hands an instance
	/// of each (made with its parameterless constructor) to a method; see <see cref="Assembly.AddSearch"/>.
	/// </summary>
	public class ClassInstanceSearch
	{
		private readonly Type baseType;
		private readonly Action<object> addInstance;

		public ClassInstanceSearch(Type inBaseType, Action<object> inAddInstance)
		{
			baseType = inBaseType;
			addInstance = inAddInstance;
		}

		/// <summary>
		/// Hands over an instance of each class of <paramref name="inAssembly"/> the search is for.
		/// </summary>
		public virtual void Search(System.Reflection.Assembly inAssembly)
		{
			foreach (Type lType in Assembly.GetLoadableTypes(inAssembly))
			{
				if (lType.IsClass && !lType.IsAbstract && !lType.ContainsGenericParameters && baseType.IsAssignableFrom(lType)
					&& lType.GetConstructor(Type.EmptyTypes) != null)
				{
					addInstance(Activator.CreateInstance(lType));
				}
			}
		}
	}
}
