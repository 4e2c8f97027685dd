using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZDespool objects.
    /// </summary>
    [Serializable]
    public class ZDespoolCollection : EntityCollection<ZDespool>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZDespool.
        /// </summary>
        public ZDespoolCollection()
        {
        }

    } //End of class ZDespoolCollection
} //End of namespace
