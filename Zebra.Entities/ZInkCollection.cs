using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZInk objects.
    /// </summary>
    [Serializable]
    public class ZInkCollection : EntityCollection<ZInk>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZInk.
        /// </summary>
        public ZInkCollection()
        {
        }

    } //End of class ZInkCollection
} //End of namespace
