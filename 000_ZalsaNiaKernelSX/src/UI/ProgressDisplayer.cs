namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Shows the progress of a long task on the displayer the application set; does nothing
	/// without one.
	/// </summary>
	public static class ProgressDisplayer
	{
		public static IProgressDisplayer CurrentDisplayer { get; set; }

		public static bool IsActive => CurrentDisplayer != null && CurrentDisplayer.IsActive;

		/// <summary>
		/// Starts showing a progress from <paramref name="inMinimum"/> to <paramref name="inMaximum"/>.
		/// </summary>
		public static void Open(string inText, int inMinimum, int inMaximum, int inValue)
		{
			IProgressDisplayer lDisplayer = CurrentDisplayer;
			if (lDisplayer == null)
			{
				return;
			}
			lDisplayer.Minimum = inMinimum;
			lDisplayer.Maximum = inMaximum;
			lDisplayer.Value = inValue;
			lDisplayer.Text = inText;
			lDisplayer.IsActive = true;
		}

		public static void Close()
		{
			if (CurrentDisplayer != null)
			{
				CurrentDisplayer.IsActive = false;
			}
		}

		public static string Text
		{
			set
			{
				if (CurrentDisplayer != null)
				{
					CurrentDisplayer.Text = value;
				}
			}
		}

		public static int Value
		{
			set
			{
				if (CurrentDisplayer != null)
				{
					CurrentDisplayer.Value = value;
				}
			}
		}
	}
}
