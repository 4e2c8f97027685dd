using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZPrintEnv objects.
    /// </summary>
    [Serializable]
    public class ZPrintEnvCollection : EntityCollection<ZPrintEnv>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZPrintEnv.
        /// </summary>
        public ZPrintEnvCollection()
        {
        }

    } //End of class ZPrintEnvCollection
} //End of namespace
