/*
 * Registers four context menu section makers with the store at startup, in a fixed order, and
 * declares the statistic counting how often menu contexts are activated.
 */
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Menus
{
	static class Session
	{
		#region Internal Methods

		public static void Start()
		{
			ContextMenuSectionMakerStore.AddContextMenuSectionMaker(new GlobalContextMenuSectionMaker());
			ContextMenuSectionMakerStore.AddContextMenuSectionMaker(new DialogContextMenuSectionMaker());
			ContextMenuSectionMakerStore.AddContextMenuSectionMaker(new ContextGroupMenuSectionMaker());
			ContextMenuSectionMakerStore.AddContextMenuSectionMaker(new FinalContextMenuSectionMaker());

			Statistics.StatisticsManager.DeclareStatistic("General", "Menu Contexts Use", "How many times user activates a context in application menu. Either by clicking the tab title to activate it, or by clicking the arrow to show the drop-down menu.");
		}

		/// <summary>
		/// Does no teardown, so the makers registered by Start stay in the store.
		/// </summary>
		public static void End()
		{
		}

		#endregion Internal Methods
	}
}
