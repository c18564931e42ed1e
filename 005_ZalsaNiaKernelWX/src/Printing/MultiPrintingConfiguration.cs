/*
 * Holds an ordered list of rules that map a paper-format name to a printer, paper source, paper
 * name and orientation, plus one fallback printer setup. The static Configuration property creates
 * a single shared instance on first use and fills it with LoadFromConfig, and SaveToConfig writes
 * it back under the same keys. SearchFittingPrinter reads the rules and the fallback settings to
 * pick where a format is printed.
 */
namespace ZalsaNia.Kernel.WX.Printing
{
    using ZalsaNia.Kernel.SX.Collections.Generic;
    using System;

    public sealed class MultiPrintingConfiguration
    {
        public MultiPrintingConfiguration()
        {
        }

        /// <summary>
        /// Copies the fallback strings and the force flag directly; the rules are placed in a new
        /// List built from the original's rules.
        /// </summary>
        public MultiPrintingConfiguration(MultiPrintingConfiguration inOriginal)
        {
            this.rules = new List<MultiPrintingRule>(inOriginal.rules, true);
            this.fallbackPrinterName = inOriginal.fallbackPrinterName;
            this.fallbackPaperSource = inOriginal.fallbackPaperSource;
            this.fallbackPaperName = inOriginal.fallbackPaperName;
            this.forcePrintingOnFallbackPrinter = inOriginal.forcePrintingOnFallbackPrinter;
        }

        /// <summary>
        /// Settings are keyed by this type, and the rules are cleared first so that a reload
        /// replaces rather than appends. A missing FormatRuleCount gives 0 and an empty list; with
        /// a count of 3, rules are read from indexes 0, 1 and 2 in that order. The force flag is
        /// stored as an int, and any nonzero value reads as true.
        /// </summary>
        internal void LoadFromConfig()
        {
            Type type = base.GetType();
            this.rules.Clear();
            int intValue = SX.Config.GetIntValue(type, "FormatRuleCount", 0);
            this.rules.Capacity = intValue;
            for (int i = 0; i < intValue; i++)
            {
                MultiPrintingRule item = new MultiPrintingRule();
                item.LoadFromConfig(i);
                this.rules.Add(item);
            }
            this.fallbackPrinterName = SX.Config.GetStringValue(type, "FallbackPrinterName", string.Empty);
            this.fallbackPaperSource = SX.Config.GetStringValue(type, "FallbackPaperSource", string.Empty);
            this.fallbackPaperName = SX.Config.GetStringValue(type, "FallbackPaperName", string.Empty);
            this.forcePrintingOnFallbackPrinter = (SX.Config.GetIntValue(type, "ForcePrintingOnFallbackPrinter", 0) != 0);
        }

        /// <summary>
        /// The count is written first, then DeleteFolders is called for the rule type before each
        /// rule writes itself at index 0 to Count-1. The saved order matches Rules, so
        /// LoadFromConfig rebuilds the list in the same order. The force flag is written as 1 or 0,
        /// matching the nonzero test in LoadFromConfig.
        /// </summary>
        internal void SaveToConfig()
        {
            Type type = base.GetType();
            SX.Config.SetIntValue(type, "FormatRuleCount", 0, this.rules.Count, false, true);
            SX.Config.DeleteFolders(typeof(MultiPrintingRule));
            for (int i = 0; i < this.rules.Count; i++)
            {
                this.rules[i].SaveToConfig(i);
            }
            SX.Config.SetStringValue(type, "FallbackPrinterName", string.Empty, this.fallbackPrinterName, false, true);
            SX.Config.SetStringValue(type, "FallbackPaperSource", string.Empty, this.fallbackPaperSource, false, true);
            SX.Config.SetStringValue(type, "FallbackPaperName", string.Empty, this.fallbackPaperName, false, true);
            SX.Config.SetIntValue(type, "ForcePrintingOnFallbackPrinter", 0, this.forcePrintingOnFallbackPrinter ? 1 : 0, false, true);
        }

        /// <summary>
        /// Unless forcePrintingOnFallbackPrinter is set, the first active rule whose FormatName
        /// equals the requested name, compared with invariant culture and ignoring case, wins, and
        /// later matches are ignored. For example, with rules [inactive "A4" to P1, active "a4" to
        /// P2] and input "A4", the first rule is skipped and P2 is returned with true. If no rule
        /// matched and a fallback printer name is set, the fallback values are returned. Otherwise
        /// the result is false with empty strings.
        /// </summary>
        public bool SearchFittingPrinter(string inPaperFormatName, bool inLandscape, out string outPrinterName, out string outPaperSource, out string outPaperName, out bool outLanscape)
        {
            outPrinterName = string.Empty;
            outPaperSource = string.Empty;
            outPaperName = string.Empty;
            // The requested orientation is passed through unless a matching rule replaces it; the
            // fallback path leaves it as requested.
            outLanscape = inLandscape;
            bool result = false;
            if (!this.forcePrintingOnFallbackPrinter)
            {
                foreach (MultiPrintingRule multiPrintingRule in this.rules)
                {
                    if (multiPrintingRule.IsActive && string.Equals(inPaperFormatName, multiPrintingRule.FormatName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        outPrinterName = multiPrintingRule.PrinterName;
                        outPaperSource = multiPrintingRule.PaperSource;
                        outPaperName = multiPrintingRule.PaperName;
                        outLanscape = multiPrintingRule.Landscape;
                        result = true;
                        break;
                    }
                }
            }
            if (!result && !string.IsNullOrEmpty(this.fallbackPrinterName))
            {
                outPrinterName = this.fallbackPrinterName;
                outPaperSource = this.fallbackPaperSource;
                outPaperName = this.fallbackPaperName;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// True only when there are no rules and no fallback printer name; the force flag and the
        /// fallback paper fields are not considered.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return this.rules.IsEmpty && string.IsNullOrEmpty(this.fallbackPrinterName);
            }
        }

        /// <summary>
        /// Returns the live list, so adding or removing rules here directly changes what
        /// SearchFittingPrinter and SaveToConfig use.
        /// </summary>
        public List<MultiPrintingRule> Rules
        {
            get
            {
                return this.rules;
            }
        }

        public string FallbackPrinterName
        {
            get
            {
                return this.fallbackPrinterName;
            }
            set
            {
                // A null value is stored as an empty string, so the IsNullOrEmpty check in
                // SearchFittingPrinter and the saved value both see an empty string.
                this.fallbackPrinterName = (value ?? string.Empty);
            }
        }

        public string FallbackPaperSource
        {
            get
            {
                return this.fallbackPaperSource;
            }
            set
            {
                this.fallbackPaperSource = (value ?? string.Empty);
            }
        }

        public string FallbackPaperName
        {
            get
            {
                return this.fallbackPaperName;
            }
            set
            {
                this.fallbackPaperName = (value ?? string.Empty);
            }
        }

        public bool ForcePrintingOnFallbackPrinter
        {
            get
            {
                return this.forcePrintingOnFallbackPrinter;
            }
            set
            {
                this.forcePrintingOnFallbackPrinter = value;
            }
        }

        /// <summary>
        /// The first access creates the instance and loads it from config; later accesses return
        /// that same object, so changes made to it are what SearchFittingPrinter and SaveToConfig
        /// then use.
        /// </summary>
        public static MultiPrintingConfiguration Configuration
        {
            get
            {
                if (MultiPrintingConfiguration.configuration == null)
                {
                    MultiPrintingConfiguration.configuration = new MultiPrintingConfiguration();
                    MultiPrintingConfiguration.configuration.LoadFromConfig();
                }
                return MultiPrintingConfiguration.configuration;
            }
        }

        private List<MultiPrintingRule> rules = new List<MultiPrintingRule>();

        private bool forcePrintingOnFallbackPrinter;

        private string fallbackPrinterName = string.Empty;

        private string fallbackPaperSource = string.Empty;

        private string fallbackPaperName = string.Empty;

        private static MultiPrintingConfiguration configuration;
    }
}
