using System.Collections.Generic;
using System.ComponentModel;
using SXList = ZalsaNia.Kernel.SX.Collections.Generic.List<object>;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A presettable combo box whose list proposes the values last validated in it, the latest first: each valid
	/// value validated moves to the top of the list, which keeps at most <see cref="MaximumItemsCount"/> values.
	/// The list is kept between sessions by the value preseter of the container.
	/// </summary>
	public abstract class DataGridViewRecentValuesPresettableComboBox<EditingValueTypeT, CellTypeT> : DataGridViewPresettableComboBox<EditingValueTypeT, CellTypeT>, IRecentValuesPresettableControl
		where CellTypeT : IDataGridViewCell
	{
		#region Fields

		private readonly SXList recentValues = new SXList();
		private bool presetsRecentValues = true;
		private int maximumItemsCount = 10;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Tells or sets whether the list proposes the recent values.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the list proposes the values last validated.")]
		[DefaultValue(true)]
		public virtual bool PresetsRecentValues
		{
			get { return presetsRecentValues; }
			set { presetsRecentValues = value; }
		}

		/// <summary>
		/// The number of recent values kept.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MaximumItemsCount
		{
			get { return maximumItemsCount; }
			set { maximumItemsCount = value; }
		}

		/// <summary>
		/// Compares the texts of two values: equal texts are one recent value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual IComparer<string> ItemComparer
		{
			get { return null; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Tells whether a text makes a valid value.
		/// </summary>
		internal abstract bool IsValueValid(string inValue);

		public SXList GetRecentPresetValues()
		{
			return new SXList(recentValues);
		}

		public void SetRecentPresetValues(SXList inValues)
		{
			recentValues.Clear();
			if (inValues != null)
			{
				recentValues.AddRange(inValues);
			}
			if (IsComboBoxCreated)
			{
				UpdateComboBoxItems();
			}
		}

		protected override void GetComboBoxItems(ZalsaNia.Kernel.SX.Collections.Generic.List<string> ioItems)
		{
			if (!PresetsRecentValues)
			{
				return;
			}
			foreach (object lValue in recentValues)
			{
				string lText = lValue != null ? lValue.ToString() : null;
				if (!string.IsNullOrEmpty(lText) && !ioItems.Contains(lText))
				{
					ioItems.Add(lText);
				}
			}
		}

		/// <summary>
		/// A valid value validated becomes the latest recent value.
		/// </summary>
		protected override void OnValidated(System.EventArgs e)
		{
			base.OnValidated(e);
			string lText = Text;
			if (IsDesigned || !PresetsRecentValues || string.IsNullOrEmpty(lText) || !IsValueValid(lText))
			{
				return;
			}
			IComparer<string> lComparer = ItemComparer ?? Comparer<string>.Default;
			for (int i = recentValues.Count - 1; i >= 0; i--)
			{
				string lRecent = recentValues[i] as string;
				if (lRecent != null && lComparer.Compare(lRecent, lText) == 0)
				{
					recentValues.RemoveAt(i);
				}
			}
			recentValues.Insert(0, lText);
			while (recentValues.Count > maximumItemsCount)
			{
				recentValues.RemoveAt(recentValues.Count - 1);
			}
		}

		#endregion Methods
	}
}
