/*
 * An assembly-internal context menu section with hidden text and priority 7, the same priority as
 * the states management section. The first read of either static name property runs Declare, which
 * creates the single cached instance and registers it with ContextMenuSectionMakerStore. Later
 * reads return names from that instance.
 */
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
    internal class SubStatesManagementContextMenuSectionMaker : ContextMenuSectionMaker
    {
        private static SubStatesManagementContextMenuSectionMaker declaredSection;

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
        /// Calling this directly while an instance is already cached replaces it and hands the
        /// store another instance.
        /// </summary>
        internal static void Declare()
        {
            declaredSection = new SubStatesManagementContextMenuSectionMaker();
            ContextMenuSectionMakerStore.AddContextMenuSectionMaker(declaredSection);
        }

        public SubStatesManagementContextMenuSectionMaker() : base()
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
                return 7;
            }
        }
    }
}
