/*
 * An immutable value holding a contact's name, email, address and phone number, all set once
 * through the constructor and read back through matching properties.
 */
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Pdm.ErpCustomers
{
    public struct ErpCustomerContact
    {
        public ErpCustomerContact(string inName, string inEmail, string inAddress, string inPhoneNumber)
        {
            this.name = inName;
            this.email = inEmail;
            this.address = inAddress;
            this.phoneNumber = inPhoneNumber;
        }

        public string Name => this.name;

        public string Email => this.email;

        public string Address => this.address;

        public string PhoneNumber => this.phoneNumber;

        public override string ToString()
        {
            // The text form is the name alone; email, address and phone never appear in it.
            return this.name;
        }

        private string name;

        private string email;

        private string address;

        private string phoneNumber;
    }
}
