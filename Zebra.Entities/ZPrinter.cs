/*
 * Holds one printer row: site id, PrinterId, a name, a creation date and a text ZGuid. Clone
 * builds a fresh instance from those five values through the full constructor, so changing a
 * property on the copy leaves the original as it was.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZPrinter entity.
    /// </summary>
    [Serializable]
    public class ZPrinter
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int PrinterId { get; set; }

        public string PrinterName { get; set; }

        public DateTime PrinterCreationDate { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        /// <summary>
        /// Used by callers that set properties one by one; the ints start at 0, the strings at null
        /// and PrinterCreationDate at DateTime.MinValue.
        /// </summary>
        public ZPrinter()
        {
        } //End of Constructor

        public ZPrinter(int siteId, int printerId, string printerName, DateTime printerCreationDate, string zGuid)
        {
            SiteId = siteId;
            PrinterId = printerId;
            PrinterName = printerName;
            PrinterCreationDate = printerCreationDate;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZPrinter(this.SiteId, this.PrinterId, this.PrinterName, this.PrinterCreationDate, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZPrinter
} //End of namespace
