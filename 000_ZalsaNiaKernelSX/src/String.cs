using System;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Helpers on strings.
	/// </summary>
	public static class String
	{
		/// <summary>
		/// Translates <paramref name="inFormat"/> through the resources (the text is its own key) and formats it with the arguments.
		/// </summary>
		public static string TranslateAndFormat(System.Resources.ResourceManager inManager, string inFormat, params object[] inArguments)
		{
			string lFormat = inManager?.GetString(inFormat) ?? inFormat;
			return inArguments == null || inArguments.Length == 0 ? lFormat : string.Format(lFormat, inArguments);
		}
	}
}
