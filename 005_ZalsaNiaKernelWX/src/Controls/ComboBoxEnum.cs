/*
 * Fills a drop-down list with the members of an enum type that is looked up by its full name, and
 * keeps a parallel integer list so that Items[i] always shows the member whose value is
 * enumValues[i]. Each setter that changes the filter (type name, minimum, maximum, skipped values,
 * sorting) rebuilds both lists through UpdateValues, which restores the previous selection if that
 * value is still listed. SelectedValue, EditingValue, FormatValue and ParseValue convert between
 * enum values and display texts through that pairing, while the preset methods work on the list
 * index instead.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Diagnostics;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// ComboBoxEnum is similar to ComboBox control but adds 
	/// some functionality required to edit enumeration type.
	/// </summary>
	[ToolboxBitmap(typeof(ComboBox))]
	public class ComboBoxEnum : ComboBox , IDefaultValueProviderControl, IPresettableControl, IControl
	{
		private string enumTypeFullName = null;
		private Type enumType = null;
		private IntList enumValues = null;
		private string [] enumNames = null;
		private int minimumValue = 1;
		private int maximumValue = 99;
		private IntList skippedValues = new IntList();
		private bool sortsValues = false;
		private CompareDelegate comparerDelegate = null;
		private int? defaultValue = null;

		/// <summary>
		/// default constructor
		/// </summary>
		public ComboBoxEnum()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			
			// Calling UpdateValues here is harmless because the type name is still null, so it
			// returns early, before the comparer assigned on the next line is needed.
			SortsValues = true;
			comparerDelegate = string.Compare;
		}

		#region Properties

		/// <summary>
		/// Hidden from the property grid and from designer serialization, so the DropDownList style
		/// set by the constructor stays in place.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(false)]
		public new ComboBoxStyle DropDownStyle
		{
			get { return base.DropDownStyle; }
			set { base.DropDownStyle = value; }
		}

		/// <summary>
		/// Gets or sets the full name of enumeration type
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the full name of enumeration type.")]
		[Localizable(false)]
		public string EnumTypeFullName
		{
			get { return enumTypeFullName; }

			set
			{
				enumTypeFullName = value;

				UpdateValues();
				// After the list is rebuilt, one specific enum type is made read-only by disabling
				// the control when the current document is only analyzed.
				if (Application.CurrentDocument != null && Application.CurrentDocument.IsAnalyzedOnly && value == "ZalsaNia.Cad.Design.DB.Materials.MaterialCategory")
				  this.Enabled = false;
			}
		}

		/// <summary>
		/// Gets or sets the minimum value, enumeration values before this one
		/// are ignored
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the minimum value, enumeration values before this one are ignored.")]
		[DefaultValue(1)]
		[Localizable(false)]
		public int MinimumValue
		{
			get { return minimumValue; }
			set
			{
				minimumValue = value;

				UpdateValues();
			}

		}

		/// <summary>
		/// Gets or sets the maximum value, enumeration values after this one
		/// are ignored
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the maximum value, enumeration values after this one are ignored.")]
		[DefaultValue(99)]
		[Localizable(false)]
		public int MaximumValue
		{
			get { return maximumValue; }
			set
			{
				maximumValue = value;

				UpdateValues();
			}
		}

		/// <summary>
		/// Gets or sets the enumeration values to ignore
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
		public IntList SkippedValues
		{
			get { return skippedValues; }

			set
			{
				skippedValues = value;

				UpdateValues();
			}
		}

		/// <summary>
		/// Gets or sets the value of enumeration of the selected item
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
		[Localizable(false)]
		public new int SelectedValue
		{
			// Returns -1 when no list has been built yet or nothing is selected; otherwise it
			// relies on Items and enumValues sharing the same order.
			get { return enumValues != null && base.SelectedIndex != -1 ? enumValues [base.SelectedIndex] : -1; }

			set
			{
				// Ignored while IsDesigned is true. A value that is not listed makes IndexOf
				// return -1, which clears the selection.
				if (IsDesigned)
					return;
				base.SelectedIndex = enumValues.IndexOf(value);
			}
		}

		/// <summary>
		/// Gets or sets the default value.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the default value.")]
		[DefaultValue(null)]
		public int? DefaultValue
		{
			get { return defaultValue; }
			set { defaultValue = value; }
		}

		/// <summary>
		/// Tells or sets whether to automatically sort the values 
		/// in alphabetic order
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether to automatically sort the values in alphabetic order.")]
		[DefaultValue(true)]
		[Localizable(false)]
		public bool SortsValues
		{
			get { return sortsValues; }

			set
			{
				sortsValues = value;

				UpdateValues();
			}
		}

		/// <summary>
		/// Gets and sets compare function.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(false)]
		public CompareDelegate Comparer
		{
			get { return comparerDelegate; }
			set { comparerDelegate = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Updates the values in the list
		/// </summary>
		public void UpdateValues()
		{
			if (IsDesigned)
				return;

			if (string.IsNullOrEmpty(enumTypeFullName))
				return;
			
			// The selection must be read before Items is cleared, because clearing resets the
			// selected index to -1.
			int selectedValue = SelectedValue;

			enumType = ZalsaNia.Kernel.SX.Reflection.Assembly.GetTypeFromName(enumTypeFullName);

			// At this point enumType has already been overwritten, while enumNames and enumValues
			// still describe the previous type.
			if (enumType == null || enumType.IsEnum == false)
				throw new Exception("Invalid enum type.");

			enumNames = Enum.GetNames (enumType);

			enumValues = new IntList(enumNames.Length);

			BeginUpdate();
			Items.Clear();

			for (int i = 0; i < enumNames.Length; i++)
			{
				// Yields the member's underlying numeric value. Two names sharing a value both get
				// listed, and IndexOf then finds only the first of them.
				int value = Convert.ToInt32(Enum.Parse(enumType, enumNames [i]));

				// With the default range 1 to 99, a member with value 0 or 100 is left out of the
				// list.
				if (value < minimumValue || value > maximumValue)
					continue;

				if (skippedValues != null && skippedValues.Contains(value))
					continue;

				enumValues.Add(value);
				// test if there is a key in the dictionary
				string itemText = "$" + enumNames[i];
				// If GetItemText hands back the "$Name" key unchanged, the text is looked up for
				// the enum type in ResourceDictionary instead. A null from there falls back to the
				// raw member name.
				string resourceText = GetItemText(itemText);
				if (resourceText == itemText)
					resourceText = ResourceDictionary.GetString(enumType, "$" + enumNames[i], false);
				if (resourceText == null)
					resourceText = enumNames [i];
				Items.Add(resourceText);
			}

			// An exchange sort that swaps each text together with its value. For example, texts
			// ["Red","Blue"] with values [2,1] become ["Blue","Red"] with values [1,2].
			if (sortsValues)
			{
				// sort the whole list, including the values
				for (int i = 0; i < enumValues.Count; i++)
				{
					for (int j = i + 1; j < enumValues.Count; j++)
					{
						if (comparerDelegate((string)Items [i], (string)Items [j]) > 0)
						{
							object temp = Items [i];

							Items [i] = Items [j];
							Items [j] = temp;

							enumValues.Swap(i, j);
						}
					}
				}
			}

			EndUpdate();

			// reselect the item if exists
			if (enumValues.Contains(selectedValue))
				SelectedValue = selectedValue;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Traces each selection change by member name. A value that has no named member makes
		/// Enum.GetName return null, and nothing is traced.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);

			// trace the change
			string enumName = null;
			int value = SelectedValue;

			if (value != -1)
				enumName = Enum.GetName (enumType, value);
			else
				enumName = "null";

			if (enumName == null)
				return;

			Trace.WriteTimeAndLine(Tools.GetNameForTrace(this) + " ValueChanged: " + enumName);
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Type EditingValueType
		{
			get { return enumType; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object EditingValue
		{
			get { return SelectedValue; }

			set
			{
				// Values that are not IConvertible, including null, clear the selection; all
				// others are converted to int and then selected by value.
				IConvertible iconv = value as IConvertible;

				if (iconv == null)
					SelectedIndex = -1;
				else
					SelectedValue = iconv.ToInt32(null);
			}
		}

		/// <summary>
		/// Maps an enum value to its display text through its position in enumValues. For example,
		/// value 2 stored at index 0 returns Items[0]; -1 or an unlisted value returns an empty
		/// string.
		/// </summary>
		public override object FormatValue(object inValue)
		{
			if (inValue == null)
				return string.Empty;

			int i = Convert.ToInt32(inValue);

			if (i == -1)
				return string.Empty;

			if (enumValues == null)
				return string.Empty;

			int value = enumValues.IndexOf(i);

			if (value == -1)
				return string.Empty;

			return Items [value].ToString();
		}

		/// <summary>
		/// The inverse of FormatValue: it finds the exact display text, then returns the value
		/// stored at the same index, or null when the text is not found.
		/// </summary>
		public override object ParseValue(object inValue)
		{
			if (inValue == null)
				return null;

			int i = -1;

			if (inValue != null)
				i = FindStringExact((string)inValue);

			if (i == -1)
				return null;

			return enumValues [i];
		}

		#endregion

		#region IControl Members

		/// <summary>
		/// Copies the template's filter settings, each of which rebuilds the list, and clones
		/// SkippedValues so that later edits are not shared with the template. The selection is
		/// copied only after the final rebuild, so its value can be found.
		/// </summary>
		public override void InitializeFromTemplate(Control inTemplateControl)
		{
			ComboBoxEnum cbe = inTemplateControl as ComboBoxEnum;

			if (cbe == null)
				throw new Exception("Template control must inherit from ComboBoxEnum.");

			Items.Clear();

			ForeColor = cbe.ForeColor;

			EnumTypeFullName = cbe.EnumTypeFullName;
			MinimumValue = cbe.MinimumValue;
			MaximumValue = cbe.MaximumValue;
			SortsValues = cbe.SortsValues;
			SkippedValues = (IntList) cbe.SkippedValues.Clone();

			UpdateValues();

			SelectedValue = cbe.SelectedValue;

			SetTemplateControl(inTemplateControl);
		}
		#endregion IControl

		#region IDefaultValueProviderControl Members

		/// <summary>
		/// Sets the selected value to the default value.
		/// </summary>
		public void SetDefaultValue()
		{
			// Does nothing when no default is set; otherwise it selects by enum value.
			if (DefaultValue == null)
				return;

			SelectedValue = DefaultValue.Value;
		}
		#endregion IDefaultValueProviderControl

		#region IPresettable Members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Type PresetValueType
		{
			get { return typeof(int); }
		}

		/// <summary>
		/// Presets store the list index, not the enum value, so a stored preset depends on the item
		/// order, which sorting and filtering can change.
		/// </summary>
		public override object GetPresetValue()
		{
			return SelectedIndex;
		}

		public override bool SetPresetValue(object inValue)
		{
			int i = Convert.ToInt32(inValue);

			// An index at or beyond the item count is rejected by returning false, and the current
			// selection is left unchanged.
			if (i >= Items.Count)
				return false;

			SelectedIndex = i;

			return true;
		}

		#endregion

		#region IControl Members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public event EventHandler CurrentErrorChanged;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CurrentError
		{
			get
			{
				if (this.CurrentErrorChanged.GetInvocationList().Length > 0)
					throw new NotSupportedException("CurrentErrorChanged is not supported.");
				else
					throw new NotSupportedException();
			}
		}
		/// <summary>
		/// Reports true, with no message, exactly when nothing is selected.
		/// </summary>
		protected override bool UpdateCurrentError(out string outError)
		{
			outError = null;
			return SelectedIndex == -1;
		}
		#endregion IControl Members

		/// <summary>
		/// delegate class for string comparer
		/// </summary>
		public delegate int CompareDelegate(string x, string y);
	}
}
