using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZCustomerOrder objects.
    /// </summary>
    [Serializable]
    public class ZCustomerOrderCollection : EntityCollection<ZCustomerOrder>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZCustomerOrder.
        /// </summary>
        public ZCustomerOrderCollection()
        {
        }

    } //End of class ZCustomerOrderCollection
} //End of namespace
