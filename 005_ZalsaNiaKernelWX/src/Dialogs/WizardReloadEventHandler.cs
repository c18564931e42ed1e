namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>Represents a method used to handle the <c>WizardReload</c> event.</summary>
	/// <param name="sender">The source of the event.</param>
	///<param name="e">A <c>WizardReloadEventArgs</c> containing the event data.</param>
	public delegate void WizardReloadEventHandler(object sender, WizardReloadEventArgs e);
}
