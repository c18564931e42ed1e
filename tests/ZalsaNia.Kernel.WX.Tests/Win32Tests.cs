/*
 * Exercises the User32 and Gdi32 wrappers on live Windows Forms controls. A shown tree of 100 long
 * nodes gives both scroll bars and a real handle to send, post, peek and dispatch messages to.
 * Messages are queued through the internal Windows Forms PostMessage found by reflection. Timers
 * are checked by pumping messages for a set time, and regions are created, combined, used to clip
 * a device context and deleted.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;
using ZalsaNia.Kernel.WX.Win32;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// The managed Win32 calls the controls make (tree refresh and drag scrolling, incremental search, typing
	/// into a grid cell, drag rectangles), on real Windows Forms controls.
	/// </summary>
	public class Win32Tests
	{
		/// <summary>
		/// Each node's text gets 80 extra characters, wider than the 300 by 200 form, so the tree
		/// has a horizontal scroll bar as well as a vertical one. DoEvents lets the tree lay itself
		/// out before use.
		/// </summary>
		private static TreeView ShowTree(Form inForm)
		{
			TreeView lTree = new TreeView { Dock = DockStyle.Fill };
			for (int i = 0; i < 100; i++)
			{
				lTree.Nodes.Add("node " + i + new string('x', 80));
			}
			inForm.Size = new System.Drawing.Size(300, 200);
			inForm.Controls.Add(lTree);
			inForm.Show();
			System.Windows.Forms.Application.DoEvents();
			return lTree;
		}

		[Fact]
		public void ScrollMessagesAndScrollPositionsMoveTheTree()
		{
			using (Form lForm = new Form())
			{
				TreeView lTree = ShowTree(lForm);
				SCROLLINFO lInfo = new SCROLLINFO();
				// Bar 1 is the vertical bar, whose range runs from 0 to 99, one step per node.
				Assert.True(User32.GetScrollInfo(lTree.Handle, 1, ref lInfo));
				Assert.Equal(99, lInfo.nMax);

				// A page down moves by nPage rows, so both the scroll position and the top node
				// land on node index nPage.
				User32.SendMessage(lTree.Handle, (int)WindowsMessage.WM_VSCROLL, (IntPtr)ScrollBarMessage.SB_PAGEDOWN, IntPtr.Zero);
				Assert.Equal((int)lInfo.nPage, User32.GetScrollPos(lTree.Handle, 1));
				Assert.Equal(lTree.Nodes[(int)lInfo.nPage], lTree.TopNode);

				// Bar 0 is the horizontal bar, set to 30 and read back.
				User32.SetScrollPos(lTree.Handle, 0, 30, true);
				Assert.Equal(30, User32.GetScrollPos(lTree.Handle, 0));
				Assert.True(User32.IsWindow(lTree.Handle));
				Assert.False(User32.IsWindow(new IntPtr(12345)));
			}
		}

		[Fact]
		public void PeekMessageTakesTheKeyMessagesAndLeavesTheOthersQueued()
		{
			using (Form lForm = new Form())
			{
				TreeView lTree = ShowTree(lForm);
				// A non-key message is queued before the key, so the filtered peek has to skip
				// over it.
				PostMessage(lTree.Handle, 0x000C /* WM_SETTEXT: not a key */, IntPtr.Zero, IntPtr.Zero);
				PostMessage(lTree.Handle, User32.WM_KEYDOWN, (IntPtr)(int)Keys.B, IntPtr.Zero);

				MSG lMessage = new MSG();
				// The filter range starts at WM_KEYDOWN, and the last argument 1 removes the
				// message taken. The next peek confirms the removal by finding nothing in that
				// range. The non-key message is still queued for the unfiltered peek, which passes
				// 0 and so leaves it there.
				Assert.True(User32.PeekMessage(ref lMessage, IntPtr.Zero, (uint)User32.WM_KEYDOWN, 0x0109, 1));
				Assert.Equal(User32.WM_KEYDOWN, lMessage.message);
				Assert.Equal((IntPtr)(int)Keys.B, lMessage.wParam);
				Assert.False(User32.PeekMessage(ref lMessage, IntPtr.Zero, (uint)User32.WM_KEYDOWN, 0x0109, 1));
				Assert.True(User32.PeekMessage(ref lMessage, lTree.Handle, 0, 0, 0));
				Assert.Equal(0x000C, lMessage.message);
			}
		}

		[Fact]
		public void DispatchedKeyMessagesReachTheControl()
		{
			using (Form lForm = new Form())
			{
				TreeView lTree = ShowTree(lForm);
				Keys lKey = Keys.None;
				char lCharacter = '\0';
				lTree.KeyDown += (sender, e) => lKey = e.KeyCode;
				lTree.KeyPress += (sender, e) => lCharacter = e.KeyChar;
				MSG lMessage = new MSG { hwnd = lTree.Handle, message = User32.WM_KEYDOWN, wParam = (IntPtr)(int)Keys.Q };

				// TranslateMessage queues a character message for the key, while DispatchMessage
				// delivers the key down itself. The filtered peek then takes that character
				// message, and dispatching it raises KeyPress with 'q'.
				User32.TranslateMessage(ref lMessage);
				User32.DispatchMessage(ref lMessage);
				Assert.Equal(Keys.Q, lKey);
				Assert.True(User32.PeekMessage(ref lMessage, IntPtr.Zero, 0x0102, 0x0102, 1));
				User32.DispatchMessage(ref lMessage);
				Assert.Equal('q', lCharacter);
			}
		}

		[Fact]
		public void ToAsciiFollowsShiftAndRefusesControlKeys()
		{
			StringBuilder lCharacters = new StringBuilder();
			// Each produced character is appended to the same buffer: Shift with 2 gives '@',
			// NumPad7 gives '7' and OemMinus gives '-'. F5 and Control with C each return 0,
			// producing no character.
			Assert.Equal(1, User32.ToAscii((uint)Keys.D2, 0, Tools.GetKeyState(Keys.ShiftKey), lCharacters, 0));
			Assert.Equal(1, User32.ToAscii((uint)Keys.NumPad7, 0, Tools.GetKeyState(Keys.None), lCharacters, 0));
			Assert.Equal(1, User32.ToAscii((uint)Keys.OemMinus, 0, Tools.GetKeyState(Keys.None), lCharacters, 0));
			Assert.Equal("@7-", lCharacters.ToString());
			Assert.Equal(0, User32.ToAscii((uint)Keys.F5, 0, Tools.GetKeyState(Keys.None), lCharacters, 0));
			Assert.Equal(0, User32.ToAscii((uint)Keys.C, 0, Tools.GetKeyState(Keys.ControlKey), lCharacters, 0));
		}

		[Fact]
		public void RegionsCombineAndClipTheDeviceContext()
		{
			using (Form lForm = new Form())
			{
				TreeView lTree = ShowTree(lForm);
				RECT lOuter = new RECT { left = 0, top = 0, right = 50, bottom = 40 };
				RECT lInner = new RECT { left = 5, top = 5, right = 45, bottom = 35 };
				IntPtr lBorder = Gdi32.CreateRectRgnIndirect(ref lOuter);
				IntPtr lHole = Gdi32.CreateRectRgnIndirect(ref lInner);
				// XOR of the outer and inner rectangles leaves a 5-pixel frame around a hole, a
				// complex region. The result is written into lBorder itself.
				Assert.Equal(3 /* COMPLEXREGION */, Gdi32.CombineRgn(lBorder, lBorder, lHole, 3 /* RGN_XOR */));

				IntPtr lDC = User32.GetDC(lTree.Handle);
				Gdi32.SelectClipRgn(lDC, lBorder);
				RECT lClip = new RECT();
				// The clip box is the frame's bounding box, 0,0 to 50,40, because the hole does
				// not shrink it.
				Gdi32.GetClipBox(lDC, ref lClip);
				Assert.Equal(50, lClip.right);
				Assert.Equal(40, lClip.bottom);
				Assert.True(Gdi32.PatBlt(lDC, lClip.left, lClip.top, 50, 40, 0x005A0049 /* PATINVERT */));
				Assert.Equal(1, User32.ReleaseDC(lTree.Handle, lDC));
				// The first delete of each region succeeds. A second delete of the same handle
				// fails.
				Assert.True(Gdi32.DeleteObject(lBorder));
				Assert.True(Gdi32.DeleteObject(lHole));
				Assert.False(Gdi32.DeleteObject(lHole));
			}
		}

		/// <summary>
		/// A control counting the timer messages it receives.
		/// </summary>
		private sealed class TimerWindow : Control
		{
			public int TimerMessages;

			protected override void WndProc(ref Message m)
			{
				// Only messages of timer id 1 are counted, and every message still goes on to the
				// base handler.
				if (m.Msg == (int)WindowsMessage.WM_TIMER && m.WParam == new IntPtr(1))
				{
					TimerMessages++;
				}
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// Keeps processing messages for the given time, sleeping 10 ms between passes, so timer
		/// messages reach the test's windows.
		/// </summary>
		private static void Pump(int inMilliseconds)
		{
			DateTime lEnd = DateTime.Now.AddMilliseconds(inMilliseconds);
			while (DateTime.Now < lEnd)
			{
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		[Fact]
		public void ATimerSendsItsMessagesUntilKilled()
		{
			using (TimerWindow lWindow = new TimerWindow())
			{
				lWindow.CreateControl();
				// A 30 ms timer should fire during the 400 ms pump. Once the timer is killed, a
				// 200 ms pump adds no messages, and a second kill fails.
				User32.SetTimer(lWindow.Handle, new UIntPtr(1), 30, IntPtr.Zero);
				Pump(400);
				Assert.True(lWindow.TimerMessages > 0);

				Assert.True(User32.KillTimer(lWindow.Handle, new UIntPtr(1)));
				int lCount = lWindow.TimerMessages;
				Pump(200);
				Assert.Equal(lCount, lWindow.TimerMessages);
				Assert.False(User32.KillTimer(lWindow.Handle, new UIntPtr(1)));
			}
		}

		/// <summary>
		/// Queues a message the way Windows Forms queues its own (its internal PostMessage).
		/// </summary>
		private static void PostMessage(IntPtr inWindow, int inMessage, IntPtr inWParam, IntPtr inLParam)
		{
			// Finds the internal XplatUI type of the Windows Forms assembly and calls its first
			// static PostMessage with four parameters. The message number is converted to the enum
			// type that method takes. If no such method exists, it throws.
			Type lXplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
			foreach (MethodInfo lMethod in lXplatUI.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (lMethod.Name == "PostMessage" && lMethod.GetParameters().Length == 4)
				{
					lMethod.Invoke(null, new object[] { inWindow, Enum.ToObject(lMethod.GetParameters()[1].ParameterType, inMessage), inWParam, inLParam });
					return;
				}
			}
			throw new InvalidOperationException("No message queue to post to.");
		}
	}
}
