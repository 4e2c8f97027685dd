using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZRip objects.
    /// </summary>
    [Serializable]
    public class ZRipCollection : EntityCollection<ZRip>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZRip.
        /// </summary>
        public ZRipCollection()
        {
        }

    } //End of class ZRipCollection
} //End of namespace
