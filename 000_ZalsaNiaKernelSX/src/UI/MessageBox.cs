using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Shows message boxes through the handler the application plugged in with
	/// <see cref="Session.Initialize"/>, else as plain Windows Forms message boxes; keeps the
	/// "don't show again" choices.
	/// </summary>
	public static class MessageBox
	{
		/// <summary>
		/// Names of the <see cref="Config"/> values of the choices kept across sessions, before the key.
		/// </summary>
		private const string ShowsAgainPrefix = "ShowsAgain.";
		private const string DefaultResultPrefix = "ShowsAgainDefaultResult.";

		/// <summary>
		/// The "don't show again" choices of this session by "type full name|key": whether the
		/// message shows and the answer given when it does not.
		/// </summary>
		private static readonly Dictionary<string, bool> showsAgain = new Dictionary<string, bool>();
		private static readonly Dictionary<string, byte> defaultResults = new Dictionary<string, byte>();

		private static string GetKey(Type inType, string inKey)
		{
			return inType.FullName + "|" + inKey;
		}

		/// <summary>
		/// Shows a modal message box and returns the answer.
		/// </summary>
		public static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, MessageBoxDefaultButton inDefaultButton)
		{
			ShowMessageBoxHandler lShow = Session.ShowMessageBox;
			if (lShow != null)
			{
				return lShow(inMessage, inTitle, inButtons, inIcon, inDefaultButton, null, null, DialogResult.None, false, MessageBoxType.Modal);
			}
			return (DialogResult)System.Windows.Forms.MessageBox.Show(inMessage, inTitle, (System.Windows.Forms.MessageBoxButtons)inButtons, (System.Windows.Forms.MessageBoxIcon)inIcon, (System.Windows.Forms.MessageBoxDefaultButton)inDefaultButton);
		}

		/// <summary>
		/// False once the user chose not to see the message of that type and key again, in this
		/// session or, kept in <see cref="Config"/>, in an earlier one.
		/// </summary>
		public static bool ShowsAgain(Type inType, string inKey)
		{
			bool lShows;
			return showsAgain.TryGetValue(GetKey(inType, inKey), out lShows) ? lShows : Config.GetBoolValue(inType, ShowsAgainPrefix + inKey, true);
		}

		public static void SetShowsAgain(Type inType, string inKey, bool inShows)
		{
			SetShowsAgain(inType, inKey, inShows, false);
		}

		/// <summary>
		/// Records whether the message shows again: for this session only with
		/// <paramref name="inSessionOnly"/>, else in <see cref="Config"/>.
		/// </summary>
		public static void SetShowsAgain(Type inType, string inKey, bool inShows, bool inSessionOnly)
		{
			if (inSessionOnly)
			{
				showsAgain[GetKey(inType, inKey)] = inShows;
			}
			else
			{
				showsAgain.Remove(GetKey(inType, inKey));
				Config.SetBoolValue(inType, ShowsAgainPrefix + inKey, true, inShows);
			}
		}

		/// <summary>
		/// Gets the answer recorded for a message no more shown, or <paramref name="inDefault"/>.
		/// </summary>
		public static byte ShowsAgainDefaultResult(Type inType, string inKey, byte inDefault)
		{
			byte lResult;
			return defaultResults.TryGetValue(GetKey(inType, inKey), out lResult) ? lResult : Config.GetByteValue(inType, DefaultResultPrefix + inKey, inDefault);
		}

		public static void SetShowsAgainDefaultResult(Type inType, string inKey, bool inSessionOnly, byte inResult)
		{
			if (inSessionOnly)
			{
				defaultResults[GetKey(inType, inKey)] = inResult;
			}
			else
			{
				defaultResults.Remove(GetKey(inType, inKey));
				Config.SetByteValue(inType, DefaultResultPrefix + inKey, inResult);
			}
		}
	}
}
