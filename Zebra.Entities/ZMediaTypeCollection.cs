using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZMediaType objects.
    /// </summary>
    [Serializable]
    public class ZMediaTypeCollection : EntityCollection<ZMediaType>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZMediaType.
        /// </summary>
        public ZMediaTypeCollection()
        {
        }

    } //End of class ZMediaTypeCollection
} //End of namespace
