/*
 * Prints a document window's pages through the System.Drawing printing pipeline. On top of that it
 * handles copies and collation, compensates for the printer's unprintable margin, and draws an
 * evaluation watermark. The constructor loads printer settings and wraps the default
 * PrintController in a nested controller that reports spooler exceptions and cancels instead of
 * throwing. Before each page the framework calls OnQueryPageSettings to choose the orientation,
 * then OnPrintPage to shift the graphics, ask DoPrintPage to draw, and decide whether more sheets
 * follow. Both derive page and copy indices from the shared pageNumber counter through
 * GetCurrentPageAndCopy. The documentPageCount field, learned the first time drawing reports the
 * last page, drives the collated wrap-around.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Documents;
using Math = System.Math;

namespace ZalsaNia.Kernel.WX.Printing
{
    /// <summary>
    /// Subclasses can override DoPrintPage and DoPrintPageLandscape to draw without a document
    /// window.
    /// </summary>
    public class PrintDocument : System.Drawing.Printing.PrintDocument
    {
        #region Constructors
        /// <summary>
        /// The window may be null or have no document. DocumentName then keeps its base value, and
        /// the default drawing and orientation hooks return false.
        /// </summary>
        public PrintDocument(DocumentWindow inDocumentWindow, PrintingOptions inOptions)
        {
            pageNumber = 1;
            documentPageCount = 0;
            documentWindow = inDocumentWindow;
            options = inOptions;

            if (inDocumentWindow?.Document != null)
            {
                DocumentName = inDocumentWindow.Document.LocalizedName;
            }

            PrinterSettings = Settings.GetPrinterSettings(Settings.CurrentPrinterName);
            // Copies and collation are produced by repeating pages in OnPrintPage according to
            // options.CopyCount and CollateCopies, so the driver is asked for a single uncollated
            // copy; otherwise the copies would be multiplied.
            PrinterSettings.Copies = 1;
            PrinterSettings.Collate = false;

            // The current controller is captured before it is replaced, so the wrapper can forward
            // every call to it.
            var controller = this.PrintController;
            PrintController = new PrintControllerWithoutException(controller);
        }
        #endregion

        #region Fields
        /// <summary>
        /// These are index arguments for Gdi.GetDeviceCaps in OnPrintPage, read to find how far the
        /// printable area starts from the paper edge.
        /// </summary>
        private const int LogPixelsX = 88;
        private const int LogPixelsY = 90;
        private const int PhysicalOffsetX = 112;
        private const int PhysicalOffsetY = 113;

        /// <summary>
        /// One-based count of sheets emitted in the current job. It is reset to 1 in OnBeginPrint
        /// and advanced after each handled page. With several copies it counts printed sheets, not
        /// document pages.
        /// </summary>
        private int pageNumber;
        /// <summary>
        /// Zero until DoPrintPage first returns false, then the number of document pages.
        /// OnBeginPrint does not reset it, so a later Print on the same instance reuses the value.
        /// </summary>
        private int documentPageCount;
        private DocumentWindow documentWindow;
        private PrintingOptions options;

        /// <summary>
        /// Forwards every PrintController call to the wrapped controller. Exceptions are caught,
        /// sent to Reporting.ReportError and, where the event args allow, turned into cancellation.
        /// </summary>
        private class PrintControllerWithoutException : PrintController
        {
            #region Fields
            private PrintController controller;
            /// <summary>
            /// Non-null only between a failed OnStartPage and the OnEndPage that follows it. Their
            /// presence tells OnEndPage that the inner controller never started this page.
            /// </summary>
            private Bitmap errorBitmap;
            private Graphics errorGraphics;
            #endregion

            #region Constructors
            public PrintControllerWithoutException(PrintController inController)
            {
                controller = inController;
            }
            #endregion

            #region Override PrintController
            /// <summary>
            /// Forwarded so that OnPrintPage can read IsPreview through
            /// PrintDocument.PrintController and skip the printer offset compensation in preview.
            /// </summary>
            public override bool IsPreview
            {
                get
                {
                    return controller.IsPreview;
                }
            }
            public override void OnEndPage(System.Drawing.Printing.PrintDocument document, PrintPageEventArgs e)
            {
                // If OnStartPage failed, we must not call OnEndPage
                // Or the spooler will crash when returning null in OnStartPage.
                if (errorGraphics != null)
                {
                    errorGraphics.Dispose();
                    errorBitmap.Dispose();
                    errorGraphics = null;
                    errorBitmap = null;
                }
                else
                {
                    try
                    {
                        controller.OnEndPage(document, e);
                    }
                    catch (System.Exception ex)
                    {
                        // Setting Cancel asks the print loop to stop. The message goes to
                        // Reporting instead of escaping the print call.
                        e.Cancel = true;
                        Reporting.ReportError(ex.Message);
                    }
                }
            }
            public override void OnEndPrint(System.Drawing.Printing.PrintDocument document, PrintEventArgs e)
            {
                try
                {
                    controller.OnEndPrint(document, e);
                }
                catch (System.Exception ex)
                {
                    // Errors at the end of the job are only reported; unlike the other overrides,
                    // this one leaves Cancel untouched.
                    Reporting.ReportError(ex.Message);
                }
            }
            public override Graphics OnStartPage(System.Drawing.Printing.PrintDocument document, PrintPageEventArgs e)
            {
                try
                {
                    return controller.OnStartPage(document, e);
                }
                catch (System.Exception ex)
                {
                    // Cancel makes OnPrintPage return immediately. A throwaway 10×10 bitmap
                    // graphics is returned so the caller still receives a usable Graphics, and the
                    // next OnEndPage disposes it.
                    e.Cancel = true;
                    Reporting.ReportError(ex.Message);
                    errorBitmap = new Bitmap(10, 10);
                    errorGraphics = Graphics.FromImage(errorBitmap);
                    return errorGraphics;
                }
            }
            public override void OnStartPrint(System.Drawing.Printing.PrintDocument document, PrintEventArgs e)
            {
                try
                {
                    controller.OnStartPrint(document, e);
                }
                catch (System.Exception ex)
                {
                    // A failure here cancels the whole job before any page is requested.
                    e.Cancel = true;
                    Reporting.ReportError(ex.Message);
                }
            }
            #endregion
        }
        #endregion

        #region Properties
        /// <summary>
        /// The same object the caller passed in. OnPrintPage writes IsPreview into it on every
        /// page, so changes are visible to the caller.
        /// </summary>
        public PrintingOptions Options
        {
            get
            {
                return options;
            }
        }

        /// <summary>
        /// Lets subclasses that override DoPrintPage know which sheet is being produced and how
        /// many document pages have been found so far.
        /// </summary>
        protected int CurrentPageNumber
        {
            get
            {
                return pageNumber;
            }
        }

        protected int CurrentDocumentPageCount
        {
            get
            {
                return documentPageCount;
            }
        }
        #endregion

        #region Methods
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            // The counter restarts so each Print call begins at the first sheet; documentPageCount
            // is kept.
            pageNumber = 1;
        }

        protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
        {
            base.OnQueryPageSettings(e);

            // PaperSize and Margins are in hundredths of an inch, and multiplying by 0.000254
            // gives meters. For example, a width of 827 with left and right margins of 100 gives
            // 627 × 0.000254 ≈ 0.159.
            float width = (e.PageSettings.PaperSize.Width - e.PageSettings.Margins.Left - e.PageSettings.Margins.Right) * 0.000254f;
            float height = (e.PageSettings.PaperSize.Height - e.PageSettings.Margins.Top - e.PageSettings.Margins.Bottom) * 0.000254f;

            // This runs before each page with the same pageNumber that OnPrintPage will use, so
            // orientation can differ per page. The index is passed one-based.
            GetCurrentPageAndCopy(out var pageIndex, out _);

            e.PageSettings.Landscape = DoPrintPageLandscape(width, height, pageIndex + 1);
        }

        protected virtual bool DoPrintPageLandscape(float inWidth, float inHeight, int inPageIndex)
        {
            // Without a window, every page is printed in portrait.
            return documentWindow != null && documentWindow.DoPrintPageLandscape(inWidth, inHeight, inPageIndex, options);
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            // Cancel is set by the wrapper's OnStartPage when the spooler failed. Returning early
            // skips drawing and leaves pageNumber unchanged.
            if (e.Cancel)
            {
                return;
            }

            base.OnPrintPage(e);

            bool hasAnotherPages;

            // This is a diagnostics dump only and does not affect the printed output.
            if (Trace.IsPrintingLogging)
            {
                var pageSettings = e.PageSettings;
                var printerSettings = pageSettings.PrinterSettings;

                Trace.WriteTimeAndLine("PrintDocument.PrintPage:");
                Trace.WriteLine();

                Trace.WriteLine("PrintPageEventArgs");
                Trace.WriteLine("==================");
                Trace.WriteLine();

                var rectangle = e.PageBounds;
                Trace.WriteLine(string.Format("Bounds: Left={0}, Top={1}, Width={2}, Height={3}", rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height));

                rectangle = e.MarginBounds;
                Trace.WriteLine(string.Format("MarginBounds: Left={0}, Top={1}, Width={2}, Height={3}", rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height));
                Trace.WriteLine();

                Trace.WriteLine("Printer Settings");
                Trace.WriteLine("================");
                Trace.WriteLine();

                Trace.WriteLine(string.Format("CanDuplex: {0}", printerSettings.CanDuplex));
                Trace.WriteLine(string.Format("Collate: {0}", printerSettings.Collate));
                Trace.WriteLine(string.Format("Copies: {0}", printerSettings.Copies));
                Trace.WriteLine(string.Format("Duplex: {0}", printerSettings.Duplex));
                Trace.WriteLine(string.Format("FromPage: {0}", printerSettings.FromPage));
                Trace.WriteLine(string.Format("ToPage: {0}", printerSettings.ToPage));
                Trace.WriteLine(string.Format("IsPlotter: {0}", printerSettings.IsPlotter));
                Trace.WriteLine(string.Format("LandscapeAngle: {0}", printerSettings.LandscapeAngle));
                Trace.WriteLine(string.Format("PrinterName: {0}", printerSettings.PrinterName));
                Trace.WriteLine(string.Format("SupportsColor: {0}", printerSettings.SupportsColor));
                Trace.WriteLine();

                Trace.WriteLine("Paper Sizes");
                Trace.WriteLine("-----------");
                foreach (System.Drawing.Printing.PaperSize paperSize in Settings.GetPaperSizes(printerSettings))
                {
                    Trace.WriteLine(string.Format("PaperName: {0}", paperSize.PaperName));
                    Trace.WriteLine(string.Format("Width: {0}", paperSize.Width));
                    Trace.WriteLine(string.Format("Height: {0}", paperSize.Height));
                    Trace.WriteLine(string.Format("Kind: {0}", paperSize.Kind));
                    Trace.WriteLine(string.Format("RawKind: {0}", paperSize.RawKind));
                    Trace.WriteLine();
                }

                Trace.WriteLine("Paper Sources");
                Trace.WriteLine("-------------");
                foreach (System.Drawing.Printing.PaperSource source in printerSettings.PaperSources)
                {
                    Trace.WriteLine(string.Format("SourceName: {0}", source.SourceName));
                    Trace.WriteLine(string.Format("Kind: {0}", source.Kind));
                    Trace.WriteLine(string.Format("RawKind: {0}", source.RawKind));
                    Trace.WriteLine();
                }

                Trace.WriteLine("Printer Resolutions");
                Trace.WriteLine("-------------------");
                foreach (System.Drawing.Printing.PrinterResolution resolution in printerSettings.PrinterResolutions)
                {
                    Trace.WriteLine(string.Format("Kind: {0}", resolution.Kind));
                    Trace.WriteLine(string.Format("X: {0} dpi", resolution.X));
                    Trace.WriteLine(string.Format("Y: {0} dpi", resolution.Y));
                    Trace.WriteLine();
                }

                Trace.WriteLine("Page Settings");
                Trace.WriteLine("=============");
                Trace.WriteLine();

                rectangle = pageSettings.Bounds;
                Trace.WriteLine(string.Format("Bounds: Left={0}, Top={1}, Width={2}, Height={3}", rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height));
                Trace.WriteLine(string.Format("Color: {0}", pageSettings.Color));
                Trace.WriteLine(string.Format("HardMargins: X={0}, Y={1}", pageSettings.HardMarginX, pageSettings.HardMarginY));
                Trace.WriteLine(string.Format("Landscape: {0}", pageSettings.Landscape));

                var printMargins = pageSettings.Margins;
                Trace.WriteLine(string.Format("Margins: Left={0}, Right={1}, Top={2}, Bottom={3}", printMargins.Left, printMargins.Right, printMargins.Top, printMargins.Bottom));
                Trace.WriteLine();

                Trace.WriteLine("Paper Size");
                Trace.WriteLine("----------");
                var paper = pageSettings.PaperSize;
                Trace.WriteLine(string.Format("PaperName: {0}", paper.PaperName));
                Trace.WriteLine(string.Format("Width: {0}", paper.Width));
                Trace.WriteLine(string.Format("Height: {0}", paper.Height));
                Trace.WriteLine(string.Format("Kind: {0}", paper.Kind));
                Trace.WriteLine(string.Format("RawKind: {0}", paper.RawKind));
                Trace.WriteLine();

                Trace.WriteLine("Paper Source");
                Trace.WriteLine("------------");
                var paperSource = pageSettings.PaperSource;
                Trace.WriteLine(string.Format("SourceName: {0}", paperSource.SourceName));
                Trace.WriteLine(string.Format("Kind: {0}", paperSource.Kind));
                Trace.WriteLine(string.Format("RawKind: {0}", paperSource.RawKind));

                var rectangleF = pageSettings.PrintableArea;
                Trace.WriteLine(string.Format("PrintableArea: Left={0}, Top={1}, Width={2}, Height={3}", rectangleF.Left, rectangleF.Top, rectangleF.Width, rectangleF.Height));
                Trace.WriteLine();

                Trace.WriteLine("Printer Resolution");
                Trace.WriteLine("------------------");
                var printerResolution = pageSettings.PrinterResolution;
                Trace.WriteLine(string.Format("Kind: {0}", printerResolution.Kind));
                Trace.WriteLine(string.Format("X: {0} dpi", printerResolution.X));
                Trace.WriteLine(string.Format("Y: {0} dpi", printerResolution.Y));
            }

            try
            {
                // Drawing is limited to the whole physical page.
                e.Graphics.SetClip(e.PageBounds);

                // The IsPreview flag also reaches DoPrintPage through options. Only real printing
                // gets the device offset compensation below.
                options.IsPreview = PrintController.IsPreview;
                if (!options.IsPreview)
                {
                    float unprintableLeft;
                    float unprintableTop;
                    // Measurement graphics for the same page settings give a device context whose
                    // capabilities match the target printer. The HDC is released before the
                    // graphics is disposed.
                    using (var graphics = PrinterSettings.CreateMeasurementGraphics(e.PageSettings, false))
                    {
                        var dc = graphics.GetHdc();
                        var logPixelsX = ZalsaNia.Kernel.SX.Drawing.Gdi.GetDeviceCaps(dc, LogPixelsX);
                        var physicalOffsetX = ZalsaNia.Kernel.SX.Drawing.Gdi.GetDeviceCaps(dc, PhysicalOffsetX);
                        var logPixelsY = ZalsaNia.Kernel.SX.Drawing.Gdi.GetDeviceCaps(dc, LogPixelsY);
                        var physicalOffsetY = ZalsaNia.Kernel.SX.Drawing.Gdi.GetDeviceCaps(dc, PhysicalOffsetY);

                        // The device offset divided by pixels per inch, times 100, gives
                        // hundredths of an inch, the unit used for the translation. For example,
                        // an offset of 50 at 600 per inch gives about 8.33.
                        unprintableLeft = (100.0f * physicalOffsetX) / logPixelsX;
                        unprintableTop = (100.0f * physicalOffsetY) / logPixelsY;

                        graphics.ReleaseHdc(dc);
                    }

                    // The user offsets, taken as meters, are converted to hundredths of an inch.
                    // The vertical offset is negated, so a positive VerticalOffset moves content
                    // up. Subtracting the unprintable margin makes coordinates count from the
                    // paper edge rather than from the printable-area corner.
                    float dx = (float) (options.HorizontalOffset / 0.000254);
                    float dy = (float) (-options.VerticalOffset / 0.000254);
                    dx -= unprintableLeft;
                    dy -= unprintableTop;

                    if (e.PageSettings.Landscape)
                    {
                        // 90 degree counter clockwise
                        e.Graphics.TranslateTransform(dy, dx, System.Drawing.Drawing2D.MatrixOrder.Append);
                    }
                    else
                    {
                        // With Append, the shift is applied after any transform already on the
                        // graphics.
                        e.Graphics.TranslateTransform(dx, dy, System.Drawing.Drawing2D.MatrixOrder.Append);
                    }
                }

                // Recomputed for every sheet from pageNumber.
                GetCurrentPageAndCopy(out var pageIndex, out var currentCopies);

                // If someone overrides DoPrintPage, we must not count page while first time called, else Print
                // get infinite number of pages.
                hasAnotherPages = true;
                // A false return marks the last document page, and only the first such return
                // fixes documentPageCount. On that page, more sheets follow only while copies
                // remain; with CopyCount 3, copy indices 0 and 1 continue and copy 2 ends the job.
                if (!DoPrintPage(e.Graphics, e.MarginBounds, pageIndex + 1))
                {
                    if (documentPageCount == 0)
                    {
                        documentPageCount = pageIndex + 1;
                    }

                    hasAnotherPages = currentCopies < options.CopyCount - 1;
                }

                // If evaluation mode draw watermarks
                if (LicenseManager.Status != ProtectionStatus.LicensedVersion && !SX.UI.Application.IsViewerApplication && PdmClientStore.ClientMode != PdmClientMode.Direct)
                {
                    string txt = Application.FullName + " - " + Resources.Manager.GetString("EVALUATION VERSION");
                    Rectangle rect = e.PageBounds;

                    Font font = null;
                    Size textZone = Size.Empty;
                    int fontSize = 10;

                    // The pixel font size grows from 10 by one step until the text is at least
                    // half the page width, stopping early if the measured size stops changing. For
                    // a page 850 wide, it stops at the first size whose text is 425 or wider.
                    while (textZone.Width < rect.Width / 2)
                    {
                        font = new Font("Tahoma", fontSize, GraphicsUnit.Pixel);
                        Size newTextZone = e.Graphics.MeasureString(txt, font).ToSize();

                        if (newTextZone == textZone)
                            break;

                        textZone = newTextZone;
                        ++fontSize;
                    }

                    // Three labels are placed: at the left edge one text height below the top,
                    // centered on the page, and flush with the bottom-right corner.
                    var upperLeftLocation = new Point(rect.Left, rect.Top + textZone.Height);
                    var middleLocation = new Point(rect.Left + rect.Width / 2 - textZone.Width / 2, rect.Top + rect.Height / 2 - textZone.Height / 2);
                    var lowerRightLocation = new Point(rect.Right - textZone.Width, rect.Bottom - textZone.Height);

                    var matrix = new System.Drawing.Drawing2D.Matrix();
                    matrix.RotateAt(-30, new PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2));
                    // Assigning Transform replaces the offset translation set above, so the
                    // watermark uses raw page bounds, rotated 30° counterclockwise about the page
                    // center.
                    e.Graphics.Transform = matrix;

                    using (var textBrush = new SolidBrush(Color.FromArgb(150, 150, 150)))
                    {
                        e.Graphics.DrawString(txt, font, textBrush, upperLeftLocation);
                        e.Graphics.DrawString(txt, font, textBrush, middleLocation);
                        e.Graphics.DrawString(txt, font, textBrush, lowerRightLocation);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any drawing failure ends the job: the page is cancelled and no further pages are
                // requested.
                Trace.WriteTimeAndLine("Exception in PrintDocument: " + ex.Message);

                e.Cancel = true;
                hasAnotherPages = false;
            }

            e.HasMorePages = hasAnotherPages;

            // The next GetCurrentPageAndCopy call derives its page and copy from this value.
            pageNumber++;
        }

        /// <summary>
        /// Returns true while more document pages follow the given one-based page. Without a window
        /// it returns false, which makes every job a single page per copy.
        /// </summary>
        protected virtual bool DoPrintPage(Graphics inGraphics, System.Drawing.Rectangle inPrintArea, int inPageIndex)
        {
            return (documentWindow != null && documentWindow.Print(inGraphics, inPrintArea, inPageIndex, options));
        }

        private void GetCurrentPageAndCopy(out int outPageIndex, out int outCopyIndex)
        {
            // Collated output prints all pages once per copy, while uncollated output repeats each
            // page CopyCount times before moving on.
            if (options.CollateCopies)
            {
                // Delay returning with a null page while doing pagination
                if (documentPageCount == 0)
                {
                    // Until the page count is known, every sheet is treated as the next page of
                    // the first copy.
                    outPageIndex = pageNumber - 1;
                    outCopyIndex = 0;
                }
                else
                {
                    // With 3 pages and pageNumber 5, DivRem(4, 3) gives copy 1 and page 1, the
                    // second page of the second copy.
                    outCopyIndex = Math.DivRem(pageNumber - 1, documentPageCount, out outPageIndex);
                }
            }
            else
            {
                // With CopyCount 2 and pageNumber 4, DivRem(3, 2) gives page 1 and copy 1.
                // CopyCount must be non-zero here.
                outPageIndex = Math.DivRem(pageNumber - 1, options.CopyCount, out outCopyIndex);
            }
        }
        #endregion
    }
}
