using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Units;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Units;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// How the integer and real edits read their texts, kept apart from the window so that the window
	/// does not depend on the edit controls.
	/// </summary>
	public partial class ApplicationWindow
	{
		#region Edits

		/// <summary>
		/// Reads the value of an integer edit; an application may read it otherwise.
		/// </summary>
		internal virtual bool MakeIntegerEditValue(IntegerEdit inEdit, string inText, out int? outValue, out int outErrIx, out string outErrMsg)
		{
			return MakeIntegerEditValueImpl(inEdit, inText, out outValue, out outErrIx, out outErrMsg);
		}

		/// <summary>
		/// Reads an integer in the bounds of inEdit; an empty text is no value.
		/// </summary>
		internal static bool MakeIntegerEditValueImpl(IntegerEdit inEdit, string inText, out int? outValue, out int outErrIx, out string outErrMsg)
		{
			outValue = null;
			outErrIx = 0;
			outErrMsg = null;

			string lText = inText == null ? string.Empty : inText.Trim();
			if (lText.Length == 0)
				return true;

			if (!int.TryParse(lText, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out int lValue))
			{
				outErrMsg = ZalsaNia.Kernel.WX.Controls.Resources.Manager.GetString("Invalid integer value.");
				return false;
			}

			if (lValue < inEdit.MinimumValue || lValue > inEdit.MaximumValue)
			{
				outErrMsg = string.Format(ZalsaNia.Kernel.WX.Controls.Resources.Manager.GetString("The value must be between {0} and {1}."), inEdit.MinimumValue, inEdit.MaximumValue);
				return false;
			}

			outValue = lValue;
			return true;
		}

		/// <summary>
		/// Reads the value of a real edit; an application may read it otherwise.
		/// </summary>
		internal virtual bool MakeRealEditValue(RealEdit inEdit, string inText, out Real outValue, out int outErrIx, out string outErrMsg)
		{
			return MakeRealEditValueImpl(inEdit, inText, out outValue, out outErrIx, out outErrMsg);
		}

		/// <summary>
		/// Reads a value in the unit format of inEdit; the whole text must be read.
		/// </summary>
		internal static bool MakeRealEditValueImpl(RealEdit inEdit, string inText, out Real outValue, out int outErrIx, out string outErrMsg)
		{
			outValue = default(Real);
			outErrIx = 0;
			UnitFormat lFormat = inEdit.UnitFormat;
			string lText = inText == null ? string.Empty : inText.TrimEnd();

			if (!lFormat.TryParse(lFormat.UnitType, lFormat.UnitIndex, lText, ref outErrIx, out double lValue, out outErrMsg))
				return false;

			if (outErrIx < lText.Length)
			{
				outErrMsg = Resources.Manager.GetString("Invalid value.");
				return false;
			}

			outValue = new Real(lValue, lFormat);
			return true;
		}

		/// <summary>
		/// Gets the unit format a real edit starts with.
		/// </summary>
		internal virtual UnitFormat GetRealEditDefaultUnitFormat(RealEdit inEdit)
		{
			return new UnitFormat(inEdit.UnitType);
		}

		/// <summary>
		/// Checks the completion an integer edit proposes; an application may refuse it.
		/// </summary>
		internal virtual void CheckEditCompletion(IntegerEdit inEdit, CompletionCheckingEventArgs e)
		{
		}

		/// <summary>
		/// Checks the completion a real edit proposes; an application may refuse it.
		/// </summary>
		internal virtual void CheckEditCompletion(RealEdit inEdit, CompletionCheckingEventArgs e)
		{
		}

		#endregion Edits
	}
}
