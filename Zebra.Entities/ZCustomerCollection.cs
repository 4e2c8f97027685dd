using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZCustomer objects.
    /// </summary>
    [Serializable]
    public class ZCustomerCollection : EntityCollection<ZCustomer>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZCustomer.
        /// </summary>
        public ZCustomerCollection()
        {
        }

    } //End of class ZCustomerCollection
} //End of namespace
