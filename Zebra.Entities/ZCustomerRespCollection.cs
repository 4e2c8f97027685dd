using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZCustomerResp objects.
    /// </summary>
    [Serializable]
    public class ZCustomerRespCollection : EntityCollection<ZCustomerResp>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZCustomerResp.
        /// </summary>
        public ZCustomerRespCollection()
        {
        }

    } //End of class ZCustomerRespCollection
} //End of namespace
