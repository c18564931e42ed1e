/*
 * Provides a context menu section with hidden text and priority 7, declared the first time its
 * name is needed. Both static name getters call Declare when the cached field is null, which
 * creates the instance and registers it with ContextMenuSectionMakerStore before its Name or
 * LocalizedName is returned.
 */
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
    public class StatesManagementContextMenuSectionMaker : ContextMenuSectionMaker
    {
        private static StatesManagementContextMenuSectionMaker declaredSection;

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

        internal static void Declare()
        {
            declaredSection = new StatesManagementContextMenuSectionMaker();
            ContextMenuSectionMakerStore.AddContextMenuSectionMaker(declaredSection);
        }
        
        public StatesManagementContextMenuSectionMaker() : base()
        {
        }

        public override bool IsTextVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The sub-states section maker returns the same value 7, so these two sections share this
        /// priority.
        /// </summary>
        public override int Priority
        {
            get
            {
                return 7;
            }
        }
    }
}
