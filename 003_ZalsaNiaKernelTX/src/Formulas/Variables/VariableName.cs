namespace ZalsaNia.Kernel.TX.Formulas.Variables
{
	/// <summary>
	/// The name of a variable in a formula, as written before the '=' of "a = 2+3 [mm]": a letter or '_' followed by
	/// letters, digits or '_'.
	/// </summary>
	public sealed class VariableName
	{
		private readonly string text;

		private VariableName(string inText)
		{
			text = inText;
		}

		/// <summary>
		/// Reads a variable name, blanks around it left out; false when the text is not one.
		/// </summary>
		public static bool TryParse(string inText, out VariableName outName)
		{
			string lText = inText?.Trim() ?? string.Empty;
			bool lIsName = lText.Length > 0 && (char.IsLetter(lText[0]) || lText[0] == '_');
			for (int i = 1; lIsName && i < lText.Length; i++)
			{
				lIsName = char.IsLetterOrDigit(lText[i]) || lText[i] == '_';
			}
			outName = lIsName ? new VariableName(lText) : null;
			return lIsName;
		}

		public override string ToString()
		{
			return text;
		}
	}
}
