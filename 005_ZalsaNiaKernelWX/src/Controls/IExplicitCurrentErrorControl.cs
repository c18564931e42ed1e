namespace ZalsaNia.Kernel.WX.Controls
{
   /// <summary>Represents a control that can be explicitely forced into an error state.</summary>
	public interface IExplicitCurrentErrorControl : ICurrentErrorControl, IControl
	{
      /// <summary>Current error of the control.</summary>
		/// <param name="inError">The error message.</param>
		void SetCurrentError(string inError);

      /// <summary>Gets or sets the error of the control.</summary>
		/// <param name="outError">The error to display.</param>
		/// <returns><c>true</c> if the error has been updated, <c>false</c> otherwise.</returns>
		bool NotifyUpdateCurrentError(out string outError);

      /// <summary>Raises the <c>CurrentErrorChanged</c> event of the control.</summary>
		/// <param name="e">The event data.</param>
		void NotifyCurrentErrorChanged(System.EventArgs e);

      /// <summary>Raises the <c>UpdatingCurrentError</c> event of the control.</summary>
		/// <param name="e">The event data.</param>
		void NotifyUpdatingCurrentError(UpdatingCurrentErrorEventArgs e);
	}
}
