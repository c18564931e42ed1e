/*
 * Extends a recent-values combo box editing control with favourite values, which are drawn on
 * their own background color. SetFavoriteValues formats the favourites through the subclass,
 * merges them into the recent preset list, sizes MaximumItemsCount to that list, and keeps the
 * formatted favourites so the owner-draw handler can look them up. Owner draw is turned on once
 * favourites are set and the inner combo box exists. Whichever of the two happens first,
 * CreateComboBoxRaw or SetFavoriteValues, the other call enables it. InitializeFromTemplate
 * replays the template's raw value lists and copies its color before the base template copy runs.
 */
using System.Drawing;
using System.Windows.Forms;
using SXDr = ZalsaNia.Kernel.SX.Drawing;
using WXDr = ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
    public abstract class DataGridViewFavoriteValuesPresettableComboBox<EditingValueTypeT, CellTypeT, FavoriteValueT> : DataGridViewRecentValuesPresettableComboBox<EditingValueTypeT, CellTypeT>
        where CellTypeT : IDataGridViewCell
	{
        private System.Drawing.Color favoriteValuesColor = (Color)WXDr.Colors.ControlEditBackgroundColor;
		[System.ComponentModel.Category("ZalsaNia"), System.ComponentModel.Description("Gets or sets the background color for favorite values.")]
        public System.Drawing.Color FavoriteValuesColor
        {
            get { return favoriteValuesColor; }
            // Assigning either of these two colors leaves the previous color in place.
            // InitializeFromTemplate writes the field directly and skips this filter.
            set
            {
                // these colors are not really favorite and sometimes confuse
                if(value == System.Drawing.SystemColors.Window || value == System.Drawing.Color.FromArgb(246, 246, 250))
                    return;

                favoriteValuesColor = value;
            }
        }

        public DataGridViewFavoriteValuesPresettableComboBox()
            : base()
        {
        }

        protected override void CreateComboBoxRaw()
		{
			base.CreateComboBoxRaw();

            // This covers favourites that were set before the combo box existed, when
            // ActivateOwnerDraw could not yet act.
            if (favoriteValues != null && favoriteValues.Count > 0)
                ActivateOwnerDraw();
		}

        private void ActivateOwnerDraw()
        {
            if (!IsComboBoxCreated)
                return;

            // Checking DrawMode first keeps the DrawItem handler from being attached twice on
            // repeated calls.
            if (ComboBox.DrawMode != System.Windows.Forms.DrawMode.OwnerDrawFixed)
            {
                ComboBox.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
                ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            }
        }

        /// <summary>
        /// favoriteValues holds the formatted favourites that the draw handler matches against. The
        /// other two lists keep the raw inputs so a template copy can replay them through
        /// FormatFavoriteValue.
        /// </summary>
        private SX.Collections.Generic.List<object> favoriteValues;
        private SX.Collections.Generic.List<FavoriteValueT> valuesAddedWithFavorites;
        private SX.Collections.Generic.List<FavoriteValueT> favoriteRealValues;

        public void SetFavoriteValues(SX.Collections.Generic.List<FavoriteValueT> inFavoriteValues)
        {
            // All three lists are created together, so a null favoriteValues means no favourites
            // have ever been set.
            if (favoriteValues == null)
            {
                favoriteValues = new SX.Collections.Generic.List<object>();
                valuesAddedWithFavorites = new SX.Collections.Generic.List<FavoriteValueT>();
                favoriteRealValues = new SX.Collections.Generic.List<FavoriteValueT>();
            }

            ActivateOwnerDraw();

            if(!PresetsRecentValues)
                // force type to combo
                DropDownStyle = ComboBoxStyle.DropDown;
            
			SX.Collections.Generic.List<object> favArr = new SX.Collections.Generic.List<object>();

            for (int i = 0; i < inFavoriteValues.Count; i++)
                favArr.Add(FormatFavoriteValue(inFavoriteValues[i]));

            SX.Collections.Generic.List<object> recentList;

            // When recent values are preset, favourites are merged into the existing recent list
            // through AddIfNewRange. Otherwise the list holds only these favourites.
            if(PresetsRecentValues)
                recentList = GetRecentPresetValues();
            else
                recentList = new SX.Collections.Generic.List<object>(inFavoriteValues.Count);

            recentList.AddIfNewRange(favArr);
            SetRecentPresetValues(recentList);

            // The item limit follows the merged list; for example, a merged list of 8 entries sets
            // the limit to 8.
            MaximumItemsCount = recentList.Count;

            favoriteValues.Clear();
            favoriteValues.AddRange(favArr);
            favoriteRealValues.Clear();
            favoriteRealValues.AddRange(inFavoriteValues);
        }

        /// <summary>
        /// The plain values go into the list before the favourites and appear in it, but only the
        /// favourites are later drawn with the favourite color.
        /// </summary>
        public void SetFavoriteValues(SX.Collections.Generic.List<FavoriteValueT> inValues, SX.Collections.Generic.List<FavoriteValueT> inFavoriteValues)
        {
            if (favoriteValues == null)
            {
                favoriteValues = new SX.Collections.Generic.List<object>();
                valuesAddedWithFavorites = new SX.Collections.Generic.List<FavoriteValueT>();
                favoriteRealValues = new SX.Collections.Generic.List<FavoriteValueT>();
            }

            ActivateOwnerDraw();

            if (!PresetsRecentValues)
            // force type to combo
                DropDownStyle = ComboBoxStyle.DropDown;

            SX.Collections.Generic.List<object> valArr = new SX.Collections.Generic.List<object>();

            for (int i = 0; i < inValues.Count; i++)
                valArr.Add(FormatFavoriteValue(inValues[i]));

			SX.Collections.Generic.List<object> favArr = new SX.Collections.Generic.List<object>();

            for (int i = 0; i < inFavoriteValues.Count; i++)
                favArr.Add(FormatFavoriteValue(inFavoriteValues[i]));

            SX.Collections.Generic.List<object> recentList;

            if (PresetsRecentValues)
                recentList = GetRecentPresetValues();
            else
                recentList = new SX.Collections.Generic.List<object>(inValues.Count + inFavoriteValues.Count);

            recentList.AddIfNewRange(valArr);
            recentList.AddIfNewRange(favArr);
            SetRecentPresetValues(recentList);

            MaximumItemsCount = recentList.Count;

            favoriteValues.Clear();
			favoriteValues.AddRange(favArr);
            valuesAddedWithFavorites.Clear();
            // The raw plain values are kept only so InitializeFromTemplate can pass them back into
            // this overload.
            valuesAddedWithFavorites.AddRange(inValues);
            favoriteRealValues.Clear();
            favoriteRealValues.AddRange(inFavoriteValues);
        }

        /// <summary>
        /// The draw handler checks favoriteValues.Contains on a string. A favourite is coloured
        /// only when its formatted object equals the item text after GetInvariantString.
        /// </summary>
        protected abstract object FormatFavoriteValue(FavoriteValueT inFavoriteValue);

        protected abstract string GetInvariantString(string inValue);

        // draws an item: if it's a favorite item, we change the background color
        private void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index, drawn when there is no item, paints nothing.
            if (e.Index < 0)
                return;

            if (favoriteValues == null)
                return;
            string value = GetInvariantString(ComboBox.Items[e.Index].ToString());
            DrawItemEventArgs dEventArgs;
			// Items whose invariant text is empty are never treated as favourites.
			if (value.Length != 0 && favoriteValues.Contains(value))
            {
                dEventArgs = new DrawItemEventArgs(e.Graphics,
                                                            e.Font,
                                                            e.Bounds,
                                                            e.Index,
                                                            e.State,
                                                            e.ForeColor,
                                                            favoriteValuesColor);
            }
            else
                dEventArgs = e;

            dEventArgs.DrawBackground();
            dEventArgs.DrawFocusRectangle();

            // The text color depends only on the selected state and ignores e.ForeColor. The text
            // is centred vertically; for example, top 20, height 18 and font height 14 give y = 20
            // + 9 − 7 = 22.
            System.Drawing.Color foreColor = (e.State & DrawItemState.Selected) != 0 ? (System.Drawing.Color)WXDr.Colors.DialogSelectedTextColor : (System.Drawing.Color)WXDr.Colors.DialogTextColor;
            dEventArgs.Graphics.DrawString(ComboBox.Items[e.Index].ToString(), Font, new SolidBrush(foreColor), e.Bounds.Left, e.Bounds.Top + e.Bounds.Height / 2 - Font.Height / 2);

        }

        public override void InitializeFromTemplate(System.Windows.Forms.Control inTemplateControl)
        {
            DataGridViewFavoriteValuesPresettableComboBox<EditingValueTypeT, CellTypeT, FavoriteValueT> comboTemplate = inTemplateControl as DataGridViewFavoriteValuesPresettableComboBox<EditingValueTypeT, CellTypeT, FavoriteValueT>;
            // The template must be the same generic instantiation of this class.
            if (comboTemplate == null)
                throw new System.Exception("Template control must be a DataGridViewFavoriteValuesPresettableComboBox.");
            // The template's raw lists are formatted again by this control, and its color is
            // copied, before the base template settings are applied.
            if (comboTemplate.favoriteValues != null && !comboTemplate.favoriteValues.IsEmpty)
            {
                SetFavoriteValues(comboTemplate.valuesAddedWithFavorites, comboTemplate.favoriteRealValues);
                favoriteValuesColor = comboTemplate.favoriteValuesColor;
            }

            base.InitializeFromTemplate(inTemplateControl);
		}
	}
}
