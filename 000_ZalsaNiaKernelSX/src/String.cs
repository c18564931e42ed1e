using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Helpers on strings.
	/// <para>
	/// A string with substitutions starts with <see cref="SubstitutionPrefix"/>, has "{name}" placeholders in its text and ends
	/// with the values, one "{$name=value}" each: "{$}Plate {L} x {W}{$L=25}{$W=3}" reads "Plate 25 x 3".
	/// </para>
	/// </summary>
	public static class String
	{
		#region Nested types

		/// <summary>
		/// Compares strings as people sort them: case ignored and digit runs by their number ("a2" before "a10").
		/// </summary>
		private sealed class LogicalStringComparer : IComparer<string>
		{
			public int Compare(string inFirst, string inSecond)
			{
				if (inFirst == null || inSecond == null)
					return inFirst == null ? (inSecond == null ? 0 : -1) : 1;
				int i = 0, j = 0;
				while (i < inFirst.Length && j < inSecond.Length)
				{
					if (char.IsDigit(inFirst[i]) && char.IsDigit(inSecond[j]))
					{
						int lStartI = i, lStartJ = j;
						while (i < inFirst.Length && char.IsDigit(inFirst[i]))
							++i;
						while (j < inSecond.Length && char.IsDigit(inSecond[j]))
							++j;
						string lNumberI = inFirst.Substring(lStartI, i - lStartI).TrimStart('0');
						string lNumberJ = inSecond.Substring(lStartJ, j - lStartJ).TrimStart('0');
						int lResult = lNumberI.Length != lNumberJ.Length ? lNumberI.Length.CompareTo(lNumberJ.Length) : string.CompareOrdinal(lNumberI, lNumberJ);
						if (lResult != 0)
							return lResult;
					}
					else
					{
						int lResult = string.Compare(inFirst, i, inSecond, j, 1, StringComparison.CurrentCultureIgnoreCase);
						if (lResult != 0)
							return lResult;
						++i;
						++j;
					}
				}
				int lRest = (inFirst.Length - i).CompareTo(inSecond.Length - j);
				return lRest != 0 ? lRest : string.CompareOrdinal(inFirst, inSecond);
			}
		}

		#endregion

		#region Fields

		private const string SubstitutionPrefix = "{$}";

		private static readonly Regex substitutionValue = new Regex(@"\{\$([^=}]+)=([^}]*)\}");

		private static readonly Regex placeholder = new Regex(@"\{([^$}][^}]*)\}");

		public static readonly IComparer<string> LogicalComparer = new LogicalStringComparer();

		#endregion

		#region Methods

		/// <summary>
		/// Translates <paramref name="inFormat"/> through the resources (the text is its own key) and formats it with the arguments.
		/// </summary>
		public static string TranslateAndFormat(System.Resources.ResourceManager inManager, string inFormat, params object[] inArguments)
		{
			string lFormat = inManager?.GetString(inFormat) ?? inFormat;
			return inArguments == null || inArguments.Length == 0 ? lFormat : string.Format(lFormat, inArguments);
		}

		/// <summary>
		/// Bytes the string takes in memory.
		/// </summary>
		public static long FindMemoryUsage(string inString)
		{
			return inString == null ? 0 : 20 + 2L * inString.Length;
		}

		/// <summary>
		/// Hash code of the string, 0 for null.
		/// </summary>
		public static int GetHashCode(string inString)
		{
			return inString == null ? 0 : inString.GetHashCode();
		}

		public static int IndexOfLastChar(string inString, char inChar)
		{
			return inString.LastIndexOf(inChar);
		}

		public static bool HasSubstitutions(string inString)
		{
			return inString != null && inString.StartsWith(SubstitutionPrefix, StringComparison.Ordinal);
		}

		public static string AddSubstitutionPrefix(string inString)
		{
			return HasSubstitutions(inString) ? inString : SubstitutionPrefix + inString;
		}

		/// <summary>
		/// The values of the string. With <paramref name="inChecksPlaceholders"/>, throws when a value has no placeholder in the text.
		/// </summary>
		public static void ExtractSubstitutions(string inString, bool inChecksPlaceholders, out Dictionary<string, string> outValues)
		{
			outValues = new Dictionary<string, string>();
			foreach (Match lMatch in substitutionValue.Matches(inString))
				outValues[lMatch.Groups[1].Value] = lMatch.Groups[2].Value;
			if (inChecksPlaceholders)
			{
				string lText = GetText(inString);
				string lMissing = outValues.Keys.FirstOrDefault(inName => !lText.Contains("{" + inName + "}"));
				if (lMissing != null)
					throw new FormatException("The text has no placeholder {" + lMissing + "}.");
			}
		}

		/// <summary>
		/// Appends the values to <paramref name="inText"/>. When its placeholders are not those of the values, tells it in
		/// <paramref name="ioErrorMessage"/>.
		/// </summary>
		public static string AddSubstitutionValues(string inText, Dictionary<string, string> inValues, ref string ioErrorMessage)
		{
			string lText = GetText(inText);
			HashSet<string> lNames = new HashSet<string>(placeholder.Matches(lText).Cast<Match>().Select(inMatch => inMatch.Groups[1].Value));
			if (!lNames.SetEquals(inValues.Keys))
				ioErrorMessage = TranslateAndFormat(null, "The parameters of the text ({0}) are not those of the original text ({1}).", string.Join(", ", lNames), string.Join(", ", inValues.Keys));
			foreach (KeyValuePair<string, string> lValue in inValues)
				lText += "{$" + lValue.Key + "=" + lValue.Value + "}";
			return HasSubstitutions(inText) ? SubstitutionPrefix + lText : lText;
		}

		/// <summary>
		/// The text with each placeholder replaced by its value; throws when a placeholder has no value.
		/// </summary>
		public static string ApplySubstitutions(string inString)
		{
			ExtractSubstitutions(inString, false, out Dictionary<string, string> lValues);
			return placeholder.Replace(GetText(inString), inMatch =>
			{
				if (!lValues.TryGetValue(inMatch.Groups[1].Value, out string lValue))
					throw new FormatException("No value for the placeholder " + inMatch.Value + " in \"" + inString + "\".");
				return lValue;
			});
		}

		/// <summary>
		/// The text of a string with substitutions, without the prefix and the values.
		/// </summary>
		private static string GetText(string inString)
		{
			string lText = HasSubstitutions(inString) ? inString.Substring(SubstitutionPrefix.Length) : inString;
			return substitutionValue.Replace(lText, string.Empty);
		}

		#endregion
	}
}
