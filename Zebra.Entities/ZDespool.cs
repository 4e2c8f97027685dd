/*
 * Holds one despool record carrying JobId, PrinterId and MediaTypeId: the media width and length
 * in millimetres, a cost factor per square metre, the copies printed, start and end times, a total
 * size and a built date. The class only stores these values and derives nothing from them. Clone
 * passes all fourteen values to the constructor in declaration order and returns the copy as
 * object.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZDespool entity.
    /// </summary>
    [Serializable]
    public class ZDespool
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int DespoolId { get; set; }

        public int JobId { get; set; }

        public int PrinterId { get; set; }

        public int MediaTypeId { get; set; }

        /// <summary>
        /// Single-precision float keeps about seven significant digits, so a value such as
        /// 1234.5678 mm is held only approximately.
        /// </summary>
        public float DespoolMediaWidthMM { get; set; }

        public float DespoolMediaLengthMM { get; set; }

        public float DespoolCostFactorPerSQMeter { get; set; }

        public int DespoolCopiesPrinted { get; set; }

        public DateTime DespoolStartTime { get; set; }

        /// <summary>
        /// Nothing here checks that DespoolEndTime is not earlier than DespoolStartTime; both
        /// default to DateTime.MinValue.
        /// </summary>
        public DateTime DespoolEndTime { get; set; }

        /// <summary>
        /// A long, so sizes above int's limit of 2,147,483,647 fit.
        /// </summary>
        public long DespoolTotalSize { get; set; }

        public DateTime DespoolDateBuilt { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        public ZDespool()
        {
        } //End of Constructor

        /// <summary>
        /// Runs of same-typed parameters (five ints, then three floats, later two DateTimes) mean
        /// misordered arguments still compile; Clone relies on the order shown here.
        /// </summary>
        public ZDespool(int siteId, int despoolId, int jobId, int printerId, int mediaTypeId, float despoolMediaWidthMM, float despoolMediaLengthMM, float despoolCostFactorPerSQMeter, int despoolCopiesPrinted, DateTime despoolStartTime, DateTime despoolEndTime, long despoolTotalSize, DateTime despoolDateBuilt, string zGuid)
        {
            SiteId = siteId;
            DespoolId = despoolId;
            JobId = jobId;
            PrinterId = printerId;
            MediaTypeId = mediaTypeId;
            DespoolMediaWidthMM = despoolMediaWidthMM;
            DespoolMediaLengthMM = despoolMediaLengthMM;
            DespoolCostFactorPerSQMeter = despoolCostFactorPerSQMeter;
            DespoolCopiesPrinted = despoolCopiesPrinted;
            DespoolStartTime = despoolStartTime;
            DespoolEndTime = despoolEndTime;
            DespoolTotalSize = despoolTotalSize;
            DespoolDateBuilt = despoolDateBuilt;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZDespool(this.SiteId, this.DespoolId, this.JobId, this.PrinterId, this.MediaTypeId, this.DespoolMediaWidthMM, this.DespoolMediaLengthMM, this.DespoolCostFactorPerSQMeter, this.DespoolCopiesPrinted, this.DespoolStartTime, this.DespoolEndTime, this.DespoolTotalSize, this.DespoolDateBuilt, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZDespool
} //End of namespace
