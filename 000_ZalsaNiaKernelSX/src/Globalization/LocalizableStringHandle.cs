namespace ZalsaNia.Kernel.SX.Globalization
{
	/// <summary>
	/// Handle of a string of a document that is localized dynamically: its identifier and its default text.
	/// </summary>
	public sealed class LocalizableStringHandle
	{
		public LocalizableStringHandle(Gun inStringId, string inDefaultString)
		{
			StringId = inStringId;
			DefaultString = inDefaultString;
		}

		public Gun StringId { get; }

		public string DefaultString { get; }
	}
}
