/*
 * A mutable set of print settings, read by PrintDocument for copies, collation and position
 * offsets, and written by it for IsPreview on each page. Concrete subclasses provide a typed
 * Clone, and the protected copy constructor copies every field. Because SealedInternal is internal
 * abstract, only types in this assembly can be concrete options.
 */
using System;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Diagnostics;

namespace ZalsaNia.Kernel.WX.Printing
{
    public abstract class PrintingOptions : ICloneable
    {
        #region Fields
        /// <summary>
        /// Defaults to 100; no unit is defined here.
        /// </summary>
        private int resolution = 100;
        private ColorMapping colorMapping;
        private bool preview;
        private IntList pages;
        private double horizontalOffset;
        private double verticalOffset;
        private bool landscape;
        private int copyCount;
        private bool collateCopies;
        private bool advancedMasking;
        private string printingFilterName;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts with a page list holding the single entry 1, one uncollated copy, zero offsets
        /// and portrait orientation.
        /// </summary>
        protected PrintingOptions()
        {
            pages = new IntList(1);
            pages.Add(1);
            copyCount = 1;
        }

        /// <summary>
        /// Copies field by field. The pages field gets a new IntList built from the original's,
        /// rather than sharing the same list reference.
        /// </summary>
        protected PrintingOptions(PrintingOptions inOriginal)
        {
            resolution = inOriginal.resolution;
            colorMapping = inOriginal.colorMapping;
            preview = inOriginal.preview;
            pages = new IntList(inOriginal.pages);
            horizontalOffset = inOriginal.horizontalOffset;
            verticalOffset = inOriginal.verticalOffset;
            landscape = inOriginal.landscape;
            copyCount = inOriginal.copyCount;
            collateCopies = inOriginal.collateCopies;
            advancedMasking = inOriginal.advancedMasking;
            printingFilterName = inOriginal.printingFilterName;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The explicit interface method forwards to the typed Clone, so callers using ICloneable
        /// get the subclass copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        public abstract PrintingOptions Clone();

        /// <summary>
        /// A subclass outside this assembly cannot override an internal abstract member, so it can
        /// never be instantiated.
        /// </summary>
        internal abstract void SealedInternal();
        #endregion

        #region Properties
        public int Resolution
        {
            get
            {
                return resolution;
            }
            set
            {
                resolution = value;
            }
        }

        public ColorMapping ColorMapping
        {
            get
            {
                return colorMapping;
            }
            set
            {
                colorMapping = value;
            }
        }

        /// <summary>
        /// Overwritten by PrintDocument on every page from its controller, so a value set
        /// beforehand does not last through printing.
        /// </summary>
        public bool IsPreview
        {
            get
            {
                return preview;
            }
            set
            {
                preview = value;
            }
        }

        public IntList Pages
        {
            get
            {
                return pages;
            }
        }

        /// <summary>
        /// Read as meters and converted to hundredths of an inch in PrintDocument.OnPrintPage. A
        /// positive VerticalOffset moves content up.
        /// </summary>
        public double HorizontalOffset
        {
            get
            {
                return horizontalOffset;
            }
            set
            {
                horizontalOffset = value;
            }
        }

        public double VerticalOffset
        {
            get
            {
                return verticalOffset;
            }
            set
            {
                verticalOffset = value;
            }
        }

        public bool Landscape
        {
            get
            {
                return landscape;
            }
            set
            {
                landscape = value;
            }
        }

        /// <summary>
        /// Used as a divisor in PrintDocument's uncollated page mapping and as the number of sheets
        /// for the last page, so it should be at least 1.
        /// </summary>
        public int CopyCount
        {
            get
            {
                return copyCount;
            }
            set
            {
                copyCount = value;
            }
        }

        /// <summary>
        /// When true, PrintDocument prints the whole document once per copy instead of repeating
        /// each page.
        /// </summary>
        public bool CollateCopies
        {
            get
            {
                return collateCopies;
            }
            set
            {
                collateCopies = value;
            }
        }

        public bool AdvancedMasking
        {
            get
            {
                return advancedMasking;
            }
            set
            {
                advancedMasking = value;
            }
        }

        public string PrintingFilterName
        {
            get
            {
                return printingFilterName;
            }
            set
            {
                printingFilterName = value;
            }
        }
        #endregion
    }
}
