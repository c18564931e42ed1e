namespace ZalsaNia.Kernel.WX
{
	/// <summary>Represents a method used to handle the <c>GettingErrorReportCustomHeaderMessage</c> event.</summary>
	public delegate void CustomHeaderMessageEventHandler(object sender, CustomHeaderMessageEventArgs e);
}
