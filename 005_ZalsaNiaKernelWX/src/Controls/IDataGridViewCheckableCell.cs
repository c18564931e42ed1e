namespace ZalsaNia.Kernel.WX.Controls
{
	///<inheritdoc cref="IDataGridViewCell" />
	/// <summary>Provides access to the logical value of the <see cref="DataGridViewCell"/>.</summary>
	public interface IDataGridViewCheckableCell
	{
		/// <summary>Gets a <c>bool</c> value indicating if the check box is checked.</summary>
		bool Checked { get; set; }

		/// <summary>Sets the default value displayed for new rows.</summary>
		/// <param name="inDefaultNewRowValue">The value to be used when displaying this cell in a new row.</param>
		void SetDefaultNewRowValue(object inDefaultNewRowValue);
	}
}
