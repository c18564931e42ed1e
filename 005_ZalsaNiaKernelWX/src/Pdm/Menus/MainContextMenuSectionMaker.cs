/*
 * Provides a context menu section with hidden text and priority 6, built lazily as one cached
 * static instance. Reading SectionName or LocalizedSectionName when nothing is cached first calls
 * Declare, which creates the instance and registers it with ContextMenuSectionMakerStore. Both
 * names are then read from that same registered instance.
 */
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
    public class MainContextMenuSectionMaker : ContextMenuSectionMaker
    {
        private static MainContextMenuSectionMaker declaredSection;

        public static string SectionName
        {
            get
            {
                if (declaredSection == null)
                {
                    Declare();
                }

                return declaredSection.Name;
            }
        }

        public static string LocalizedSectionName
        {
            get
            {
                if (declaredSection == null)
                {
                    Declare();
                }

                return declaredSection.LocalizedName;
            }
        }

        /// <summary>
        /// Each call replaces the cached instance, so calling it again after a getter has already
        /// run passes a second instance to the store.
        /// </summary>
        internal static void Declare()
        {
            declaredSection = new MainContextMenuSectionMaker();
            ContextMenuSectionMakerStore.AddContextMenuSectionMaker(declaredSection);
        }

        public MainContextMenuSectionMaker() : base()
        {
        }

        public override bool IsTextVisible
        {
            get
            {
                return false;
            }
        }

        public override int Priority
        {
            get
            {
                return 6;
            }
        }
    }
}
