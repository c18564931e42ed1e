/*
 * Provides a context menu section with hidden text and priority 5, held as one lazily created
 * static instance. Whichever name property is read first triggers Declare, which builds the
 * instance and registers it with the store. After that, both properties return names from the
 * cached instance.
 */
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Menus
{
    public class RedirectionContextMenuSectionMaker : ContextMenuSectionMaker
    {
        private static RedirectionContextMenuSectionMaker declaredSection;

        public static string SectionName
        {
            get
            {
                // Because of this null check, simply asking for the name has a side effect: on the
                // first read it registers the section with the store.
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
            declaredSection = new RedirectionContextMenuSectionMaker();
            ContextMenuSectionMakerStore.AddContextMenuSectionMaker(declaredSection);
        }

        public RedirectionContextMenuSectionMaker() : base()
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
                return 5;
            }
        }
    }
}
