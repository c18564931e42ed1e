/*
 * Lists PDM objects in a grid with two columns, an icon and the object's display text, and
 * remembers which object each row was built from. The constructor loads default icons into a
 * private image list before Fill runs, because Fill looks up each row's icon in that list. Fill
 * rebuilds all columns and rows on every call and names the columns so that the sort methods can
 * find them by name afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Pdm.Tree;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.SX;
using DataGridView = ZalsaNia.Kernel.WX.Controls.DataGridView;
using DataGridViewRow = ZalsaNia.Kernel.WX.Controls.DataGridViewRow;
using DataGridViewColumn = ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
	[ToolboxItem(false)]
	public class CheckPartNumberDataGridView : DataGridView
	{
		/// <summary>
		/// Per-control icon list that Fill takes row images from; GetIconIndex is given this list,
		/// and its result is used as an index into it.
		/// </summary>
		private ImageList bufferedImages = new ImageList();
		private Dictionary<string, int> extensionList = new Dictionary<string, int>();
		/// <summary>
		/// Links each grid row to the object it shows; an object that is not an IPdmAbstractObject
		/// is stored as a null value.
		/// </summary>
		private Dictionary<DataGridViewRow, IPdmAbstractObject> rowIndexObjectPairs = new Dictionary<DataGridViewRow, IPdmAbstractObject>();

		public CheckPartNumberDataGridView()

		{
			InitializeComponent();

			TreeViewImageList.InitializeWithDefaultIcons(bufferedImages);
		}

		public ImageList BufferedImages
		{
			get { return bufferedImages; }
		}

		public void Fill(IEnumerable<IPdmObject> inObjects)
		{
			Columns.Clear();
			Rows.Clear();

			//add the Icon column
			int iconColumnIndex = AddImageColumn(Resources.Manager.GetString("Type"), TreeViewImageList.ImageList.Images[0]);
			// SortByName finds the column by this name.
			Columns[iconColumnIndex].Name = "typeColumn";

			//add the Name column
			int nameColumnIndex = AddColumn(Resources.Manager.GetString("Name"), typeof(string));
			Columns[nameColumnIndex].Name = "nameColumn";

			//foreach sort document display it with its icon
			foreach (IPdmObject pdmObject in inObjects)
			{
				ZalsaNia.Kernel.SX.Collections.Generic.List<object> data = new ZalsaNia.Kernel.SX.Collections.Generic.List<object>();

				//store the icon which represent the Item
				System.Drawing.Image image = bufferedImages.Images[TreeViewImageList.GetIconIndex(pdmObject, bufferedImages)];
				data.Add(image);

				//get the name and display it
				string name = pdmObject.GetTextToDisplay(false);
				data.Add(name);

				// AddRow returns the new row's index, which is used to fetch that row as the
				// dictionary key.
				int index = AddRow((IList<object>)data);
				rowIndexObjectPairs.Add (Rows[index] as DataGridViewRow, pdmObject as IPdmAbstractObject);
			}
		}

		public void SortByName(System.ComponentModel.ListSortDirection inListSortDirection)
		{
			DataGridViewColumn column = Columns["nameColumn"] as DataGridViewColumn;
			if (column != null)
			{
				Sort(column, inListSortDirection);
			}
		}

		public void SortByComment(System.ComponentModel.ListSortDirection inListSortDirection)
		{
			// Sorts only when a column named commentColumn is present; Fill itself names only
			// typeColumn and nameColumn, so after a plain Fill this call does nothing.
			DataGridViewColumn column = Columns["commentColumn"] as DataGridViewColumn;
			if (column != null)
			{
				Sort(column, inListSortDirection);
			}
		}

		/// <summary>
		/// By default sorting is prohibited on each column !
		/// We must manually use this method if we want sorting on all columns.
		/// The reason is this form is rebuild at each open.
		/// </summary>
		internal void EnableAutomaticSortingOnEachColumn()
		{
			foreach (DataGridViewColumn column in Columns)
			{
				column.SortMode = DataGridViewColumnSortMode.Automatic;
			}
		}

		private void InitializeComponent()
		{
			((ISupportInitialize)this).BeginInit();
			this.SuspendLayout();
			this.AllowUserToAddRows = false;
			this.AllowUserToResizeRows = false;
			this.MultiSelect = false;
			this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
			this.RowHeadersVisible = false;
			this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			((ISupportInitialize)this).EndInit();
			this.ResumeLayout(false);
		}
	}
}
