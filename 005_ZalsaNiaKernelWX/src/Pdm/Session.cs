using System.Drawing;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Reflection;
using ZalsaNia.Kernel.WX.Pdm.Commands;

namespace ZalsaNia.Kernel.WX.Pdm
{
	/// <summary>
	/// Session of the PDM screens: the document commands of the searched assemblies are registered, and the search
	/// result settings are read from the configuration.
	/// </summary>
	static class Session
	{
		public static void Start()
		{
			Assembly.AddSearch(new ClassInstanceSearch(typeof(PdmDocumentCommand), PdmDocumentCommandStore.AddCommand));
		}

		public static void End()
		{
		}

		/// <summary>
		/// Gets the most revisions a search returns.
		/// </summary>
		internal static int RevisionSearchMaximumResultCount
		{
			get { return Config.GetIntValue(typeof(Session), "RevisionSearchMaximumResultCount", 1000); }
		}

		/// <summary>
		/// Gets whether every second row of the search results has its own colour.
		/// </summary>
		internal static bool UseAlternatingRowsDefaultCellStyle
		{
			get { return Config.GetBoolValue(typeof(Session), "UseAlternatingRowsDefaultCellStyle", true); }
		}

		/// <summary>
		/// Gets the colour of the rows of the search results.
		/// </summary>
		internal static Color DefaultRowBackColor
		{
			get { return Color.FromArgb(Config.GetIntValue(typeof(Session), "DefaultRowBackColor", Color.White.ToArgb())); }
		}

		/// <summary>
		/// Gets the colour of every second row of the search results.
		/// </summary>
		internal static Color AlternativeRowBackColor
		{
			get { return Color.FromArgb(Config.GetIntValue(typeof(Session), "AlternativeRowBackColor", Color.FromArgb(240, 240, 240).ToArgb())); }
		}
	}
}
