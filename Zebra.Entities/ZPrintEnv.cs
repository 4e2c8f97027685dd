/*
 * Holds one PrintEnv row: site id, PrintEnvId, a name, a creation date and a text ZGuid. Clone
 * builds a new instance from these five values through the full constructor and returns it typed
 * as object; the string values are shared, which is harmless because .NET strings are immutable.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZPrintEnv entity.
    /// </summary>
    [Serializable]
    public class ZPrintEnv
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int PrintEnvId { get; set; }

        public string PrintEnvName { get; set; }

        public DateTime PrintEnvCreationDate { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        public ZPrintEnv()
        {
        } //End of Constructor

        /// <summary>
        /// siteId comes first and printEnvId second; both are int, so reversing them still
        /// compiles.
        /// </summary>
        public ZPrintEnv(int siteId, int printEnvId, string printEnvName, DateTime printEnvCreationDate, string zGuid)
        {
            SiteId = siteId;
            PrintEnvId = printEnvId;
            PrintEnvName = printEnvName;
            PrintEnvCreationDate = printEnvCreationDate;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZPrintEnv(this.SiteId, this.PrintEnvId, this.PrintEnvName, this.PrintEnvCreationDate, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZPrintEnv
} //End of namespace
