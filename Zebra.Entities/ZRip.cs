/*
 * Holds one Rip record: site, Rip, job and printer ids, the copies printed, start, end and built
 * times, and a text ZGuid. The class only stores these values; Clone copies all nine through the
 * full constructor and returns the copy as object.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZRip entity.
    /// </summary>
    [Serializable]
    public class ZRip
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int RipId { get; set; }

        public int JobId { get; set; }

        public int PrinterId { get; set; }

        /// <summary>
        /// Kept as given; nothing here compares it with ZJob.JobCopies.
        /// </summary>
        public int RipCopiesPrinted { get; set; }

        public DateTime RipStartTime { get; set; }

        public DateTime RipEndTime { get; set; }

        public DateTime RipBuiltDate { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        public ZRip()
        {
        } //End of Constructor

        /// <summary>
        /// Four leading ints and three trailing DateTimes mean misordered arguments still compile;
        /// keep the argument order in Clone in step with this list.
        /// </summary>
        public ZRip(int siteId, int ripId, int jobId, int printerId, int ripCopiesPrinted, DateTime ripStartTime, DateTime ripEndTime, DateTime ripBuiltDate, string zGuid)
        {
            SiteId = siteId;
            RipId = ripId;
            JobId = jobId;
            PrinterId = printerId;
            RipCopiesPrinted = ripCopiesPrinted;
            RipStartTime = ripStartTime;
            RipEndTime = ripEndTime;
            RipBuiltDate = ripBuiltDate;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZRip(this.SiteId, this.RipId, this.JobId, this.PrinterId, this.RipCopiesPrinted, this.RipStartTime, this.RipEndTime, this.RipBuiltDate, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZRip
} //End of namespace
