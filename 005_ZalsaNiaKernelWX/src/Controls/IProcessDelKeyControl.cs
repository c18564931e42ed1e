namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a control providing the means to handle the <c>Control.DEL</c> key.</summary>
	/// <remarks>The use of the Delete key is somewhat a mess in Windows. Its is overriden by the Windows <c>Shell</c> and depends whether the host application accepts the application or not.</remarks>
	public interface IProcessDelKeyControl
	{
		/// <summary>Performs the removal of the object currently selected, like a menu command.</summary>
		/// <returns>A bool indicating if the key was actually processed by the control.</returns>
		bool ProcessDelKey();
	}
}
