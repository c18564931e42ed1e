namespace ZalsaNia.Kernel.WX
{
	/// <summary>Represents a method used to handle the <c>UnhandledExceptionThrown</c> event.</summary>
	internal delegate void UnhandledExceptionThrownEventHandler(object sender, UnhandledExceptionThrownEventArgs e);
}
