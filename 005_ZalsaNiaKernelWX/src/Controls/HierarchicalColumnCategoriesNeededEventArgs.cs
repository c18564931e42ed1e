namespace ZalsaNia.Kernel.WX.Controls
{
    // HierarchicalColumnCategoriesNeededEventArgs: what is needed to build the columnCategories list in the ColumnCategoriesNeeded event
    public sealed class HierarchicalColumnCategoriesNeededEventArgs : System.EventArgs
    {
        /// <summary>
        /// Filled by the event handler; it stays null if no handler sets it.
        /// </summary>
        public HierarchicalColumnCategoryList ColumnCategories;
    }
}
