using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Options
{
	/// <summary>
	/// The pages of the options dialog, found in the searched assemblies.
	/// </summary>
	public static class ApplicationOptionsControlStore
	{
		private static readonly List<Type> controlTypes = new List<Type>();

		/// <summary>
		/// Gets the types of the pages, in the order they were found.
		/// </summary>
		public static IList<Type> ControlTypes
		{
			get { return controlTypes.AsReadOnly(); }
		}

		/// <summary>
		/// Adds the type of the page the assembly search made; the options dialog makes its own pages.
		/// </summary>
		public static void AddControl(object inControl)
		{
			ApplicationOptionsBaseControl lControl = (ApplicationOptionsBaseControl)inControl;
			Type lType = lControl.GetType();
			if (!controlTypes.Contains(lType))
				controlTypes.Add(lType);
			lControl.Dispose();
		}
	}
}
