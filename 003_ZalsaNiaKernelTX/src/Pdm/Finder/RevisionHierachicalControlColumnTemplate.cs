/*
 * Extends the hierarchical column template with one extra Gun value, Property. It starts as
 * Gun.Empty and is copied, cloned and persisted alongside the base fields.
 */
using System;
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm.Finder
{
    [Guid("A2B11B63-0289-4152-9737-585A763A8D4D")]
    public class RevisionHierachicalControlColumnTemplate
    : HierachicalControlColumnTemplate
    {
        private Gun property;

        public RevisionHierachicalControlColumnTemplate()
        : base()
        {
            this.property = Gun.Empty;
        }

        public RevisionHierachicalControlColumnTemplate(IReader inReader)
        : base(inReader)
        {
            // The base constructor has already consumed the base fields, so the Gun value is read
            // next. This matches Write, which appends it after base.Write.
            this.property = new Gun(inReader);
        }

        protected RevisionHierachicalControlColumnTemplate(RevisionHierachicalControlColumnTemplate inOriginal)
        : base(inOriginal)
        {
            this.property = inOriginal.property;
        }

        public Gun Property
        {
            get
            {
                return this.property;
            }
            set
            {
                this.property = value;
            }
        }

        public override object Clone()
        {
            // Overridden so that a clone stays a RevisionHierachicalControlColumnTemplate and
            // keeps Property.
            return new RevisionHierachicalControlColumnTemplate(this);
        }

        public override void Write(IWriter inWriter)
        {
            base.Write(inWriter);

            this.property.Write(inWriter);
        }
    }
}
