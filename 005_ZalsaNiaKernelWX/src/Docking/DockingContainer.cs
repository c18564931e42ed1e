using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Objet assurant le dimensionnement et le positionnement du <see cref="DockedControl"/>.
	/// </summary>
	internal class DockingContainer : ZalsaNia.Kernel.WX.Controls.UserControl
	{
		/// <summary>
		/// Constructeur.
		/// </summary>
		internal DockingContainer()
		{
		}

		/// <summary>
		/// Méthode appelée à la création de la collection d'enfant du control.
		/// </summary>
		/// <returns></returns>
		protected override System.Windows.Forms.Control.ControlCollection CreateControlsInstance()
		{
			// Windows Forms calls this while the control is being built, so the handler is
			// attached before any child is added and no index change is missed.
			ControlCollectionWithEvents lControlCollectionWithEvents = new ControlCollectionWithEvents(this);
			lControlCollectionWithEvents.ChildIndexSet += collection_ChildIndexSet;

			return lControlCollectionWithEvents;
		}

		/// <summary>
		/// Gestionnaire de l'événement «  SetChildIndex », permet de le remonter afin de pouvoir s'y abonner.
		/// </summary>
		public event ControlCollectionWithEvents.ChildIndexEventHandler ChildIndexSet;

		/// <summary>
		/// Gestionnaire de l'événement «  SetChildIndex », permet de le remonter afin de pouvoir s'y abonner.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void collection_ChildIndexSet(object sender, ControlCollectionWithEvents.ChildIndexEventArgs e)
		{
			// The sender is replaced by this container, so subscribers see the container rather
			// than its inner collection.
			ChildIndexSet?.Invoke(this, e);
		}
	}
}
