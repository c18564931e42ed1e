using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Win32
{
	/// <summary>
	/// The user32 calls the product makes, done with managed Windows Forms means so that they also run
	/// where there is no user32: a window handle is the handle of a <see cref="Control"/> (or of a
	/// <see cref="NativeWindow"/>), a message is sent by calling its window procedure, scroll bars
	/// are the scroll bars the control keeps, the message queue is read through a message filter
	/// and the key states are followed from the key messages the application receives.
	/// </summary>
	public static class User32
	{
		#region Constants

		public const int WM_SETREDRAW = 0x000B;
		public const int WM_KEYDOWN = 0x0100;
		public const uint ULW_ALPHA = 0x02;

		private const int WM_KEYUP = 0x0101;
		private const int WM_CHAR = 0x0102;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_SYSKEYUP = 0x0105;
		private const int WM_TIMER = 0x0113;
		private const int WM_HSCROLL = 0x0114;
		private const int WM_VSCROLL = 0x0115;
		private const int WM_LBUTTONUP = 0x0202;
		private const int SB_HORZ = 0;
		private const int SB_VERT = 1;
		private const int SB_CTL = 2;
		private const int HWND_TOPMOST = -1;
		private const int HWND_NOTOPMOST = -2;

		#endregion Constants

		#region Enumerations

		[Flags]
		public enum SetWindowPosFlags : uint
		{
			SWP_NOSIZE = 0x0001,
			SWP_NOMOVE = 0x0002,
			SWP_NOZORDER = 0x0004,
			SWP_SHOWWINDOW = 0x0040,
			SWP_HIDEWINDOW = 0x0080
		}

		[Flags]
		public enum SwpFlags : uint
		{
			ShowWindow = 0x0040
		}

		#endregion Enumerations

		#region Fields

		private static readonly MethodInfo controlWndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Message).MakeByRefType() }, null);
		private static readonly MethodInfo nativeWindowWndProc = typeof(NativeWindow).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Message).MakeByRefType() }, null);
		private static readonly List<MSG> pendingMessages = new List<MSG>();
		private static readonly bool[] keysDown = new bool[256];
		private static readonly Dictionary<IntPtr, Cursor> cursors = new Dictionary<IntPtr, Cursor>();
		private static readonly Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
		private static bool isIdleDispatchSet;

		#endregion Fields

		#region Constructors

		static User32()
		{
			System.Windows.Forms.Application.AddMessageFilter(new KeyStateFilter());
		}

		#endregion Constructors

		#region Nested types

		/// <summary>
		/// Follows which keys are down from the key messages the application receives.
		/// </summary>
		private sealed class KeyStateFilter : IMessageFilter
		{
			public bool PreFilterMessage(ref Message m)
			{
				if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN || m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP)
				{
					keysDown[m.WParam.ToInt32() & 0xFF] = m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN;
				}
				return false;
			}
		}

		/// <summary>
		/// Takes the queued messages of one message pump into <see cref="pendingMessages"/>, undispatched.
		/// </summary>
		private sealed class MessageCatcher : IMessageFilter
		{
			public bool PreFilterMessage(ref Message m)
			{
				Point lPosition = Control.MousePosition;
				pendingMessages.Add(new MSG { hwnd = m.HWnd, message = m.Msg, wParam = m.WParam, lParam = m.LParam, time = Environment.TickCount, pt_x = lPosition.X, pt_y = lPosition.Y });
				return true;
			}
		}

		#endregion Nested types

		#region Windows

		/// <summary>
		/// Tells whether the handle is the handle of a live window.
		/// </summary>
		public static bool IsWindow(IntPtr inWindow)
		{
			return FindWindowObject(inWindow) != null;
		}

		/// <summary>
		/// Sends a message to a window and returns its result. WM_VSCROLL and WM_HSCROLL move the scroll bar
		/// of the window; any other message goes through the window procedure.
		/// </summary>
		public static IntPtr SendMessage(IntPtr inWindow, int inMessage, IntPtr inWParam, IntPtr inLParam)
		{
			if (inMessage == WM_VSCROLL || inMessage == WM_HSCROLL)
			{
				ScrollBar lScrollBar = FindScrollBar(inWindow, inMessage == WM_VSCROLL ? SB_VERT : SB_HORZ);
				if (lScrollBar != null)
				{
					int lValue = lScrollBar.Value;
					switch (inWParam.ToInt32() & 0xFFFF)
					{
						case 0: lValue -= lScrollBar.SmallChange; break;
						case 1: lValue += lScrollBar.SmallChange; break;
						case 2: lValue -= lScrollBar.LargeChange; break;
						case 3: lValue += lScrollBar.LargeChange; break;
						case 4:
						case 5: lValue = (inWParam.ToInt32() >> 16) & 0xFFFF; break;
						case 6: lValue = lScrollBar.Minimum; break;
						case 7: lValue = lScrollBar.Maximum; break;
					}
					SetScrollBarValue(lScrollBar, lValue);
					return IntPtr.Zero;
				}
			}
			return Dispatch(inWindow, inMessage, inWParam, inLParam);
		}

		/// <summary>
		/// Moves (in the client coordinates of its parent, the screen for a form), sizes, shows or hides a window;
		/// HWND_TOPMOST and HWND_NOTOPMOST set a form top-most or not.
		/// </summary>
		public static bool SetWindowPos(IntPtr inWindow, IntPtr inInsertAfter, int inX, int inY, int inWidth, int inHeight, uint inFlags)
		{
			Control lControl = Control.FromHandle(inWindow);
			if (lControl == null)
			{
				return false;
			}
			if ((inFlags & (uint)SetWindowPosFlags.SWP_NOMOVE) == 0)
			{
				lControl.Location = new Point(inX, inY);
			}
			if ((inFlags & (uint)SetWindowPosFlags.SWP_NOSIZE) == 0)
			{
				lControl.Size = new Size(inWidth, inHeight);
			}
			Form lForm = lControl as Form;
			if (lForm != null && (inFlags & (uint)SetWindowPosFlags.SWP_NOZORDER) == 0 && (inInsertAfter.ToInt64() == HWND_TOPMOST || inInsertAfter.ToInt64() == HWND_NOTOPMOST))
			{
				lForm.TopMost = inInsertAfter.ToInt64() == HWND_TOPMOST;
			}
			if ((inFlags & (uint)SetWindowPosFlags.SWP_SHOWWINDOW) != 0)
			{
				lControl.Visible = true;
			}
			else if ((inFlags & (uint)SetWindowPosFlags.SWP_HIDEWINDOW) != 0)
			{
				lControl.Visible = false;
			}
			return true;
		}

		/// <summary>
		/// Gets the bounds of a window in screen coordinates.
		/// </summary>
		public static bool GetWindowRect(IntPtr inWindow, ref RECT outRect)
		{
			Control lControl = Control.FromHandle(inWindow);
			if (lControl == null)
			{
				return false;
			}
			Rectangle lBounds = lControl.Parent != null && !(lControl is Form) ? lControl.Parent.RectangleToScreen(lControl.Bounds) : lControl.Bounds;
			outRect.left = lBounds.Left;
			outRect.top = lBounds.Top;
			outRect.right = lBounds.Right;
			outRect.bottom = lBounds.Bottom;
			return true;
		}

		public static bool ScreenToClient(IntPtr inWindow, ref POINT refPoint)
		{
			Control lControl = Control.FromHandle(inWindow);
			if (lControl == null)
			{
				return false;
			}
			Point lPoint = lControl.PointToClient(new Point(refPoint.x, refPoint.y));
			refPoint.x = lPoint.X;
			refPoint.y = lPoint.Y;
			return true;
		}

		/// <summary>
		/// The desktop window: the zero handle, the parent of every top-level window.
		/// </summary>
		public static IntPtr GetDesktopWindow()
		{
			return IntPtr.Zero;
		}

		/// <summary>
		/// Moves a control into another one, or out of its parent for the desktop; returns the former parent.
		/// </summary>
		public static IntPtr SetParent(IntPtr inChild, IntPtr inNewParent)
		{
			Control lChild = Control.FromHandle(inChild);
			if (lChild == null)
			{
				return IntPtr.Zero;
			}
			IntPtr lPrevious = lChild.Parent != null ? lChild.Parent.Handle : IntPtr.Zero;
			lChild.Parent = Control.FromHandle(inNewParent);
			return lPrevious;
		}

		/// <summary>
		/// Finds an open form by its caption (the class name is not known here).
		/// </summary>
		public static IntPtr FindWindow(string inClassName, string inWindowName)
		{
			foreach (Form lForm in System.Windows.Forms.Application.OpenForms)
			{
				if (lForm.Text == inWindowName)
				{
					return lForm.Handle;
				}
			}
			return IntPtr.Zero;
		}

		public static bool SetForegroundWindow(IntPtr inWindow)
		{
			Form lForm = Control.FromHandle(inWindow) as Form;
			if (lForm == null)
			{
				return false;
			}
			lForm.Activate();
			return true;
		}

		/// <summary>
		/// Paints a window with the bitmap selected in the device context, at the given place.
		/// </summary>
		public static bool UpdateLayeredWindow(IntPtr inWindow, IntPtr inScreenDC, ref POINT inPosition, ref SIZE inSize, IntPtr inSourceDC, ref POINT inSourcePosition, int inKey, ref BLENDFUNCTION inBlend, uint inFlags)
		{
			Control lControl = Control.FromHandle(inWindow);
			Image lImage = Gdi32.GetSelectedImage(inSourceDC);
			if (lControl == null || lImage == null)
			{
				return false;
			}
			Image lPrevious = lControl.BackgroundImage;
			lControl.BackgroundImage = lImage;
			lControl.Bounds = new Rectangle(inPosition.x, inPosition.y, inSize.cx, inSize.cy);
			if (lPrevious != null)
			{
				lPrevious.Dispose();
			}
			return true;
		}

		#endregion Windows

		#region Device contexts

		/// <summary>
		/// Gets a device context drawing on the window (the screen for the zero handle).
		/// </summary>
		public static IntPtr GetDC(IntPtr inWindow)
		{
			return Gdi32.CreateDC(Control.FromHandle(inWindow));
		}

		public static int ReleaseDC(IntPtr inWindow, IntPtr inDC)
		{
			return Gdi32.DeleteDC(inDC) ? 1 : 0;
		}

		#endregion Device contexts

		#region Scroll bars

		/// <summary>
		/// Gets the position of the horizontal (0) or vertical (1) scroll bar of a window, or of a scroll bar (2).
		/// </summary>
		public static int GetScrollPos(IntPtr inWindow, int inBar)
		{
			ScrollBar lScrollBar = FindScrollBar(inWindow, inBar);
			return lScrollBar != null ? lScrollBar.Value : 0;
		}

		/// <summary>
		/// Sets the position of a scroll bar, the window scrolling with it; returns the former position.
		/// </summary>
		public static int SetScrollPos(IntPtr inWindow, int inBar, int inPosition, bool inRedraw)
		{
			ScrollBar lScrollBar = FindScrollBar(inWindow, inBar);
			if (lScrollBar == null)
			{
				return 0;
			}
			int lPrevious = lScrollBar.Value;
			SetScrollBarValue(lScrollBar, inPosition);
			return lPrevious;
		}

		/// <summary>
		/// Gets the range, page and position of a scroll bar; all zero when the window shows none.
		/// </summary>
		public static bool GetScrollInfo(IntPtr inWindow, int inBar, ref SCROLLINFO refInfo)
		{
			ScrollBar lScrollBar = FindScrollBar(inWindow, inBar);
			bool lIsShown = lScrollBar != null && lScrollBar.Visible;
			refInfo.nMin = lIsShown ? lScrollBar.Minimum : 0;
			refInfo.nMax = lIsShown ? lScrollBar.Maximum : 0;
			refInfo.nPage = lIsShown ? (uint)lScrollBar.LargeChange : 0;
			refInfo.nPos = lIsShown ? lScrollBar.Value : 0;
			refInfo.nTrackPos = refInfo.nPos;
			return lIsShown;
		}

		/// <summary>
		/// The scroll bar a control keeps for the orientation (its own fields, as Windows Forms keeps them),
		/// or the control itself when it is a scroll bar (SB_CTL).
		/// </summary>
		private static ScrollBar FindScrollBar(IntPtr inWindow, int inBar)
		{
			Control lControl = Control.FromHandle(inWindow);
			if (lControl == null || inBar == SB_CTL)
			{
				return lControl as ScrollBar;
			}
			for (Type lType = lControl.GetType(); lType != null && lType != typeof(object); lType = lType.BaseType)
			{
				foreach (FieldInfo lField in lType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(ScrollBar).IsAssignableFrom(lField.FieldType))
					{
						ScrollBar lScrollBar = lField.GetValue(lControl) as ScrollBar;
						if (inBar == SB_HORZ ? lScrollBar is HScrollBar : lScrollBar is VScrollBar)
						{
							return lScrollBar;
						}
					}
				}
			}
			return null;
		}

		private static void SetScrollBarValue(ScrollBar inScrollBar, int inValue)
		{
			inScrollBar.Value = Math.Max(inScrollBar.Minimum, Math.Min(inValue, inScrollBar.Maximum - inScrollBar.LargeChange + 1));
		}

		#endregion Scroll bars

		#region Messages

		/// <summary>
		/// Gets a queued message of the window (any window for the zero handle) between the two ids (any
		/// message for 0, 0), taking it out of the queue when inRemove has bit 1. Messages found in the
		/// queue and not asked for stay queued for the next calls, and are dispatched when the application
		/// is idle again.
		/// </summary>
		public static bool PeekMessage(ref MSG outMessage, IntPtr inWindow, uint inFilterMin, uint inFilterMax, uint inRemove)
		{
			int lIndex = FindPendingMessage(inWindow, inFilterMin, inFilterMax);
			if (lIndex < 0)
			{
				MessageCatcher lCatcher = new MessageCatcher();
				System.Windows.Forms.Application.AddMessageFilter(lCatcher);
				try
				{
					System.Windows.Forms.Application.DoEvents();
				}
				finally
				{
					System.Windows.Forms.Application.RemoveMessageFilter(lCatcher);
				}
				if (pendingMessages.Count > 0 && !isIdleDispatchSet)
				{
					isIdleDispatchSet = true;
					System.Windows.Forms.Application.Idle += OnIdleDispatchPendingMessages;
				}
				lIndex = FindPendingMessage(inWindow, inFilterMin, inFilterMax);
			}
			if (lIndex < 0)
			{
				return false;
			}
			outMessage = pendingMessages[lIndex];
			if ((inRemove & 1) != 0)
			{
				pendingMessages.RemoveAt(lIndex);
			}
			return true;
		}

		/// <summary>
		/// Queues the character of a key-down message, as a WM_CHAR message.
		/// </summary>
		public static bool TranslateMessage(ref MSG inMessage)
		{
			if (inMessage.message != WM_KEYDOWN)
			{
				return false;
			}
			StringBuilder lCharacter = new StringBuilder(2);
			if (ToAscii((uint)inMessage.wParam.ToInt32(), 0, Tools.GetKeyState(Keys.None), lCharacter, 0) != 1)
			{
				return false;
			}
			MSG lCharMessage = inMessage;
			lCharMessage.message = WM_CHAR;
			lCharMessage.wParam = new IntPtr(lCharacter[0]);
			pendingMessages.Insert(0, lCharMessage);
			return true;
		}

		/// <summary>
		/// Hands a message to the window procedure of its window.
		/// </summary>
		public static IntPtr DispatchMessage(ref MSG inMessage)
		{
			return Dispatch(inMessage.hwnd, inMessage.message, inMessage.wParam, inMessage.lParam);
		}

		private static int FindPendingMessage(IntPtr inWindow, uint inFilterMin, uint inFilterMax)
		{
			for (int i = 0; i < pendingMessages.Count; i++)
			{
				MSG lMessage = pendingMessages[i];
				if ((inWindow == IntPtr.Zero || lMessage.hwnd == inWindow) && ((inFilterMin == 0 && inFilterMax == 0) || ((uint)lMessage.message >= inFilterMin && (uint)lMessage.message <= inFilterMax)))
				{
					return i;
				}
			}
			return -1;
		}

		private static void OnIdleDispatchPendingMessages(object inSender, EventArgs inArgs)
		{
			System.Windows.Forms.Application.Idle -= OnIdleDispatchPendingMessages;
			isIdleDispatchSet = false;
			while (pendingMessages.Count > 0)
			{
				MSG lMessage = pendingMessages[0];
				pendingMessages.RemoveAt(0);
				TranslateMessage(ref lMessage);
				DispatchMessage(ref lMessage);
			}
		}

		private static object FindWindowObject(IntPtr inWindow)
		{
			if (inWindow == IntPtr.Zero)
			{
				return null;
			}
			return (object)Control.FromHandle(inWindow) ?? NativeWindow.FromHandle(inWindow);
		}

		/// <summary>
		/// Calls the window procedure of the control or native window of the handle.
		/// </summary>
		private static IntPtr Dispatch(IntPtr inWindow, int inMessage, IntPtr inWParam, IntPtr inLParam)
		{
			object lWindow = FindWindowObject(inWindow);
			if (lWindow == null)
			{
				return IntPtr.Zero;
			}
			object[] lArguments = new object[] { Message.Create(inWindow, inMessage, inWParam, inLParam) };
			(lWindow is Control ? controlWndProc : nativeWindowWndProc).Invoke(lWindow, lArguments);
			return ((Message)lArguments[0]).Result;
		}

		#endregion Messages

		#region Keyboard and mouse

		/// <summary>
		/// Gets the state of a virtual key: the high bit (negative) when it is down, bit 1 when it is toggled.
		/// </summary>
		public static short GetKeyState(int inVirtualKey)
		{
			Keys lKey = (Keys)(inVirtualKey & 0xFF);
			bool lIsDown;
			switch (lKey)
			{
				case Keys.ShiftKey: case Keys.LShiftKey: case Keys.RShiftKey: lIsDown = (Control.ModifierKeys & Keys.Shift) != 0; break;
				case Keys.ControlKey: case Keys.LControlKey: case Keys.RControlKey: lIsDown = (Control.ModifierKeys & Keys.Control) != 0; break;
				case Keys.Menu: case Keys.LMenu: case Keys.RMenu: lIsDown = (Control.ModifierKeys & Keys.Alt) != 0; break;
				case Keys.LButton: lIsDown = (Control.MouseButtons & MouseButtons.Left) != 0; break;
				case Keys.RButton: lIsDown = (Control.MouseButtons & MouseButtons.Right) != 0; break;
				case Keys.MButton: lIsDown = (Control.MouseButtons & MouseButtons.Middle) != 0; break;
				default: lIsDown = keysDown[(int)lKey]; break;
			}
			bool lIsToggled = false;
			if (lKey == Keys.CapsLock || lKey == Keys.NumLock || lKey == Keys.Scroll || lKey == Keys.Insert)
			{
				try
				{
					lIsToggled = Control.IsKeyLocked(lKey);
				}
				catch (NotSupportedException)
				{
				}
			}
			return (short)((lIsDown ? 0x8000 : 0) | (lIsToggled ? 1 : 0));
		}

		public static short GetKeyState(Keys inKey)
		{
			return GetKeyState((int)inKey);
		}

		/// <summary>
		/// Translates a virtual key into its character on a US keyboard, with the shift and caps lock states
		/// of the keyboard state (256 bytes: bit 0x80 down, bit 1 toggled); returns 1 when one character is written.
		/// </summary>
		public static int ToAscii(uint inVirtualKey, uint inScanCode, byte[] inKeyState, StringBuilder outCharacters, uint inFlags)
		{
			bool lShift = (inKeyState[(int)Keys.ShiftKey] & 0x80) != 0;
			bool lCapsLock = (inKeyState[(int)Keys.CapsLock] & 1) != 0;
			if ((inKeyState[(int)Keys.ControlKey] & 0x80) != 0 || (inKeyState[(int)Keys.Menu] & 0x80) != 0)
			{
				return 0;
			}
			Keys lKey = (Keys)inVirtualKey;
			char lCharacter;
			if (lKey >= Keys.A && lKey <= Keys.Z)
			{
				lCharacter = (char)((lShift ^ lCapsLock ? 'A' : 'a') + (lKey - Keys.A));
			}
			else if (lKey >= Keys.D0 && lKey <= Keys.D9)
			{
				lCharacter = lShift ? ")!@#$%^&*("[lKey - Keys.D0] : (char)('0' + (lKey - Keys.D0));
			}
			else if (lKey >= Keys.NumPad0 && lKey <= Keys.NumPad9)
			{
				lCharacter = (char)('0' + (lKey - Keys.NumPad0));
			}
			else
			{
				const string lKeys = " *+-./;=,-./`[\\]'";
				const string lShiftedKeys = " *+-./:+<_>?~{|}\"";
				Keys[] lCodes = { Keys.Space, Keys.Multiply, Keys.Add, Keys.Subtract, Keys.Decimal, Keys.Divide, Keys.OemSemicolon, Keys.Oemplus, Keys.Oemcomma, Keys.OemMinus, Keys.OemPeriod, Keys.OemQuestion, Keys.Oemtilde, Keys.OemOpenBrackets, Keys.OemPipe, Keys.OemCloseBrackets, Keys.OemQuotes };
				int lIndex = Array.IndexOf(lCodes, lKey);
				if (lIndex < 0)
				{
					return 0;
				}
				lCharacter = (lShift && lIndex >= 6 ? lShiftedKeys : lKeys)[lIndex];
			}
			outCharacters.Append(lCharacter);
			return 1;
		}

		/// <summary>
		/// Plays a left button release (flag 4) at the cursor: the control under it gets WM_LBUTTONUP.
		/// </summary>
		public static void mouse_event(int inFlags, int inX, int inY, int inData, int inExtraInfo)
		{
			if ((inFlags & 4) == 0)
			{
				return;
			}
			Point lPosition = Cursor.Position;
			foreach (Form lForm in System.Windows.Forms.Application.OpenForms)
			{
				if (lForm.Visible && lForm.Bounds.Contains(lPosition))
				{
					Control lControl = lForm;
					for (Control lChild = lControl.GetChildAtPoint(lControl.PointToClient(lPosition)); lChild != null; lChild = lControl.GetChildAtPoint(lControl.PointToClient(lPosition)))
					{
						lControl = lChild;
					}
					Point lClient = lControl.PointToClient(lPosition);
					Dispatch(lControl.Handle, WM_LBUTTONUP, IntPtr.Zero, new IntPtr((lClient.Y << 16) | (lClient.X & 0xFFFF)));
					return;
				}
			}
		}

		/// <summary>
		/// Gets a system cursor: 32512 arrow, 32513 I-beam, 32514 wait, 32515 cross, 32649 hand, else the default one.
		/// </summary>
		public static IntPtr LoadCursor(IntPtr inInstance, uint inCursorName)
		{
			Cursor lCursor;
			switch (inCursorName)
			{
				case 32513: lCursor = System.Windows.Forms.Cursors.IBeam; break;
				case 32514: lCursor = System.Windows.Forms.Cursors.WaitCursor; break;
				case 32515: lCursor = System.Windows.Forms.Cursors.Cross; break;
				case 32649: lCursor = System.Windows.Forms.Cursors.Hand; break;
				default: lCursor = System.Windows.Forms.Cursors.Default; break;
			}
			lock (cursors)
			{
				cursors[lCursor.Handle] = lCursor;
			}
			return lCursor.Handle;
		}

		/// <summary>
		/// Shows a cursor got from <see cref="LoadCursor"/>; returns the former one.
		/// </summary>
		public static IntPtr SetCursor(IntPtr inCursor)
		{
			IntPtr lPrevious = Cursor.Current != null ? Cursor.Current.Handle : IntPtr.Zero;
			Cursor lCursor;
			lock (cursors)
			{
				cursors.TryGetValue(inCursor, out lCursor);
			}
			Cursor.Current = lCursor;
			return lPrevious;
		}

		#endregion Keyboard and mouse

		#region Timers and clipboard

		/// <summary>
		/// Starts a timer sending WM_TIMER with the id to the window every inElapse milliseconds.
		/// </summary>
		public static UIntPtr SetTimer(IntPtr inWindow, UIntPtr inId, uint inElapse, IntPtr inTimerProc)
		{
			KillTimer(inWindow, inId);
			Timer lTimer = new Timer { Interval = (int)Math.Max(1, inElapse) };
			lTimer.Tick += (sender, e) => Dispatch(inWindow, WM_TIMER, new IntPtr((long)inId.ToUInt64()), IntPtr.Zero);
			timers[inWindow + ":" + inId] = lTimer;
			lTimer.Start();
			return inId;
		}

		public static bool KillTimer(IntPtr inWindow, UIntPtr inId)
		{
			Timer lTimer;
			if (!timers.TryGetValue(inWindow + ":" + inId, out lTimer))
			{
				return false;
			}
			timers.Remove(inWindow + ":" + inId);
			lTimer.Dispose();
			return true;
		}

		/// <summary>
		/// The managed clipboard opens and closes the clipboard around each call: nothing is left open.
		/// </summary>
		public static bool CloseClipboard()
		{
			return true;
		}

		#endregion Timers and clipboard
	}
}
