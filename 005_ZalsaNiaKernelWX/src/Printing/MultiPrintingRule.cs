/*
 * Describes one rule that matches a paper-format name to a printer, paper source, paper name and
 * orientation, with an active flag and a free comment. Public members only read the values. The
 * values come from the constructors or from LoadFromConfig, which reads the settings stored under
 * this type and the rule's index, and SaveToConfig writes them back under the same keys.
 */
namespace ZalsaNia.Kernel.WX.Printing
{
    using System;

    public sealed class MultiPrintingRule : ICloneable
    {
        public MultiPrintingRule()
        {
        }

        /// <summary>
        /// Values are stored as passed; unlike LoadFromConfig and the configuration's setters, null
        /// strings are not replaced with empty ones.
        /// </summary>
        public MultiPrintingRule(bool inIsActive, string inPrinterName, string inPaperSource, string inPaperName, string inFormatName, bool inLandscape, string inComments)
        {
            this.active = inIsActive;
            this.printerName = inPrinterName;
            this.paperSource = inPaperSource;
            this.paperName = inPaperName;
            this.formatName = inFormatName;
            this.landscape = inLandscape;
            this.comment = inComments;
        }

        /// <summary>
        /// The copy is independent of the original because every field is a bool or an immutable
        /// string.
        /// </summary>
        public MultiPrintingRule(MultiPrintingRule inOriginal)
        {
            this.active = inOriginal.active;
            this.printerName = inOriginal.printerName;
            this.paperSource = inOriginal.paperSource;
            this.paperName = inOriginal.paperName;
            this.formatName = inOriginal.formatName;
            this.landscape = inOriginal.landscape;
            this.comment = inOriginal.comment;
        }

        /// <summary>
        /// The index selects which stored rule is read. A missing IsActive defaults to 1, so a rule
        /// without that setting counts as active. A missing Landscape defaults to 0, meaning
        /// portrait, and missing strings become empty.
        /// </summary>
        internal void LoadFromConfig(int inIndex)
        {
            Type type = base.GetType();
            this.active = (SX.Config.GetIntValue(type, inIndex, "IsActive", 1) != 0);
            this.printerName = SX.Config.GetStringValue(type, inIndex, "PrinterName", string.Empty);
            this.paperSource = SX.Config.GetStringValue(type, inIndex, "PaperSource", string.Empty);
            this.paperName = SX.Config.GetStringValue(type, inIndex, "PaperName", string.Empty);
            this.formatName = SX.Config.GetStringValue(type, inIndex, "FormatName", string.Empty);
            this.landscape = (SX.Config.GetIntValue(type, inIndex, "Landscape", 0) != 0);
            this.comment = SX.Config.GetStringValue(type, inIndex, "Comment", string.Empty);
        }

        /// <summary>
        /// The value passed before each stored value equals the default LoadFromConfig uses for the
        /// same key: 1 for IsActive, 0 for Landscape and empty strings otherwise. Booleans are
        /// written as 1 or 0, so a save followed by a load gives back the same values.
        /// </summary>
        internal void SaveToConfig(int inIndex)
        {
            Type type = base.GetType();
            SX.Config.SetIntValue(type, inIndex, "IsActive", 1, this.active ? 1 : 0, false, true);
            SX.Config.SetStringValue(type, inIndex, "PrinterName", string.Empty, this.printerName, false, true);
            SX.Config.SetStringValue(type, inIndex, "PaperSource", string.Empty, this.paperSource, false, true);
            SX.Config.SetStringValue(type, inIndex, "PaperName", string.Empty, this.paperName, false, true);
            SX.Config.SetStringValue(type, inIndex, "FormatName", string.Empty, this.formatName, false, true);
            SX.Config.SetIntValue(type, inIndex, "Landscape", 0, this.landscape ? 1 : 0, false, true);
            SX.Config.SetStringValue(type, inIndex, "Comment", string.Empty, this.comment, false, true);
        }

        /// <summary>
        /// Returns object to satisfy ICloneable, so callers must cast the result back to
        /// MultiPrintingRule.
        /// </summary>
        public object Clone()
        {
            return new MultiPrintingRule(this);
        }

        /// <summary>
        /// Inactive rules are skipped by SearchFittingPrinter even when their format name matches.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.active;
            }
        }

        public string PrinterName
        {
            get
            {
                return this.printerName;
            }
        }

        public string PaperSource
        {
            get
            {
                return this.paperSource;
            }
        }

        public string PaperName
        {
            get
            {
                return this.paperName;
            }
        }

        /// <summary>
        /// SearchFittingPrinter compares this name with invariant culture and ignores case. An
        /// empty name matches only an empty requested name.
        /// </summary>
        public string FormatName
        {
            get
            {
                return this.formatName;
            }
        }

        /// <summary>
        /// When this rule matches, this value replaces the requested orientation in
        /// SearchFittingPrinter's result.
        /// </summary>
        public bool Landscape
        {
            get
            {
                return this.landscape;
            }
        }

        public string Comments
        {
            get
            {
                return this.comment;
            }
        }

        private bool active;

        private string printerName;

        private string paperSource;

        private string paperName;

        private string formatName;

        private bool landscape;

        private string comment;
    }
}
