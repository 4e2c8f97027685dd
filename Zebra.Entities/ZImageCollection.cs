using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZImage objects.
    /// </summary>
    [Serializable]
    public class ZImageCollection : EntityCollection<ZImage>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZImage.
        /// </summary>
        public ZImageCollection()
        {
        }

    } //End of class ZImageCollection
} //End of namespace
