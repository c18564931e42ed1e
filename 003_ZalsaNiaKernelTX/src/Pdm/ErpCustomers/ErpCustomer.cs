/*
 * An immutable value holding a customer's numeric id, name, code and address, all set once through
 * the constructor.
 */
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm.ErpCustomers
{
    public struct ErpCustomer
    {
        public ErpCustomer(int inId, string inName, string inCode, string inAddress)
        {
            this.id = inId;
            this.name = inName;
            this.code = inCode;
            this.address = inAddress;
        }

        public int Id => this.id;

        public string Name => this.name;

        public string Code => this.code;

        public string Address => this.address;

        public override string ToString()
        {
            // Only the name shows in text form, so two customers with the same name print alike,
            // and default(ErpCustomer) prints null.
            return this.name;
        }

        private int id;

        private string name;

        private string code;

        private string address;
    }
}
