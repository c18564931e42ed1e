/*
 * A concrete search definition that adds a property condition tree and optional classification
 * criteria to the layout and scope settings of SearchDefinitionBase. The base reader constructor
 * calls ReadConditions partway through its sequence, so conditions are loaded before this class's
 * own constructor body runs. The classification criteria follow every base field behind a presence
 * flag, which Write emits in the same position. Conditions from older files are converted to
 * mixed-condition form as they are read.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX.IO;

using List = ZalsaNia.Kernel.SX.Collections.Generic.List<string>;

using ZalsaNia.Kernel.TX.Classifications;
using ZalsaNia.Kernel.TX.Properties.Conditions;

namespace ZalsaNia.Kernel.TX.Pdm.Finder
{
    [Guid("E926F512-F4BC-42cc-8D58-3E24A6DCCEE0")]
    public sealed class SearchDefinition
    : SearchDefinitionBase
    {
        /// <summary>
        /// Loaded by ReadConditions during the base constructor. The reader constructor body here
        /// leaves it untouched, so that loaded value survives.
        /// </summary>
        private PropertyCondition conditions;
        private ClassificationCriterionList classificationCriteria;
        private string textToHightlight;
        private bool caseSensitiveModeEnabled;

        public SearchDefinition()
        {
            this.conditions = null;
            this.classificationCriteria = null;
        }

        public SearchDefinition(IReader inReader)
        : base(inReader)
        {
            // Streams older than 7.10.166 end after the base fields, so no presence flag is read
            // and the criteria stay null.
            if (inReader.FileVersion.IsBefore(7, 10, 166))
            {
                this.classificationCriteria = null; // no ClassificationCriteria reading
            }
            else
            {
                // A true flag means a criterion list follows. Write emits false when the field is
                // null, so null survives a round trip.
                bool hasClassificationCriteria = inReader.ReadBoolean();

                if (hasClassificationCriteria)
                {
                    this.classificationCriteria = new ClassificationCriterionList(inReader);
                }
                else
                {
                    this.classificationCriteria = null;
                }
            }
        }

        public SearchDefinition(SearchDefinition inOriginal)
        : base(inOriginal)
        {
            this.conditions = (PropertyCondition)inOriginal.conditions.Clone();

            // The criteria are copied into a new list, so editing the copy's criteria leaves the
            // original's untouched; null stays null.
            if (inOriginal.classificationCriteria != null)
            {
                this.classificationCriteria = new ClassificationCriterionList(inOriginal.classificationCriteria);
            }
            else
            {
                this.classificationCriteria = null;
            }
        }

        public PropertyCondition Conditions
        {
            get
            {
                return this.conditions;
            }

            set
            {
                this.conditions = value;
            }
        }

        public ClassificationCriterionList ClassificationCriteria
        {
            get
            {
                return this.classificationCriteria;
            }

            set
            {
                this.classificationCriteria = value;
            }
        }

        public string TextToHightlight
        {
            get
            {
                return this.textToHightlight;
            }
            set
            {
                this.textToHightlight = value;
            }
        }

        public bool CaseSensitiveModeEnabled
        {
            get
            {
                return this.caseSensitiveModeEnabled;
            }
            set
            {
                this.caseSensitiveModeEnabled = value;
            }
        }

        protected override void ReadConditions(IReader inReader)
        {
            this.conditions = (PropertyCondition)Persistence.ReadNew(inReader);

            // Files older than 7.11.105 may hold a PropertyAndCondition, PropertyOrCondition or
            // PropertyFieldCondition as the top condition, and each is turned into a mixed
            // condition. Every check tests the value left by the step before it.
            if (inReader.FileVersion.IsBefore(7, 11, 105))
            {
                PropertyAndCondition asAndCondition = this.conditions as PropertyAndCondition;
                if (asAndCondition != null)
                {
                    this.conditions = asAndCondition.GetEquivalentMixedCondition();
                }

                PropertyOrCondition asOrCondition = this.conditions as PropertyOrCondition;
                if (asOrCondition != null)
                {
                    this.conditions = asOrCondition.GetEquivalentMixedCondition();
                }

                PropertyFieldCondition asPropertyFieldCondition = this.conditions as PropertyFieldCondition;
                if (asPropertyFieldCondition != null)
                {
                    // A single field condition becomes the only member of a new mixed condition.
                    PropertyMixedCondition mixedCondition = new PropertyMixedCondition();
                    mixedCondition.AddCondition(asPropertyFieldCondition);
                    this.conditions = mixedCondition;
                }
            }
        }

        protected override void WriteConditions(IWriter inWriter)
        {
            Persistence.Write(this.conditions, inWriter);
        }

        public override object Clone()
        {
            return new SearchDefinition(this);
        }

        public override void Write(IWriter inWriter)
        {
            base.Write(inWriter);

            // Written after every base field, matching the reader constructor's order.
            if (this.classificationCriteria != null)
            {
                inWriter.Write(true);
                this.classificationCriteria.Write(inWriter);
            }
            else
            {
                inWriter.Write(false);
            }
        }
    }
}
