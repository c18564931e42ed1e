/*
 * Four stackable menu commands that open vendor web pages. None of them needs or modifies a
 * document, and all of them stay available in PDM explorer mode. The first three pass a fixed
 * address to Process.Start, log the full exception with a timestamp on failure and show only its
 * message to the user. The store command instead shows the page in the application's browser tab.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using ZalsaNia.Kernel.WX.BrowserPage;

namespace ZalsaNia.Kernel.WX.Commands
{
    internal sealed class ZalsaNiaBlogAccessCommand : MenuCommand
    {
        #region Constructor

        public ZalsaNiaBlogAccessCommand()
        {
            // Stackable invoking mode is set in the constructor here, while the tool commands
            // override the InvokingMode getter instead.
            this.InvokingMode = CommandInvokingMode.Stackable;
        }

        #endregion

        #region Command implementation

        protected override bool NeedsCurrentDocument
        {
            get { return false; }
        }

        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        protected override bool SupportsPdmExplorerMode
        {
            get { return true; }
        }

        protected override void Invoke()
        {
            try
            {
                string address = "http://blog.vendor.example/";
				
                // The address is handed to Process.Start, which opens it through the system's
                // registered handler. Any exception from this lands in the catch below.
                Process.Start(address);
            }
            catch (Exception exc)
            {
                // The trace keeps the full exception text for diagnosis, while the user sees only
                // the message.
                SX.Diagnostics.Trace.WriteTimeAndLine("ZalsaNiaBlogAccessCommand.Invoke: " + exc.ToString());
                SX.UI.Reporting.ReportError(exc.Message);
            }
        }

        #endregion Command implementation
    }

    [System.Reflection.Obfuscation(Exclude=true)]
    internal sealed class ZalsaNiaForumAccessCommand : MenuCommand
    {
        #region Constructor

        public ZalsaNiaForumAccessCommand()
        {
            this.InvokingMode = CommandInvokingMode.Stackable;
        }

        #endregion

        #region Command implementation

        protected override bool NeedsCurrentDocument
        {
            get { return false; }
        }

        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        protected override bool SupportsPdmExplorerMode
        {
            get { return true; }
        }

        protected override void Invoke()
        {
            try
            {
                string address = "http://forum.vendor.example/";

                // Only a French UI language switches to the alternate forum address; every other
                // language, including regional French variants, gets the default one.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr")
                {
                    address = "http://forum-fr.vendor.example/";
                }
                Process.Start(address);
            }
            catch (Exception exc)
            {
                SX.Diagnostics.Trace.WriteTimeAndLine("ZalsaNiaForumAccessCommand.Invoke: " + exc.ToString());
                SX.UI.Reporting.ReportError(exc.Message);
            }
        }

        #endregion Command implementation
    }

    [System.Reflection.Obfuscation(Exclude=true)]
    internal sealed class ZalsaNiaStoreAccessCommand : MenuCommand
    {
        #region Constructor

        public ZalsaNiaStoreAccessCommand()
        {
            // Stackable like the other commands in this file.
            this.InvokingMode = CommandInvokingMode.Stackable;
        }

        #endregion

        #region Command implementation

        protected override bool NeedsCurrentDocument
        {
            get { return false; }
        }

        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        protected override bool SupportsPdmExplorerMode
        {
            get { return true; }
        }

        protected override void Invoke()
        {
            try
            {
                // Unlike the other addresses in this file, this one has no trailing slash.
                string address = "http://store.vendor.example";

                Process.Start(address);
            }
            catch (Exception exc)
            {
                SX.Diagnostics.Trace.WriteTimeAndLine("ZalsaNiaStoreAccessCommand.Invoke: " + exc.ToString());
                SX.UI.Reporting.ReportError(exc.Message);
            }
        }

        #endregion Command implementation
    }

    [System.Reflection.Obfuscation(Exclude=true)]
    internal sealed class ZalsaNiaStoreCommand : MenuCommand
    {
        #region Constructor

        public ZalsaNiaStoreCommand()
        {
            this.InvokingMode = CommandInvokingMode.Stackable;
        }

        #endregion

        #region Command implementation

        protected override bool NeedsCurrentDocument
        {
            get { return false; }
        }

        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        protected override bool SupportsPdmExplorerMode
        {
            get { return true; }
        }

        /// <summary>
        /// No try/catch here, unlike the three commands above, so any exception from
        /// ShowBrowserPage reaches the caller.
        /// </summary>
        protected override void Invoke()
        {
            // Open store webpage
            BrowserTabPage.ShowBrowserPage("http://store.vendor.example/");
        }

        #endregion Command implementation
    }
}
