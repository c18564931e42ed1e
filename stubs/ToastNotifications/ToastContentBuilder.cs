// Stand-in for Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder (Windows 10 toast notifications): only the
// members ZalsaNia'Update calls. There is no Windows notification center here: Show writes the toast to the standard
// output, one line.
using System;
using System.Collections.Generic;

namespace Microsoft.Toolkit.Uwp.Notifications
{
	public enum ToastDuration
	{
		Short,
		Long
	}

	public enum ToastGenericAppLogoCrop
	{
		Default,
		None,
		Circle
	}

	/// <summary>
	/// The toast shown, as its Show callback sees it.
	/// </summary>
	public class ToastNotification
	{
		public string Tag { get; set; }
	}

	public class ToastContentBuilder
	{
		private readonly List<string> texts = new List<string>();
		private readonly List<string> arguments = new List<string>();
		private Uri logo;
		private Uri image;
		private Uri protocol;
		private ToastDuration duration;

		public ToastContentBuilder AddAppLogoOverride(Uri inUri, ToastGenericAppLogoCrop inCrop)
		{
			logo = inUri;
			return this;
		}

		public ToastContentBuilder AddArgument(string inKey, string inValue)
		{
			arguments.Add(inKey + "=" + inValue);
			return this;
		}

		public ToastContentBuilder AddArgument(string inKey, int inValue)
		{
			return AddArgument(inKey, inValue.ToString());
		}

		public ToastContentBuilder AddText(string inText)
		{
			texts.Add(inText);
			return this;
		}

		public ToastContentBuilder AddInlineImage(Uri inUri)
		{
			image = inUri;
			return this;
		}

		public ToastContentBuilder SetToastDuration(ToastDuration inDuration)
		{
			duration = inDuration;
			return this;
		}

		public ToastContentBuilder SetProtocolActivation(Uri inUri)
		{
			protocol = inUri;
			return this;
		}

		/// <summary>
		/// Lets the caller set up the toast (its tag), then shows it.
		/// </summary>
		public void Show(Action<ToastNotification> inCustomize)
		{
			ToastNotification lToast = new ToastNotification();
			inCustomize?.Invoke(lToast);
			Console.WriteLine("Toast [" + lToast.Tag + "] " + string.Join(" | ", texts) + (protocol != null ? " -> " + protocol : string.Empty) + " (" + duration + ")");
		}
	}
}
