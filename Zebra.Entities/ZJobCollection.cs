using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZJob objects.
    /// </summary>
    [Serializable]
    public class ZJobCollection : EntityCollection<ZJob>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZJob.
        /// </summary>
        public ZJobCollection()
        {
        }

    } //End of class ZJobCollection
} //End of namespace
