/*
 * Holds one ink record for a JobId: InkDevPrimCol and InkUnitPerDot as ints, a dot count, a
 * correction value, a cost factor per millilitre, a built date and a text ZGuid. The class only
 * stores these values; no quantity or cost is worked out here. Clone copies all ten values through
 * the full constructor.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZInk entity.
    /// </summary>
    [Serializable]
    public class ZInk
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int InkId { get; set; }

        public int JobId { get; set; }

        public int InkDevPrimCol { get; set; }

        public int InkUnitPerDot { get; set; }

        /// <summary>
        /// A long, so counts above int's limit of 2,147,483,647 fit.
        /// </summary>
        public long InkDots { get; set; }

        public float InkCorrection { get; set; }

        public float InkCostFactorPerMilliliter { get; set; }

        public DateTime InkBuiltDate { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        public ZInk()
        {
        } //End of Constructor

        /// <summary>
        /// inkDevPrimCol and inkUnitPerDot are adjacent ints, and inkCorrection and
        /// inkCostFactorPerMilliliter are adjacent floats, so a swap inside either pair compiles;
        /// Clone depends on this order.
        /// </summary>
        public ZInk(int siteId, int inkId, int jobId, int inkDevPrimCol, int inkUnitPerDot, long inkDots, float inkCorrection, float inkCostFactorPerMilliliter, DateTime inkBuiltDate, string zGuid)
        {
            SiteId = siteId;
            InkId = inkId;
            JobId = jobId;
            InkDevPrimCol = inkDevPrimCol;
            InkUnitPerDot = inkUnitPerDot;
            InkDots = inkDots;
            InkCorrection = inkCorrection;
            InkCostFactorPerMilliliter = inkCostFactorPerMilliliter;
            InkBuiltDate = inkBuiltDate;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZInk(this.SiteId, this.InkId, this.JobId, this.InkDevPrimCol, this.InkUnitPerDot, this.InkDots, this.InkCorrection, this.InkCostFactorPerMilliliter, this.InkBuiltDate, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZInk
} //End of namespace
