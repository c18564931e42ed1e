/*
 * An immutable value that pairs a contained document id with its container document id, a quantity
 * and a stock document id. All four are set once through the constructor and are exposed
 * read-only.
 */
using System;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Serialization;

namespace ZalsaNia.Kernel.TX.Pdm.Bom
{
    [Serializable]
    public struct BomLine
    {
        public BomLine(string inContainedObjectDocumentId, string inContainerObjectDocumentId, int inQuantity, string inStockDocumentId)
        {
            // Only the stock id is checked, so a missing stock document has to be passed as an
            // empty string. The other ids and the quantity are not validated, and default(BomLine)
            // still carries null in every string field.
            if (inStockDocumentId == null)
            {
                throw new ArgumentNullException("inStockDocumentId must be empty if there is no stock document.");
            }

            this.containedObjectDocumentId = inContainedObjectDocumentId;
            this.containerObjectDocumentId = inContainerObjectDocumentId;
            this.quantity = inQuantity;
            this.stockDocumentId = inStockDocumentId;
        }

        public string ContainedObjectDocumentId => this.containedObjectDocumentId;

        public string ContainerObjectDocumentId => this.containerObjectDocumentId;

        public int Quantity => this.quantity;

        public string StockDocumentId => this.stockDocumentId;

        public override string ToString()
        {
            // For contained "A" and container "B" this yields "A (in B)".
            return this.containedObjectDocumentId + " (in " + this.containerObjectDocumentId + ")";
        }

        private string containedObjectDocumentId;

        private string containerObjectDocumentId;

        private int quantity;

        private string stockDocumentId;
    }
}
