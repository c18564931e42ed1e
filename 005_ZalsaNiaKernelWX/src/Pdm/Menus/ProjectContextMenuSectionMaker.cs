/*
 * Provides a context menu section with hidden text and priority 4, declared on demand. The first
 * read of either static name property finds the field null, runs Declare to create and register
 * the single instance, and then reads the requested name from it. Later reads reuse the cached
 * instance without registering again.
 */
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
    public class ProjectContextMenuSectionMaker : ContextMenuSectionMaker
    {
        private static ProjectContextMenuSectionMaker declaredSection;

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
        /// The name getters read Name or LocalizedName right after this returns, so declaredSection
        /// must be assigned here before the store call completes.
        /// </summary>
        internal static void Declare()
        {
            declaredSection = new ProjectContextMenuSectionMaker();
            ContextMenuSectionMakerStore.AddContextMenuSectionMaker(declaredSection);
        }

        public ProjectContextMenuSectionMaker() : base()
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
                return 4;
            }
        }
    }
}
