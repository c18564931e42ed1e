using System.Collections.Generic;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Holds the universal property definitions by identifier.
	/// </summary>
	public static class UniversalPropertyDefinitionStore
	{
		/// <summary>
		/// Adds a definition.
		/// </summary>
		/// <param name="inDefinition"> definition</param>
		public static void AddDefinition(UniversalPropertyDefinition inDefinition)
		{
			definitions[inDefinition.Id] = inDefinition;
		}
		/// <summary>
		/// Searches a definition.
		/// </summary>
		/// <param name="inId"> identifier</param>
		/// <returns>definition, or null</returns>
		public static UniversalPropertyDefinition SearchDefinition(Gun inId)
		{
			UniversalPropertyDefinition outDefinition;
			definitions.TryGetValue(inId, out outDefinition);
			return outDefinition;
		}

		#region Private

		private static Dictionary<Gun, UniversalPropertyDefinition> definitions = new Dictionary<Gun, UniversalPropertyDefinition>();

		#endregion
	}
}
