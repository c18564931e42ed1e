using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Drawing;
using Math = System.Math;
using DialogResult = System.Windows.Forms.DialogResult;
namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Custom control to edit a path with textbox and browse button.<br></br><br></br>
	/// Contains a textbox and a button which opens a file dialog. Selected file is added to text box.<br></br>
	/// Depending on FolderEdit value, dialog box is a folder picker or a file dialog.<br></br><br></br>
	/// After selecting a file in the dialog, you need to click on 'OK' button to validate path and switch back to the application.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
	[ToolboxItem(true)]
	public sealed class PathEdit : PresettableEditingControl<string>
	{
		private static readonly char[] invalidCharsForPath;

		private static readonly char[] invalidCharsForFileName;

		private bool supportsNetworkDrives = true;

		private bool supportsAngleBrackets = true;

		private TextBox textBox;

		private Button button;

		private bool folderEdit;

		private string filter = string.Empty;

		private string defaultExtension = string.Empty;

		private string dialogTitle = string.Empty;

		private bool checksPathExistence;

		private string initialDirectory = string.Empty;

		private bool isSaveDialog;

		private Timer updateTimer;

		[BrowsableAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		[BrowsableAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		/// <summary>
		/// Tells or sets whether control is a folder or a file path edit.<br></br>
		/// Default value is false.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("Tells or sets whether control is a folder or a file path edit.")]
		[DefaultValue(false)]
		public bool IsFolderEdit
		{
			get
			{
				return this.folderEdit;
			}
			set
			{
				this.folderEdit = value;
			}
		}

		/// <summary>
		/// Gets or sets the path value.<br></br>
		/// Default value is an empty string.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("Gets or sets the path value.")]
		[DefaultValue("")]
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Value
		{
			get
			{
				return this.textBox.Text;
			}
			set
			{
				this.textBox.Text = value;
				if(!string.IsNullOrEmpty(this.textBox.Text))
				{
					// Scrolls a long path back to its start, so the drive and first folders stay
					// visible.
					this.textBox.SelectionStart = 0;
				}
			}
		}

		/// <summary>
		/// Gets or sets the file name filter.<br></br>
		/// Default value is an empty string.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("Gets or sets the file name filter.")]
		[DefaultValue("")]
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Localizable(true)]
		public string Filter
		{
			get
			{
				return this.filter;
			}
			set
			{
				this.filter = value;
			}
		}

		/// <summary>
		/// Gets or sets the default extension.<br></br>
		/// Default value is an empty string.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("Gets or sets the default extension.")]
		[DefaultValue("")]
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string DefaultExtension
		{
			get
			{
				return this.defaultExtension;
			}
			set
			{
				this.defaultExtension = value;
			}
		}

		/// <summary>
		/// Gets or sets the title of the file dialog.<br></br>
		/// Default value is an empty string.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("Gets or sets the title of the file dialog.")]
		[DefaultValue("")]
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Localizable(true)]
		public string DialogTitle
		{
			get
			{
				return this.dialogTitle;
			}
			set
			{
				this.dialogTitle = value;
			}
		}

		/// <summary>
		/// Tells or sets whether to check the path existence.<br></br>
		/// Default value is false.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("Tells or sets whether to check the path existence.")]
		[DefaultValue(false)]
		public bool ChecksPathExistence
		{
			get
			{
				return this.checksPathExistence;
			}
			set
			{
				this.checksPathExistence = value;
			}
		}

		/// <summary>
		/// Gets or sets the initial directory.<br></br>
		/// Default value is an empty string.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("Gets or sets the initial directory.")]
		[DefaultValue("")]
		public string InitialDirectory
		{
			get
			{
				return this.initialDirectory;
			}
			set
			{
				this.initialDirectory = value;
			}
		}

		/// <summary>
		/// Tells or sets whether to enable support of network drives.<br></br>
		/// Default value is True.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("Tells or sets whether to enable support of network drives.")]
		[DefaultValue(true)]
		public bool SupportsNetworkDrives
		{
			get
			{
				return this.supportsNetworkDrives;
			}
			set
			{
				this.supportsNetworkDrives = value;
			}
		}

		/// <summary>
		/// Tells or sets whether to enable support of angle brackets.<br></br>
		/// Default value is True.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("Tells or sets whether to enable support of angle brackets.")]
		[DefaultValue(true)]
		public bool SupportsAngleBrackets
		{
			get
			{
				return this.supportsAngleBrackets;
			}
			set
			{
				this.supportsAngleBrackets = value;
			}
		}

		/// <summary>
		/// Tells or sets whether the selected file path is for saving.<br></br>
		/// If true, file dialog used for browsing is a SaveFileDialog, else it is an OpenFileDialog.<br></br>
		/// Default value is false.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("Tells or sets whether the selected file path is for saving.")]
		[DefaultValue(false)]
		public bool IsSaveDialog
		{
			get
			{
				return this.isSaveDialog;
			}
			set
			{
				this.isSaveDialog = value;
			}
		}

		/// <summary>
		/// Tells whether or not path string exists.
		/// </summary>
		[BrowsableAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsPathExists
		{
			get
			{
				try
				{
					// A value starting with '<' is never reported as existing, so it keeps the
					// normal text color and never seeds a dialog.
					if(this.Value.StartsWith("<"))
					{
						return false;
					}
					if(this.IsFolderEdit)
					{
						// The Exists calls are guarded against ArgumentException from malformed
						// input. The outer catch turns any other failure into "does not exist", so
						// this getter never throws.
						try
						{
							if(Directory.Exists(this.Value))
							{
								return true;
							}
						}
						catch(ArgumentException)
						{
							return false;
						}
					}
					else
					{
						try
						{
							if(File.Exists(this.Value))
							{
								return true;
							}
						}
						catch(ArgumentException)
						{
							return false;
						}
					}
					return false;
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether child controls should be scaled when this control is scaled.
		/// </summary>
		protected override bool ScaleChildren
		{
			// Children are laid out by ScaleControl, so automatic child scaling would apply the
			// factor twice.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether or not path is on a network drive.
		/// </summary>
		private bool IsNetworkDrive
		{
			get
			{
				// Empty values and values whose root cannot be parsed count as not networked, so
				// they never produce the network error.
				if(string.IsNullOrEmpty(this.Value))
				{
					return false;
				}
				string pathRoot;
				try
				{
					pathRoot = Path.GetPathRoot(this.Value);
				}
				catch(ArgumentException)
				{
					return false;
				}
				if(string.IsNullOrEmpty(pathRoot))
				{
					return false;
				}
				// Keep only root of path.
				pathRoot = pathRoot.ToUpperInvariant();
				// Work on it if it is in correct format. Else, considering it is not a network drive.
				if(pathRoot.Length != 3)
				{
					return false;
				}
				if(pathRoot[0] < 'A' || pathRoot[0] > 'Z')
				{
					return false;
				}
				if(pathRoot[1] != ':' || pathRoot[2] != '\\')
				{
					return false;
				}
				DriveInfo driveInfo = new DriveInfo(pathRoot[0].ToString());
				return driveInfo.DriveType == DriveType.Network;
			}
		}

		public override bool RequiresValue
		{
			get
			{
				return base.RequiresValue;
			}
			set
			{
				// The inner text box gets the flag as well, so it can show its own required-value
				// state.
				this.textBox.RequiresValue = value;
				base.RequiresValue = value;
			}
		}

		/// <summary>
		/// Static constructor
		/// </summary>
		static PathEdit()
		{
			// Invalid character sets are read once per process and shared by all instances.
			invalidCharsForPath = Path.GetInvalidPathChars();
			invalidCharsForFileName = Path.GetInvalidFileNameChars();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public PathEdit()
		{
			this.InitializeComponent();
			this.textBox.TextChanged += this.textBox_TextChanged;
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// Anchors are cleared while bounds are rewritten, so the container resize in SetBounds
			// cannot move or stretch the children a second time. They are restored at the end.
			this.textBox.Anchor = AnchorStyles.None;
			this.button.Anchor = AnchorStyles.None;

			// Make sure textBox has the same font as this control along with Application font
			// otherwise labels with Application font next to this control won't have proper size
			this.textBox.Font = Application.Font;

			this.textBox.Scale(factor);
			// The control height follows the scaled text box plus two pixels. Position and width
			// are scaled by hand, because ScaleChildren is false.
			this.SetBounds((int)Math.Round(this.Left * factor.Width), (int)Math.Round(this.Top * factor.Height), (int)Math.Round(this.Width * factor.Width), this.textBox.Height + 2);
			this.button.Height = this.Height;
			this.button.Width = (int)Math.Round(this.button.Width * factor.Width);
			this.textBox.Left = 0;
			// The text box fills the width left of the button, and the button sits directly after
			// it. Button width must be set before this step.
			this.textBox.Width = this.Width - this.button.Width;
			this.button.Left = this.textBox.Right;

			this.textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.button.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// In the designer, focus is not moved into the text box.
			if(this.IsDesigned)
			{
				return;
			}
			this.textBox.Select();
			// Entering or leaving the control changes its editing state, so listeners are notified
			// on both transitions.
			this.OnIsEditedChanged(EventArgs.Empty);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			this.OnIsEditedChanged(EventArgs.Empty);
		}

		private void button_Click(object sender, EventArgs e)
		{
			if(this.IsFolderEdit)
			{
				CommonOpenFileDialog dialog = new CommonOpenFileDialog();
				// The folder picker starts at the current value only when that folder exists.
				dialog.IsFolderPicker = true;
				if(this.IsPathExists)
				{
					dialog.DefaultDirectory = this.Value;
				}
				if(dialog.ShowDialog() == CommonFileDialogResult.Cancel)
				{
					return;
				}
				this.Value = dialog.FileName;
				// Setting Value raises ValueChanged only when the text differs. FileDialogAccepted
				// is always raised after an accepted selection.
				this.OnFileDialogAccepted(EventArgs.Empty);
			}
			else
			{
				FileDialog dialog;
				if(this.IsSaveDialog)
				{
					SaveFileDialog saveDialog = new SaveFileDialog();
					dialog = saveDialog;
					// A save dialog is always pre-filled, because the target need not exist yet.
					// An open dialog is pre-filled only when the file already exists.
					dialog.FileName = this.Value;
					saveDialog.OverwritePrompt = this.ChecksPathExistence;
				}
				else
				{
					OpenFileDialog openDialog = new OpenFileDialog();
					dialog = openDialog;
					if(this.IsPathExists)
					{
						dialog.FileName = this.Value;
					}
					// In open mode, ChecksPathExistence also makes the dialog refuse missing
					// files. In save mode, it turns on the overwrite prompt.
					dialog.CheckFileExists = this.ChecksPathExistence;
				}

				try
				{
					dialog.Filter = this.Filter;
					dialog.DefaultExt = this.DefaultExtension;
					dialog.Title = this.DialogTitle;
					dialog.InitialDirectory = this.InitialDirectory;
					if(dialog.ShowDialog() == DialogResult.OK)
					{
						// Assigning the same text would not raise TextChanged, so ValueChanged is
						// raised directly to signal that the dialog was accepted.
						if(this.Value == dialog.FileName)
						{
							this.OnValueChanged(EventArgs.Empty);
						}
						else
						{
							this.Value = dialog.FileName;
						}
						this.OnFileDialogAccepted(EventArgs.Empty);
					}
				}
				catch(PathTooLongException ex)
				{
					// An over-long path coming from the value or the dialog settings is reported
					// instead of propagating out of the click handler.
					Reporting.ReportError(ex.Message);
				}
			}
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			this.OnValueChanged(EventArgs.Empty);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			this.updateTimer = new Timer();
			// Every 250 ms this polls the error state and existence, so the color and error follow
			// files created or deleted outside the control while nothing is typed.
			this.updateTimer.Interval = 250;
			this.updateTimer.Tick += this.updateTimer_Tick;
			this.updateTimer.Start();
		}

		private void updateTimer_Tick(object sender, EventArgs e)
		{
			// Ticks do nothing in the designer, where existence checks and error updates are not
			// wanted.
			if(this.IsDesigned)
			{
				return;
			}
			this.UpdateCurrentError();
			// An existing path is drawn in the link color, and anything else in the normal dialog
			// text color.
			if(this.IsPathExists)
			{
				this.textBox.ForeColor = Colors.LinkColor;
			}
			else
			{
				this.textBox.ForeColor = Colors.DialogTextColor;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// The timer is unhooked and disposed here, so no tick can run against a disposed
				// control.
				if(this.updateTimer != null)
				{
					this.updateTimer.Stop();
					this.updateTimer.Tick -= this.updateTimer_Tick;
					this.updateTimer.Dispose();
					this.updateTimer = null;
				}
			}
			base.Dispose(disposing);
		}

		private void OnFileDialogAccepted(EventArgs e)
		{
			if(this.FileDialogAccepted != null)
			{
				this.FileDialogAccepted(this, e);
			}
		}

		/// <summary>
		/// Event is raised when Value has been changed after a selection from the file dialog.
		/// </summary>
		[CategoryAttribute("ZalsaNia")]
		[DescriptionAttribute("This event is raised when the Value property has changed after a selection from the file dialog.")]
		public event EventHandler FileDialogAccepted;

		public override Type PresetValueType
		{
			get
			{
				return typeof(string);
			}
		}

		public override object GetPresetValue()
		{
			return this.Value;
		}

		public override bool SetPresetValue(object inValue)
		{
			// A preset that is not a string becomes null, which the text box shows as empty. The
			// result is always reported as accepted.
			this.Value = inValue as string;
			return true;
		}

		protected override bool UpdateCurrentError(out string outError)
		{
			outError = null;
			// An empty value raises no error here, whatever ChecksPathExistence says.
			if(string.IsNullOrEmpty(this.Value))
			{
				return true;
			}
			// In open mode a value starting with '<' is accepted as a special entry: no message is
			// set and the existence, network and character checks are skipped.
			if(this.SupportsAngleBrackets && !this.IsSaveDialog && this.Value.StartsWith("<"))
			{
				return false;
			}
			// This fires on a mismatch between dialog mode and existence: an open dialog wants an
			// existing path, so a missing one is an error (false ^ true); a save dialog is checked
			// the other way, so an existing path is an error (true ^ false).
			if(this.ChecksPathExistence && (this.IsSaveDialog ^ !this.IsPathExists))
			{
				if(this.IsFolderEdit)
				{
					if(this.IsSaveDialog)
					{
						outError = Resources.Manager.GetString("Folder path already exists.");
					}
					else
					{
						outError = Resources.Manager.GetString("Folder path doesn't exist.");
					}
				}
				else if(this.IsSaveDialog)
				{
					outError = Resources.Manager.GetString("File path already exists.");
				}
				else
				{
					outError = Resources.Manager.GetString("File path doesn't exist.");
				}
			}
			else
			{
				// The network check runs only when the existence test did not already produce a
				// message.
				if(!this.SupportsNetworkDrives && this.IsNetworkDrive)
				{
					outError = Resources.Manager.GetString("Network drives are not supported.");
				}
				else
				{
					// Checks strings against invalid characters.
					int index;
					if(this.IsFolderEdit)
					{
						index = this.Value.IndexOfAny(PathEdit.invalidCharsForPath);
						if(index >= 0)
						{
							outError = Resources.Manager.GetString("Invalid character for path :") + " \"" + this.Value[index] + "\"";
							return false;
						}
					}
					else
					{
						index = this.Value.IndexOfAny(PathEdit.invalidCharsForPath);
						if(index >= 0)
						{
							outError = Resources.Manager.GetString("Invalid character for file name :") + " \"" + this.Value[index] + "\"";
							return false;
						}
					}

					// Relative paths such as "data\a.txt" are rejected once the character checks
					// pass.
					if(!System.IO.Path.IsPathRooted(this.Value))
					{
						outError = Resources.Manager.GetString("Absolute path is required.");
					}
				}
			}
			return false;
		}

		private void InitializeComponent()
		{
			this.textBox = new TextBox();
			this.button = new Button();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.textBox.Location = new Point(1, 1);
			this.textBox.Name = "textBox";
			this.textBox.Size = new Size(176, 19);
			this.textBox.TabIndex = 0;
			// 
			// button
			// 
			this.button.Anchor = (AnchorStyles.Right);
			this.button.Location = new Point(177, 0);
			this.button.Name = "button";
			this.button.Size = new Size(25, 23);
			this.button.TabIndex = 1;
			this.button.Text = "...";
			this.button.Click += this.button_Click;
			// 
			// PathEdit
			// 
			this.Controls.Add(this.button);
			this.Controls.Add(this.textBox);
			this.Name = "PathEdit";
			this.Size = new Size(203, 23);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
