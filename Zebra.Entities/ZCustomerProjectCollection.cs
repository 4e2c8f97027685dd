using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZCustomerProject objects.
    /// </summary>
    [Serializable]
    public class ZCustomerProjectCollection : EntityCollection<ZCustomerProject>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZCustomerProject.
        /// </summary>
        public ZCustomerProjectCollection()
        {
        }

    } //End of class ZCustomerProjectCollection
} //End of namespace
