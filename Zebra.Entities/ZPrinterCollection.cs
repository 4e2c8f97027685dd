using System;


namespace Zebra.Entities
{
    /// <summary>
    /// Represents collection class for the ZPrinter objects.
    /// </summary>
    [Serializable]
    public class ZPrinterCollection : EntityCollection<ZPrinter>
    {
        /// <summary>
        /// Typed collection that adds nothing to EntityCollection of ZPrinter.
        /// </summary>
        public ZPrinterCollection()
        {
        }

    } //End of class ZPrinterCollection
} //End of namespace
