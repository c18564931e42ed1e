/*
 * Describes one column of a hierarchical result view by its column index, its display index and
 * whether the domain name is shown, and persists these through IReader and IWriter. Write emits
 * four values in a fixed order, and the reader constructor consumes them in that same order, so
 * the two must change together. Clone goes through the protected copy constructor, which
 * subclasses chain to for their own copies.
 */
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm.Finder
{
    [Guid("EF22BF3D-EA65-4ab0-A9B0-F2D89AB53F1F")]
    public class HierachicalControlColumnTemplate
    : IWritable, System.ICloneable
    {
        private int columnIndex;
        private int columnDisplayIndex;
        private bool showDomainName;

        public HierachicalControlColumnTemplate()
        {
            // Both indexes start at -1 until a caller assigns real values.
            this.columnIndex = -1;
            this.columnDisplayIndex = -1;
            this.showDomainName = false;
        }

        public HierachicalControlColumnTemplate(IReader inReader)
        {
            this.columnIndex = inReader.ReadInt32();

            this.columnDisplayIndex = inReader.ReadInt32();

            // This third boolean is read and discarded only to keep the stream aligned with Write,
            // which still emits false in that slot. Removing the read would shift ShowDomainName
            // onto the wrong value.
            bool alwaysShow = inReader.ReadBoolean();

            this.showDomainName = inReader.ReadBoolean();
        }

        protected HierachicalControlColumnTemplate(HierachicalControlColumnTemplate inOriginal)
        {
            this.columnIndex = inOriginal.columnIndex;
            this.columnDisplayIndex = inOriginal.columnDisplayIndex;
            this.showDomainName = inOriginal.showDomainName;
        }

        /// <summary>
        /// Index de colonne
        /// </summary>
        public int ColumnIndex
        {
            get
            {
                return this.columnIndex;
            }
            set
            {
                this.columnIndex = value;
            }
        }

        /// <summary>
        /// Index d'affichage de la colonne
        /// </summary>
        public int ColumnDisplayIndex
        {
            get
            {
                return this.columnDisplayIndex;
            }
            set
            {
                this.columnDisplayIndex = value;
            }
        }

        /// <summary>
        /// Affiche le nom du domaine ou non
        /// </summary>
        public bool ShowDomainName
        {
            get
            {
                return this.showDomainName;
            }
            set
            {
                this.showDomainName = value;
            }
        }

        public virtual object Clone()
        {
            // Subclasses override Clone so that a copy keeps their runtime type instead of
            // becoming this base type.
            return new HierachicalControlColumnTemplate(this);
        }

        public virtual void Write(IWriter inWriter)
        {
            inWriter.Write(this.columnIndex);
            inWriter.Write(this.columnDisplayIndex);

            // c'est le champ "AlwaysShow" qui n'existe plus
            inWriter.Write(false);

            inWriter.Write(this.showDomainName ? true : false);
        }
    }
}
