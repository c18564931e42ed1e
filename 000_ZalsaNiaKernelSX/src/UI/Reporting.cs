namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Reports errors, warnings and information to the user in a message box titled with the
	/// application name, through the message box handler the application plugged in.
	/// </summary>
	public static class Reporting
	{
		public static void ReportError(string inMessage)
		{
			ReportError(inMessage, Application.Name);
		}

		public static void ReportError(string inMessage, string inTitle)
		{
			MessageBox.Show(inMessage, inTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		public static void ReportWarning(string inMessage)
		{
			ReportWarning(inMessage, Application.Name);
		}

		public static void ReportWarning(string inMessage, string inTitle)
		{
			MessageBox.Show(inMessage, inTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		public static void ReportInformation(string inMessage)
		{
			ReportInformation(inMessage, Application.Name);
		}

		public static void ReportInformation(string inMessage, string inTitle)
		{
			MessageBox.Show(inMessage, inTitle, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
		}
	}
}
