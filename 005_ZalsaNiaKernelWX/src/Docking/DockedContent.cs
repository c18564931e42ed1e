using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// A control the docking manager shows as a pane: docked on a side, floating in its own form,
	/// auto-hidden on an edge bar, or hidden. It keeps where it was (a <see cref="RestoreContent"/>
	/// for its docked place, one for its floating place and one for its auto-hidden place), so each
	/// move can be undone. A content whose control is a <see cref="TabPage"/> is central: a document
	/// page that is its own page.
	/// </summary>
	public sealed class DockedContent
	{
		/// <summary>What changed in a <see cref="PropertyChanged"/> notification.</summary>
		internal enum Property : byte
		{
			Control,
			Title,
			FullTitle,
			CaptionBar,
			CloseButton,
			PinButton,
			ImageList,
			ImageIndex
		}

		internal delegate void PropertyChangeHandler(DockedContent inContent, Property inProperty);

		private DockingManager dockingManager;
		private Control control;
		private string key;
		private string title;
		private string fullTitle;
		private Icon icon;
		private DockedContentVisibility visibility;
		private bool captionBar;
		private bool closeButton;
		private bool pinButton;
		private bool docked;
		private bool autoHidden;
		private bool isRemovedWhenHidden;
		private bool canRecordRestore;
		private DockingState state;
		private Size displaySize;
		private Point floatingLocation;
		private ContentWindow contentWindow;
		private StringList friendKeys;
		private RestoreContent dockedRestore;
		private RestoreContent floatingRestore;
		private RestoreContent autoHideRestore;
		private bool restoresAutoHidden;

		/// <summary>Raised when a property shown by the window of the content changes.</summary>
		internal event PropertyChangeHandler PropertyChanged;

		/// <summary>Raised when the content has been hidden.</summary>
		public event EventHandler Hidden;

		public DockedContent(Control inControl, string inKey, DockedContentVisibility inVisibility, string inTitle)
		{
			control = inControl;
			key = inKey;
			visibility = inVisibility;
			title = inTitle;
			captionBar = true;
			closeButton = true;
			pinButton = true;
			docked = true;
			canRecordRestore = true;
			state = DockingState.Left;
			displaySize = new Size(250, 250);
			floatingLocation = new Point(100, 100);
			friendKeys = new StringList();
		}

		#region Properties

		/// <summary>The manager showing the content; the application window's one until the content is added to a manager.</summary>
		internal DockingManager DockingManager
		{
			get { return dockingManager ?? Application.Window.DockingManager; }
			set { dockingManager = value; }
		}

		/// <summary>Key naming the content in saved layouts and restores.</summary>
		public string Key
		{
			get { return key; }
		}

		public Control Control
		{
			get { return control; }
			set
			{
				if (control == value)
					return;
				control = value;
				OnPropertyChanged(Property.Control);
			}
		}

		public string Title
		{
			get { return title; }
			set
			{
				if (title == value)
					return;
				title = value;
				OnPropertyChanged(Property.Title);
				if (fullTitle == null)
					OnPropertyChanged(Property.FullTitle);
			}
		}

		/// <summary>Title shown on the caption; the <see cref="Title"/> unless set.</summary>
		public string FullTitle
		{
			get { return fullTitle ?? title; }
			set
			{
				if (fullTitle == value)
					return;
				fullTitle = value;
				OnPropertyChanged(Property.FullTitle);
			}
		}

		public Icon Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		/// <summary>Working modes in which the content is shown.</summary>
		public DockedContentVisibility Visibility
		{
			get { return visibility; }
			set { visibility = value; }
		}

		/// <summary>Whether the caption bar of the window shows while this content is selected.</summary>
		public bool CaptionBar
		{
			get { return captionBar; }
			set
			{
				if (captionBar == value)
					return;
				captionBar = value;
				OnPropertyChanged(Property.CaptionBar);
			}
		}

		public bool CloseButton
		{
			get { return closeButton; }
			set
			{
				if (closeButton == value)
					return;
				closeButton = value;
				OnPropertyChanged(Property.CloseButton);
			}
		}

		public bool PinButton
		{
			get { return pinButton; }
			set
			{
				if (pinButton == value)
					return;
				pinButton = value;
				OnPropertyChanged(Property.PinButton);
			}
		}

		/// <summary>Whether showing the content docks it (true) or floats it (false).</summary>
		public bool Docked
		{
			get { return docked; }
			set { docked = value; }
		}

		/// <summary>
		/// Whether the content sits on the auto-hide bar of its side; setting it moves the content
		/// there, or back to its docked place.
		/// </summary>
		public bool AutoHidden
		{
			get { return autoHidden; }
			set
			{
				if (autoHidden == value)
					return;
				if (value)
				{
					DockedContentList contents = new DockedContentList();
					contents.Add(this);
					DockingManager.AutoHideContents(contents, State);
				}
				else
				{
					DockingManager.HideContentRaw(this, false);
					docked = true;
					restoresAutoHidden = false;
					DockingManager.ShowContent(this);
				}
			}
		}

		/// <summary>Whether hiding the content takes it out of the manager.</summary>
		public bool IsRemovedWhenHidden
		{
			get { return isRemovedWhenHidden; }
			set { isRemovedWhenHidden = value; }
		}

		/// <summary>Whether <see cref="RecordRestore"/> records; turned off while a set of contents is hidden together.</summary>
		public bool CanRecordRestore
		{
			get { return canRecordRestore; }
			set { canRecordRestore = value; }
		}

		/// <summary>
		/// The side the content is on: the one of its window while shown, else the last one it had,
		/// where it goes back to.
		/// </summary>
		public DockingState State
		{
			get { return contentWindow != null ? contentWindow.State : state; }
			internal set { state = value; }
		}

		/// <summary>Whether the content shows, in a window or on an auto-hide bar.</summary>
		public bool Visible
		{
			get { return contentWindow != null || autoHidden; }
		}

		/// <summary>Size of the content: its width or height across the side it is docked on, the form size when floating.</summary>
		public Size DisplaySize
		{
			get { return displaySize; }
			set { displaySize = value; }
		}

		/// <summary>Screen position of the floating form of the content.</summary>
		public Point FloatingLocation
		{
			get { return floatingLocation; }
			set { floatingLocation = value; }
		}

		/// <summary>The window showing the content; set by the window.</summary>
		internal ContentWindow ContentWindow
		{
			get { return contentWindow; }
			set
			{
				if (contentWindow == value)
					return;
				if (contentWindow != null && contentWindow.State != DockingState.None)
					state = contentWindow.State;
				contentWindow = value;
			}
		}

		/// <summary>A document page, which is its own tab page.</summary>
		public bool IsCentral
		{
			get { return control is TabPage; }
		}

		/// <summary>Keys of the contents that shared the window of this content at the last <see cref="UpdateFriends"/>.</summary>
		internal StringList FriendKeys
		{
			get { return friendKeys; }
		}

		#endregion

		#region Methods

		public Icon GetIcon(Size inSize)
		{
			if (icon == null)
				return null;
			return new Icon(icon, inSize);
		}

		/// <summary>Shows the content in front: selects its tab, slides its auto-hide panel out, or shows it.</summary>
		public void BringToFront()
		{
			if (autoHidden)
			{
				DockingManager.GetAutoHidePanelForState(state).BringContentIntoView(this);
			}
			else if (contentWindow != null)
			{
				contentWindow.BringContentToFront(this);
				if (contentWindow.State == DockingState.Floating)
				{
					Form form = contentWindow.FindForm();
					if (form != null)
						form.Activate();
				}
			}
			else
			{
				DockingManager.ShowContent(this);
			}
		}

		/// <summary>Remembers the keys of the other contents of its window.</summary>
		public void UpdateFriends()
		{
			if (contentWindow == null)
				return;
			friendKeys.Clear();
			foreach (DockedContent content in contentWindow.Contents)
				if (content != this)
					friendKeys.Add(content.Key);
		}

		/// <summary>
		/// Records where the content is now, as its docked, floating or auto-hidden place, for
		/// <see cref="DockingManager.ShowContent"/> to put it back there.
		/// </summary>
		public void RecordRestore()
		{
			if (!canRecordRestore)
				return;

			if (autoHidden)
			{
				autoHideRestore = DockingManager.GetAutoHidePanelForState(state).RecordRestore(this);
				restoresAutoHidden = true;
			}
			else if (contentWindow != null && contentWindow.WindowZone != null)
			{
				RestoreContent restore = contentWindow.RecordRestore(this);
				if (contentWindow.State == DockingState.Floating)
					floatingRestore = restore;
				else
					dockedRestore = restore;
				restoresAutoHidden = false;
			}
		}

		/// <summary>
		/// Called before the content leaves a floating form by a drag: keeps the form's place as the
		/// floating place of the content.
		/// </summary>
		internal void NotifyLeavingFloating()
		{
			if (contentWindow == null || contentWindow.State != DockingState.Floating)
				return;
			Form form = contentWindow.FindForm();
			if (form != null)
				floatingLocation = form.Location;
			if (canRecordRestore && contentWindow.WindowZone != null)
				floatingRestore = contentWindow.RecordRestore(this);
		}

		/// <summary>The restore <see cref="DockingManager.ShowContent"/> uses: the auto-hidden place if the content was hidden from there, else its docked or floating place.</summary>
		internal RestoreContent CurrentRestore
		{
			get
			{
				if (restoresAutoHidden && autoHideRestore != null)
					return autoHideRestore;
				return docked ? dockedRestore : floatingRestore;
			}
		}

		/// <summary>The recorded places, for saving and loading layouts.</summary>
		internal RestoreContent DockedRestore
		{
			get { return dockedRestore; }
			set { dockedRestore = value; }
		}

		internal RestoreContent FloatingRestore
		{
			get { return floatingRestore; }
			set { floatingRestore = value; }
		}

		internal RestoreContent AutoHideRestore
		{
			get { return autoHideRestore; }
			set { autoHideRestore = value; }
		}

		internal bool RestoresAutoHidden
		{
			get { return restoresAutoHidden; }
			set { restoresAutoHidden = value; }
		}

		/// <summary>Set by the auto-hide panel when the content joins or leaves it.</summary>
		internal void NotifyAutoHidden(bool inAutoHidden, DockingState inState)
		{
			autoHidden = inAutoHidden;
			if (inAutoHidden)
				state = inState;
		}

		internal void OnHidden()
		{
			if (Hidden != null)
				Hidden(this, EventArgs.Empty);
		}

		private void OnPropertyChanged(Property inProperty)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, inProperty);
		}

		#endregion
	}
}
