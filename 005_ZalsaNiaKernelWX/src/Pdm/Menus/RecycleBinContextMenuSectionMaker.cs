/*
 * Provides a context menu section with hidden text and priority 9, created and registered on first
 * use. SectionName and LocalizedSectionName both check the static field and call Declare if it is
 * empty, which adds a new instance to ContextMenuSectionMakerStore, so the first name lookup also
 * registers the section.
 */
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
    public class RecycleBinContextMenuSectionMaker : ContextMenuSectionMaker
    {
        private static RecycleBinContextMenuSectionMaker declaredSection;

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
            declaredSection = new RecycleBinContextMenuSectionMaker();
            ContextMenuSectionMakerStore.AddContextMenuSectionMaker(declaredSection);
        }

        public RecycleBinContextMenuSectionMaker() : base()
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
        /// Nine is the highest value among the six section makers here, against Main 6, Project 4,
        /// Redirection 5 and the two state sections at 7.
        /// </summary>
        public override int Priority
        {
            get
            {
                return 9;
            }
        }
    }
}
