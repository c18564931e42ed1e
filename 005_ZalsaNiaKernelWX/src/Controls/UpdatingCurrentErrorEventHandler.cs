namespace ZalsaNia.Kernel.WX.Controls
{
   /// <summary>Represents a method used to handle the <c>UpdatingCurrentError</c> event.</summary>
	/// <param name="sender">The source of the event.</param>
	public delegate void UpdatingCurrentErrorEventHandler(object sender, UpdatingCurrentErrorEventArgs e);
}
