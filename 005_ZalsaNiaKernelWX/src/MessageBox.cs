using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using static ZalsaNia.Kernel.SX.Memory;
using ZalsaNia.Kernel.SX.Properties;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.UI.ToolWindows;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Math = System.Math;
using MessageBoxForm = ZalsaNia.Kernel.WX.UI.ToolWindows.MessageBoxForm;

namespace ZalsaNia.Kernel.WX;

/// <summary>
/// Provides a simplified wrapper of <see cref="System.Windows.Forms.MessageBox"/> using <see cref="System.Windows.Forms.DialogResult"/>.
/// </summary>
public static class MessageBox
{
    public static event EventHandler MessageBoxShowing;

    /// <summary>
    /// Displays a message box with the specified text.
    /// </summary>
    /// <param name="inMessage">The text to display in the message box.</param>
    /// <returns>The value of <see cref="System.Windows.Forms.DialogResult"/> as an object. If the message box has a No button, the value of the method returned by <see cref="System.Windows.Forms.DialogResult"/> is the value of the <see cref="System.Windows.Forms.DialogResult.No"/> enumerated member; otherwise it returns the value of the <see cref="System.Windows.Forms.DialogResult.OK"/> enumerated member.</returns>
    public static DialogResult Show(string inMessage)
    {
        return Show(inMessage, null, null);
    }

    /// <summary>
    /// Displays a message box with the specified text.
    /// </summary>
    /// <param name="inMessage">The text to display in the message box.</param>
    /// <param name="inTypeForDontShowAgain">Identification type of the message, which is shown to the user.</param>
    /// <param name="inKeyForDontShowAgain">Identification key of the message, which is shown to the user.</param>
    /// <returns>The value of <see cref="System.Windows.Forms.DialogResult"/> as an object. If the message box has a No button, the value of the method returned by <see cref="System.Windows.Forms.DialogResult"/> is the value of the <see cref="System.Windows.Forms.DialogResult.No"/> enumerated member; otherwise it returns the value of the <see cref="System.Windows.Forms.DialogResult.OK"/> enumerated member.</returns>
    public static DialogResult Show(string inMessage, Type inTypeForDontShowAgain, string inKeyForDontShowAgain)
    {
        return Show(inMessage, ZalsaNia.Kernel.SX.UI.Application.Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, inTypeForDontShowAgain, inKeyForDontShowAgain);
    }

    /// <summary>
    /// Displays a message box with the specified text and title.
    /// </summary>
    /// <param name="inMessage">The text to display in the message box.</param>
    /// <param name="inTitle">The text to display in the title bar of the message box.</param>
    /// <returns>The value of <see cref="System.Windows.Forms.DialogResult"/> as an object. If the message box has a No button, the value of the method returned by <see cref="System.Windows.Forms.DialogResult"/> is the value of the <see cref="System.Windows.Forms.DialogResult.No"/> enumerated member; otherwise it returns the value of the <see cref="System.Windows.Forms.DialogResult.OK"/> enumerated member.</returns>
    public static DialogResult Show(string inMessage, string inTitle)
    {
        return Show(inMessage, inTitle, MessageBoxButtons.OK);
    }

    /// <summary>
    /// Displays a message box with the specified text, title, and buttons.
    /// </summary>
    /// <param name="inMessage">The text to display in the message box.</param>
    /// <param name="inTitle">The text to display in the title bar of the message box.</param>
    /// <param name="inButtons">One of the <see cref="System.Windows.Forms.MessageBoxButtons"/> values that specifies which buttons to display in the message box.</param>
    /// <returns>The value of <see cref="System.Windows.Forms.DialogResult"/> as an object. If the message box has a No button, the value of the method returned by <see cref="System.Windows.Forms.DialogResult"/> is the value of the <see cref="System.Windows.Forms.DialogResult.No"/> enumerated member; otherwise it returns the value of the <see cref="System.Windows.Forms.DialogResult.OK"/> enumerated member.</returns>
    public static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons)
    {
        return Show(inMessage, inTitle, inButtons, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, null, null);
    }

    /// <summary>
    /// Displays a message box with the specified text, title, buttons, and icon.
    /// </summary>
    /// <param name="inMessage">The text to display in the message box.</param>
    /// <param name="inTitle">The text to display in the title bar of the message box.</param>
    /// <param name="inButtons">One of the <see cref="System.Windows.Forms.MessageBoxButtons"/> values that specifies which buttons to display in the message box.</param>
    /// <param name="inIcon">One of the <see cref="System.Windows.Forms.MessageBoxIcon"/> values that specifies which icon to display in the message box.</param>
    /// <param name="inTypeForDontShowAgain">Identification type of the message, which is shown to the user.</param>
    /// <param name="inKeyForDontShowAgain">Identification key of the message, which is shown to the user.</param>
    /// <returns>The value of <see cref="System.Windows.Forms.DialogResult"/> as an object. If the message box has a No button, the value of the method returned by <see cref="System.Windows.Forms.DialogResult"/> is the value of the <see cref="System.Windows.Forms.DialogResult.No"/> enumerated member; otherwise it returns the value of the <see cref="System.Windows.Forms.DialogResult.OK"/> enumerated member.</returns>
    public static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, Type inTypeForDontShowAgain, string inKeyForDontShowAgain)
    {
        return Show(inMessage, inTitle, inButtons, inIcon, MessageBoxDefaultButton.Button1, inTypeForDontShowAgain, inKeyForDontShowAgain, DialogResult.None, false);
    }

    public static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, Type inTypeForDontShowAgain, string inKeyForDontShowAgain, DialogResult inDefaultResult)
    {
        return Show(inMessage, inTitle, inButtons, inIcon, MessageBoxDefaultButton.Button1, inTypeForDontShowAgain, inKeyForDontShowAgain, inDefaultResult, false, MessageBoxType.Modal);
    }

    /// <summary>
    /// Displays a message box with the specified text, title, buttons, and icon.
    /// </summary>
    /// <param name="inMessage">The text to display in the message box.</param>
    /// <param name="inTitle">The text to display in the title bar of the message box.</param>
    /// <param name="inButtons">One of the <see cref="System.Windows.Forms.MessageBoxButtons"/> values that specifies which buttons to display in the message box.</param>
    /// <param name="inIcon">One of the <see cref="System.Windows.Forms.MessageBoxIcon"/> values that specifies which icon to display in the message box.</param>
    /// <returns>The value of <see cref="System.Windows.Forms.DialogResult"/> as an object. If the message box has a No button, the value of the method returned by <see cref="System.Windows.Forms.DialogResult"/> is the value of the <see cref="System.Windows.Forms.DialogResult.No"/> enumerated member; otherwise it returns the value of the <see cref="System.Windows.Forms.DialogResult.OK"/> enumerated member.</returns>
    public static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon)
    {
        return Show(inMessage, inTitle, inButtons, inIcon, MessageBoxDefaultButton.Button1, null, null, DialogResult.None, false, MessageBoxType.Modal);
    }

    /// <summary>
    /// Displays a message box with the specified text, title, buttons, icon, and default button.
    /// </summary>
    /// <param name="inMessage">The text to display in the message box.</param>
    /// <param name="inTitle">The text to display in the title bar of the message box.</param>
    /// <param name="inButtons">One of the <see cref="System.Windows.Forms.MessageBoxButtons"/> values that specifies which buttons to display in the message box.</param>
    /// <param name="inIcon">One of the <see cref="System.Windows.Forms.MessageBoxIcon"/> values that specifies which icon to display in the message box.</param>
    /// <param name="inDefaultButton">One of the <see cref="System.Windows.Forms.MessageBoxDefaultButton"/> values that specifies the default button for the message box.</param>
    /// <returns>The value of <see cref="System.Windows.Forms.DialogResult"/> as an object. If the message box has a No button, the value of the method returned by <see cref="System.Windows.Forms.DialogResult"/> is the value of the <see cref="System.Windows.Forms.DialogResult.No"/> enumerated member; otherwise it returns the value of the <see cref="System.Windows.Forms.DialogResult.OK"/> enumerated member.</returns>
    public static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, MessageBoxDefaultButton inDefaultButton)
    {
        return Show(inMessage, inTitle, inButtons, inIcon, inDefaultButton, null, null, DialogResult.None, false, MessageBoxType.Modal);
    }

    /// <summary>
    /// Displays a message box with the specified text, title, buttons, icon, default button, and identification key and type.
    /// </summary>
    /// <param name="inMessage">The text to display in the message box.</param>
    /// <param name="inTitle">The text to display in the title bar of the message box.</param>
    /// <param name="inButtons">One of the <see cref="System.Windows.Forms.MessageBoxButtons"/> values that specifies which buttons to display in the message box.</param>
    /// <param name="inIcon">One of the <see cref="System.Windows.Forms.MessageBoxIcon"/> values that specifies which icon to display in the message box.</param>
    /// <param name="inDefaultButton">One of the <see cref="System.Windows.Forms.MessageBoxDefaultButton"/> values that specifies the default button for the message box.</param>
    /// <param name="inTypeForDontShowAgain">Identification type of the message, which is shown to the user.</param>
    /// <param name="inKeyForDontShowAgain">Identification key of the message, which is shown to the user.</param>
    public static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, MessageBoxDefaultButton inDefaultButton, Type inTypeForDontShowAgain, string inKeyForDontShowAgain)
    {
        return Show(inMessage, inTitle, inButtons, inIcon, inDefaultButton, inTypeForDontShowAgain, inKeyForDontShowAgain, DialogResult.None, false, MessageBoxType.Modal);
    }

    /// <summary>
    /// Displays a message box with the specified text, title, buttons, icon, default button, and identification key and type.
    /// </summary>
    /// <param name="inMessage">The text to display in the message box.</param>
    /// <param name="inTitle">The text to display in the title bar of the message box.</param>
    /// <param name="inButtons">One of the <see cref="System.Windows.Forms.MessageBoxButtons"/> values that specifies which buttons to display in the message box.</param>
    /// <param name="inIcon">One of the <see cref="System.Windows.Forms.MessageBoxIcon"/> values that specifies which icon to display in the message box.</param>
    /// <param name="inDefaultButton">One of the <see cref="System.Windows.Forms.MessageBoxDefaultButton"/> values that specifies the default button for the message box.</param>
    /// <param name="inTypeForDontShowAgain">Identification type of the message, which is shown to the user.</param>
    /// <param name="inKeyForDontShowAgain">Identification key of the message, which is shown to the user.</param>
    public static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, MessageBoxDefaultButton inDefaultButton, Type inTypeForDontShowAgain, string inKeyForDontShowAgain, DialogResult inDefaultResult)
    {
        return Show(inMessage, inTitle, inButtons, inIcon, inDefaultButton, inTypeForDontShowAgain, inKeyForDontShowAgain, inDefaultResult, false, MessageBoxType.Modal);
    }

    public static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, MessageBoxDefaultButton inDefaultButton, Type inTypeForDontShowAgain, string inKeyForDontShowAgain, DialogResult inDefaultResult, bool inSessionOnly)
    {
        return Show(inMessage, inTitle, inButtons, inIcon, inDefaultButton, inTypeForDontShowAgain, inKeyForDontShowAgain, inDefaultResult, inSessionOnly, MessageBoxType.Modal);
    }

    internal static ZalsaNia.Kernel.SX.UI.DialogResult InternalShow(string inMessage, string inTitle, ZalsaNia.Kernel.SX.UI.MessageBoxButtons inButtons, ZalsaNia.Kernel.SX.UI.MessageBoxIcon inIcon, ZalsaNia.Kernel.SX.UI.MessageBoxDefaultButton inDefaultButton, Type inTypeForDontShowAgain, string inKeyForDontShowAgain, ZalsaNia.Kernel.SX.UI.DialogResult inDefaultResult, bool inSessionOnly, ZalsaNia.Kernel.SX.UI.MessageBoxType inType)
    {
        return (ZalsaNia.Kernel.SX.UI.DialogResult)Show(inMessage, inTitle, (MessageBoxButtons)inButtons, (MessageBoxIcon)inIcon, (MessageBoxDefaultButton)inDefaultButton, inTypeForDontShowAgain, inKeyForDontShowAgain, (DialogResult)inDefaultResult, inSessionOnly, inType);
    }

    internal static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, MessageBoxDefaultButton inDefaultButton, Type inTypeForDontShowAgain, string inKeyForDontShowAgain, DialogResult inDefaultResult, MessageBoxType inType)
    {
        return Show(inMessage, inTitle, inButtons, inIcon, inDefaultButton, inTypeForDontShowAgain, inKeyForDontShowAgain, inDefaultResult, false, inType);
    }

    internal static DialogResult Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, MessageBoxDefaultButton inDefaultButton, Type inTypeForDontShowAgain, string inKeyForDontShowAgain, DialogResult inDefaultResult, bool inSessionOnly, MessageBoxType inType)
    {
        // Silent and advanced-silent modes answer here before any window checks, so a silent run
        // never touches the UI and never sets IsShowingMessageBox. DialogResult.None is the signal
        // to go on and show a real box.
        DialogResult res = ShowSilently(inMessage, inTitle, inButtons, inIcon, inDefaultResult);
        if (res != DialogResult.None)
        {
            return res;
        }
        ApplicationWindow Application_Window = Application.Window;
        // A window that exists but is disposed means the application is shutting down; the message
        // only goes to the console and OK is returned, so callers that branch on Yes/No take the
        // OK path.
        if (Application_Window != null && Application_Window.IsDisposed)
        {
            // Ignore any message when application is no more active and console application
            System.Console.WriteLine(inMessage);
            return DialogResult.OK;
        }
        try
        {
            // The flag is cleared in the finally block, so it is reset even when the show throws,
            // for example on the ArgumentException from mismatched don't-show-again arguments.
            ZalsaNia.Kernel.SX.UI.Application.IsShowingMessageBox = true;
            // When the main window is alive and shown, the box is marshalled to its UI thread with
            // Invoke, so this overload may be called from a worker thread. Invoke blocks until
            // Invoke_Show returns, including the wait loop of IndependentWithWait.
            if (Application_Window != null && Application_Window.IsHandleCreated && Application_Window.Visible && !Application_Window.IsDisposed && Application.IsStarted)
            {
                res = (DialogResult)(Application_Window.Invoke(new MessageBoxShowDelegate(Invoke_Show), new object[] { inMessage, inTitle, inButtons, inIcon,
                inDefaultButton, inTypeForDontShowAgain, inKeyForDontShowAgain, inDefaultResult, inSessionOnly, inType }));
            }
            else if (Application.IsStarted)
            {
                // Started but without a usable main window: the box is shown on the calling
                // thread, which is then expected to be a UI thread.
                res = Invoke_Show(inMessage, inTitle, inButtons, inIcon, inDefaultButton, inTypeForDontShowAgain, inKeyForDontShowAgain, inDefaultResult, inSessionOnly, inType);
            }
            else
            {
                // Before the application has started, the plain Windows Forms box is used. The
                // don't-show-again type and key, the default result and the box type are ignored
                // on this path, and nothing is written to the trace.
                res = System.Windows.Forms.MessageBox.Show(inMessage, inTitle, inButtons, inIcon, inDefaultButton);
            }
        }
        finally
        {
            ZalsaNia.Kernel.SX.UI.Application.IsShowingMessageBox = false;
        }
        return res;
    }

    /// <summary>
    /// Its signature must match Invoke_Show exactly, because Control.Invoke passes the object array
    /// positionally.
    /// </summary>
    delegate DialogResult MessageBoxShowDelegate(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, MessageBoxDefaultButton inDefaultButton, Type inTypeForDontShowAgain, string inKeyForDontShowAgain, DialogResult inDefaultResult, bool inSessionOnly, ZalsaNia.Kernel.SX.UI.MessageBoxType inType);

    private static DialogResult Invoke_Show(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, MessageBoxDefaultButton inDefaultButton, Type inTypeForDontShowAgain, string inKeyForDontShowAgain, DialogResult inDefaultResult, bool inSessionOnly, MessageBoxType inType)
    {
        // The type and the key form one pair: either both are given or neither is. A
        // whitespace-only key counts as missing.
        if (inTypeForDontShowAgain != null && string.IsNullOrWhiteSpace(inKeyForDontShowAgain)
            || inTypeForDontShowAgain == null && !string.IsNullOrWhiteSpace(inKeyForDontShowAgain))
        {
            throw new ArgumentException("inTypeForDontShowAgain and inKeyForDontShowAgain must both be assigned.");
        }
        // Once the user has chosen not to see this message again, no form is shown. An explicit
        // default result takes priority over the answer stored when the box was checked, and OK is
        // the fallback when nothing was stored.
        if (inTypeForDontShowAgain != null && !ShowsAgain(inTypeForDontShowAgain, inKeyForDontShowAgain))
        {
            if (inDefaultResult != DialogResult.None)
            {
                return inDefaultResult;
            }
            return (DialogResult)ZalsaNia.Kernel.SX.UI.MessageBox.ShowsAgainDefaultResult(inTypeForDontShowAgain, inKeyForDontShowAgain, (byte)DialogResult.OK);
        }
        MessageBoxForm form = new MessageBoxForm();
        form.Text = inTitle;
        form.Font = Application.Font;
        form.Message = inMessage;
        form.MessageBoxButtons = inButtons;
        form.MessageBoxDefaultButton = inDefaultButton;
        form.MessageBoxIcon = inIcon;
        form.SetDontShowAgain(inTypeForDontShowAgain, inKeyForDontShowAgain, inDefaultResult);
        int formX, formY, formWidth, formHeight;
        // A non-modal box reopens with the bounds saved by form_FormClosing, but only when all
        // four values are present in config; if one is missing, it falls back to the centred
        // placement below.
        if (inType != MessageBoxType.Modal && ZalsaNia.Kernel.SX.Config.IsIntValue(typeof(Session), "ShowDebugMessage.X", out formX)
            && ZalsaNia.Kernel.SX.Config.IsIntValue(typeof(Session), "ShowDebugMessage.Y", out formY)
            && ZalsaNia.Kernel.SX.Config.IsIntValue(typeof(Session), "ShowDebugMessage.Width", out formWidth)
            && ZalsaNia.Kernel.SX.Config.IsIntValue(typeof(Session), "ShowDebugMessage.Height", out formHeight)
            ) // For now when ShowDebugMessage is called, the user expectes to interact with the main form. So we need to leave it visible and active.
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(formX, formY);
            form.Size = new Size(formWidth, formHeight);
        }
        else if (Application.ActiveDocumentForm is Form forme && forme.IsHandleCreated && forme.Visible && !forme.IsDisposed)
        {
            form.StartPosition = FormStartPosition.CenterParent;
        }
        else
        {
            form.StartPosition = FormStartPosition.CenterScreen;
        }
        // The height is capped at half of the working area of the screen that holds the form's
        // location. For a 1040-pixel working area, a 700-pixel form becomes 520. For centred start
        // positions the location has not been computed yet, so the screen may be chosen from the
        // form's default location.
        if (form.Height > Screen.GetWorkingArea(form.Location).Height / 2)
        {
            form.Height = Screen.GetWorkingArea(form.Location).Height / 2;
        }
        // Raised on the UI thread just before the form is shown, with a null sender, because the
        // class is static.
        if (MessageBoxShowing is not null)
        {
            MessageBoxShowing.Invoke(null, EventArgs.Empty);
        }
        // This must run before ShowDialog/Show so that pending messages are processed and keyboard
        // input is locked before the box takes focus.
        Application.DoEventsAndLockUI(ZalsaNia.Kernel.SX.UI.Messages.KEYBOARD);
        // Above: solves issue where main form (SDIDocument) was clickable behind the messagebox
        // Below: solves issue where form was not focused
        try
        {
            // Painting is unlocked in the finally block. For a modal box that happens only after
            // the dialog closes, so the lock covers the whole time the box is open.
            ZalsaNia.Kernel.SX.UI.Application.LockPainting();
            // TopMost keeps the box above the main window, which matters most for the non-modal
            // kinds, where the main form stays active.
            form.TopMost = true;
            IWin32Window parentWindow = Application.ActiveDocumentForm;
            // A dialog open under the active command takes over as owner from the document form,
            // so the box stacks above that dialog.
            if (Application.ActiveCommand != null && Application.ActiveCommand.ActiveDialog is not null)
            {
                parentWindow = Application.ActiveCommand.ActiveDialog;
            }
            if (inType == MessageBoxType.Modal)
            {
                form.ShowDialog(parentWindow);
            }
            else
            {
                // Only non-modal boxes save their bounds on closing; the handler detaches itself,
                // so each form registers it once.
                form.FormClosing += form_FormClosing;
                form.Show(parentWindow);
            }
        }
        finally
        {
            ZalsaNia.Kernel.SX.UI.Application.UnlockPainting();
        }
        // IndependentWithWait shows a non-modal form but still blocks the caller until it is
        // hidden, pumping messages every 10 ms so the main window stays responsive. The
        // Independent kind returns at once, so the DialogResult read below can still be None.
        if (inType == MessageBoxType.IndependentWithWait)
        {
            do
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            } while (form.Visible);
        }
        // The remembered answer is the button the user closed the box with. With inSessionOnly it
        // is kept for the session only.
        if (inTypeForDontShowAgain != null && form.CheckBox.Checked)
        {
            ZalsaNia.Kernel.SX.UI.MessageBox.SetShowsAgain(inTypeForDontShowAgain, inKeyForDontShowAgain, false, inSessionOnly);
            ZalsaNia.Kernel.SX.UI.MessageBox.SetShowsAgainDefaultResult(inTypeForDontShowAgain, inKeyForDontShowAgain, inSessionOnly, (byte)form.DialogResult);
        }
        // Every shown box is traced with icon, title, message and result. An empty title or
        // message is written as a placeholder so the line stays readable.
        string debugMessage = string.Format("MESSAGEBOX: {0} - {1} : {2} => RESULT: {3}", Enum.GetName(typeof(MessageBoxIcon), inIcon),
            string.IsNullOrEmpty(inTitle) ? "No title" : inTitle,
            string.IsNullOrEmpty(inMessage) ? "No message" : inMessage,
            Enum.GetName(typeof(DialogResult), form.DialogResult));
        StringBuilder yourLine = new StringBuilder(); // For having a readable visual separator between messages
        // The separator matches the message length but is capped at 150 characters: a 40-character
        // message gets 40 '#' and a 400-character one gets 150.
        yourLine.Append('#', Math.Min(debugMessage.Length, 150));
        Trace.WriteTimeAndLine(yourLine.ToString());
        Trace.WriteTimeAndLine(debugMessage);
        Trace.WriteTimeAndLine(yourLine.ToString());
        return form.DialogResult;
    }

    /// <summary>
    /// This persists the last position and size of a non-modal box, so the next non-modal box opens
    /// in the same place.
    /// </summary>
    static void form_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (sender is not MessageBoxForm form)
        {
            return;
        }
        form.FormClosing -= form_FormClosing;
        ZalsaNia.Kernel.SX.Config.SetIntValue(typeof(Session), "ShowDebugMessage.X", form.Left);
        ZalsaNia.Kernel.SX.Config.SetIntValue(typeof(Session), "ShowDebugMessage.Y", form.Top);
        ZalsaNia.Kernel.SX.Config.SetIntValue(typeof(Session), "ShowDebugMessage.Width", form.Width);
        ZalsaNia.Kernel.SX.Config.SetIntValue(typeof(Session), "ShowDebugMessage.Height", form.Height);
    }

    /// <summary>
    /// Retreives the configuration of the "Don't show this message again" option using an identification type and key.
    /// </summary>
    /// <param name="inTypeForDontShowAgain">Identification type of the message, which is shown to the user.</param>
    /// <param name="inKeyForDontShowAgain">Identification key of the message, which is shown to the user.</param>
    /// <returns>Boolean indicating if the message is to be shown.</returns>
    public static bool ShowsAgain(Type inTypeForDontShowAgain, string inKeyForDontShowAgain)
    {
        return ZalsaNia.Kernel.SX.UI.MessageBox.ShowsAgain(inTypeForDontShowAgain, inKeyForDontShowAgain);
    }

    /// <summary>
    /// Sets the configuration of the "Don't show this message again" option using an identification type and key.
    /// </summary>
    /// <param name="inTypeForDontShowAgain">Identification type of the message, which is shown to the user.</param>
    /// <param name="inKeyForDontShowAgain">Identification key of the message, which is shown to the user.</param>
    /// <param name="inShow">Boolean indicating if the message is to be shown.</param>
    public static void SetShowsAgain(Type inTypeForDontShowAgain, string inKeyForDontShowAgain, bool inShow)
    {
        ZalsaNia.Kernel.SX.UI.MessageBox.SetShowsAgain(inTypeForDontShowAgain, inKeyForDontShowAgain, inShow);
    }

    private static DialogResult ShowSilently(string inMessage, string inTitle, MessageBoxButtons inButtons, MessageBoxIcon inIcon, DialogResult inDefaultResult)
    {
        // Because && binds tighter than ||, this reads as (OK button and silent) or advanced
        // silent. Plain silent mode skips only OK-only boxes, while advanced silent answers every
        // box.
        if (inButtons == MessageBoxButtons.OK && ZalsaNia.Kernel.SX.UI.Application.IsSilent ||
                    ZalsaNia.Kernel.SX.UI.Application.IsAdvancedSilent)
        {
            DialogResult result;
            string mode;
            if (ZalsaNia.Kernel.SX.UI.Application.IsAdvancedSilent) // No matter the MessageBoxButtons value, return YES. Except if buttonMessageBox.OK
            {
                mode = "Advanced silent mode";
                // Advanced silent mode gives the affirmative answer: OK for OK/OKCancel and Yes
                // for YesNo/YesNoCancel. Any other button set throws, so such a box cannot be
                // shown in this mode.
                switch (inButtons)
                {
                    case MessageBoxButtons.OK:
                    case MessageBoxButtons.OKCancel: result = DialogResult.OK; break;
                    case MessageBoxButtons.YesNo:
                    case MessageBoxButtons.YesNoCancel: result = DialogResult.Yes; break;
                    default: throw new Exception("Unimplemented case exception : " + inButtons.ToString());
                }
            }
            else
            {
                // In a non-interactive session the caller's default result is returned. If that is
                // None, the caller goes on to show a real box. (SX tells an interactive session under Mono too, where
                // Windows Forms never does.)
                result = ZalsaNia.Kernel.SX.UI.Application.AllowsUserInterface ? DialogResult.OK : inDefaultResult;
                mode = ZalsaNia.Kernel.SX.UI.Application.AllowsUserInterface ? "Silent mode" : "Non user-interactive mode";
            }

            string debugMessage_Silent = string.Format(mode + ": MESSAGEBOX: {0} - {1} : {2} => RESULT: {3} (automatic)",
                Enum.GetName(typeof(MessageBoxIcon), inIcon),
                string.IsNullOrEmpty(inTitle) ? "No title" : inTitle,
                string.IsNullOrEmpty(inMessage) ? "No message" : inMessage,
                Enum.GetName(typeof(DialogResult), result));
            StringBuilder yourLine = new StringBuilder(); // For having a readable visual separator between messages
            yourLine.Append('#', Math.Min(debugMessage_Silent.Length, 150));
            Trace.WriteTimeAndLine(yourLine.ToString());
            Trace.WriteTimeAndLine(debugMessage_Silent);
            Trace.WriteTimeAndLine(yourLine.ToString());
            return result;
        }
        return DialogResult.None;
    }
}
