using System.Windows.Forms;
using Xunit;
using ZalsaNia.Kernel.WX.Controls.ToolTips;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// The rich tool tips (graph nodes, commands): laid out from the system status font the tool tip reads
	/// through the managed GDI calls.
	/// </summary>
	public class RichToolTipTests
	{
		private sealed class LinesToolTip : RichToolTip
		{
		}

		[Fact]
		public void ARichToolTipIsAsLargeAsItsTitleAndLines()
		{
			using (Form lForm = new Form())
			using (LinesToolTip lShort = new LinesToolTip())
			using (LinesToolTip lLong = new LinesToolTip())
			{
				lShort.SetTitle("Node");
				lShort.AddTextLine("One line");
				lShort.SetToolTip(lForm);
				lLong.SetTitle("Node");
				lLong.AddTextLine("One line");
				lLong.AddTextLine("A second line, quite a lot longer than the first one");
				lLong.SetToolTip(lForm);

				Assert.False(lShort.Bounds.IsEmpty);
				Assert.True(lLong.Bounds.Width > lShort.Bounds.Width);
				Assert.True(lLong.Bounds.Height > lShort.Bounds.Height);
				Assert.False(string.IsNullOrEmpty(lLong.GetToolTip(lForm)));
			}
		}
	}
}
