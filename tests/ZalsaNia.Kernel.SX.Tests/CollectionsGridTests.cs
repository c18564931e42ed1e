/*
 * Checks that a Grid stores its cells row after row in Array with a stride of ColumnCapacity. It
 * also checks that cell values survive when the counts grow, that cells hidden by a shrink read as
 * zero, and that transposing swaps the counts.
 */
using Xunit;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CollectionsGridTests
	{
		[Fact]
		public void CellsStayInPlaceWhenTheGridGrows()
		{
			Grid<double> lGrid = new Grid<double>(2, 2, 2, 3);
			lGrid[1, 1] = 11.0;

			// Cell (1, 1) sits at index 1 · ColumnCapacity + 1 of the flat array, both before and
			// after the column count outgrows the capacity.
			Assert.Equal(11.0, lGrid.Array[1 * lGrid.ColumnCapacity + 1]);
			lGrid.ColumnCount = 5;
			lGrid.RowCount = 3;

			Assert.Equal(11.0, lGrid[1, 1]);
			Assert.Equal(11.0, lGrid.Array[1 * lGrid.ColumnCapacity + 1]);
			Assert.Equal(0.0, lGrid[2, 4]);
			// Rows run from 0 to RowCount - 1, so row 3 of a 3-row grid is out of range.
			Assert.Throws<System.ArgumentOutOfRangeException>(() => lGrid[3, 0]);
		}

		[Fact]
		public void ShrunkCellsReadAsZeroWhenShownAgainAndTransposeSwapsDimensions()
		{
			Grid<double> lGrid = new Grid<double>(2, 3);
			lGrid[0, 2] = 2.0;
			lGrid.ColumnCount = 2;
			lGrid.ColumnCount = 3;
			Assert.Equal(0.0, lGrid[0, 2]);

			lGrid.TransposeDimensions();
			Assert.Equal(3, lGrid.RowCount);
			Assert.Equal(2, lGrid.ColumnCount);
			Assert.Equal(2, lGrid.ColumnCapacity);
		}
	}
}
