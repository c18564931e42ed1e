/*
 * Keeps a track bar and an integer edit in step: each one's ValueChanged handler writes into the
 * other, and the shared isSynchronizing flag stops that write from bouncing back. The edit holds
 * the value and its own wider limits. The track bar follows the edit clamped to its own range, and
 * ignores an empty edit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A track bar with an integer edit at its right: moving the one sets the other. The edit may take values beyond
	/// the track bar's range (up to <see cref="MinimumValue"/> and <see cref="MaximumValue"/>); the track bar then
	/// stays at its nearest end.
	/// </summary>
	public class IntegerEditableTrackBar : UserControl
	{
		#region Fields

		private readonly TrackBar trackBar;
		private readonly IntegerEdit integerEdit;
		/// <summary>
		/// Set only while one handler writes into the other control, because that write raises the
		/// other control's ValueChanged, which would otherwise write back.
		/// </summary>
		private bool isSynchronizing;

		#endregion Fields

		#region Constructors

		public IntegerEditableTrackBar()
		{
			integerEdit = new IntegerEdit { Dock = DockStyle.Right, Width = 60 };
			trackBar = new TrackBar { Dock = DockStyle.Fill, TickStyle = TickStyle.BottomRight };
			// The Fill track bar is added before the Right-docked edit because the control added
			// last is docked first, so the edit takes its 60-pixel strip and the track bar fills
			// the rest.
			Controls.Add(trackBar);
			Controls.Add(integerEdit);
			Height = trackBar.PreferredSize.Height;
			trackBar.ValueChanged += TrackBar_ValueChanged;
			integerEdit.ValueChanged += IntegerEdit_ValueChanged;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The value of the edit.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int? Value
		{
			// Null when the edit is empty, and it can lie outside the track bar's range.
			get { return integerEdit.Value; }
			set { integerEdit.Value = value; }
		}

		[Category("ZalsaNia")]
		public int MinimumValue
		{
			get { return integerEdit.MinimumValue; }
			set { integerEdit.MinimumValue = value; }
		}

		[Category("ZalsaNia")]
		public int MaximumValue
		{
			get { return integerEdit.MaximumValue; }
			set { integerEdit.MaximumValue = value; }
		}

		[Category("ZalsaNia")]
		[DefaultValue(0)]
		public int TrackBarMinimum
		{
			get { return trackBar.Minimum; }
			set { trackBar.Minimum = value; }
		}

		[Category("ZalsaNia")]
		[DefaultValue(10)]
		public int TrackBarMaximum
		{
			get { return trackBar.Maximum; }
			set { trackBar.Maximum = value; }
		}

		[Category("ZalsaNia")]
		[DefaultValue(1)]
		public int TickFrequency
		{
			get { return trackBar.TickFrequency; }
			set { trackBar.TickFrequency = value; }
		}

		[Category("ZalsaNia")]
		[DefaultValue(true)]
		public bool PresetsValue
		{
			get { return integerEdit.PresetsValue; }
			set { integerEdit.PresetsValue = value; }
		}

		#endregion Properties

		#region Event handlers

		private void TrackBar_ValueChanged(object sender, EventArgs e)
		{
			if (isSynchronizing)
			{
				return;
			}
			isSynchronizing = true;
			integerEdit.Value = trackBar.Value;
			isSynchronizing = false;
		}

		private void IntegerEdit_ValueChanged(object sender, EventArgs e)
		{
			// An empty edit leaves the track bar where it was.
			if (isSynchronizing || !integerEdit.Value.HasValue)
			{
				return;
			}
			isSynchronizing = true;
			// Clamped because the track bar accepts only values within its Minimum..Maximum. With
			// a range of 0..10 and an edit of 25, Min gives 10 and Max keeps 10, so the bar sits
			// at its end while the edit keeps 25.
			trackBar.Value = System.Math.Max(trackBar.Minimum, System.Math.Min(trackBar.Maximum, integerEdit.Value.Value));
			isSynchronizing = false;
		}

		#endregion Event handlers
	}
}
