/*
 * Holds one job row: ids for the site, the job, PrinterId, PrinterEnvId, the media type, RipJobId
 * and the customer order; a name; three dates; a copy count; four measures in millimetres; three
 * cost factors with a currency code; a JobGuid and a ZGuid; and a JobPreview byte array. Clone
 * passes all twenty-three values back through the full constructor.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZJob entity.
    /// </summary>
    [Serializable]
    public class ZJob
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int JobId { get; set; }

        public int PrinterId { get; set; }

        public int PrinterEnvId { get; set; }

        public int MediaTypeId { get; set; }

        public int RipJobId { get; set; }

        public string JobName { get; set; }

        public DateTime JobCreationDate { get; set; }

        public int JobCopies { get; set; }

        public float JobMediaWidthMM { get; set; }

        public float JobConsumeMediaMM { get; set; }

        public float JobWidthMM { get; set; }

        public float JobLengthMM { get; set; }

        public float JobCostFactorPerSQMETER { get; set; }

        public float JobCostFactorPerHour { get; set; }

        /// <summary>
        /// An int code; this class does not map it to any currency.
        /// </summary>
        public int JobCurrencyCode { get; set; }

        public float JobCostFactorPrinterPerSQM { get; set; }

        /// <summary>
        /// A DateTime like the two other dates, and it defaults to DateTime.MinValue when unset.
        /// </summary>
        public DateTime JobPrenvtime { get; set; }

        public DateTime JobBuiltDate { get; set; }

        public string JobGuid { get; set; }

        public int CustomerOrderId { get; set; }

        public string ZGuid { get; set; }

        /// <summary>
        /// Held by reference: neither the constructor nor Clone copies the bytes, and nothing here
        /// rejects null.
        /// </summary>
        public byte[] JobPreview { get; set; }

        #endregion //Public Properties

        #region Constructors

        public ZJob()
        {
        } //End of Constructor

        /// <summary>
        /// Long runs of same-typed parameters (six leading ints, later six floats) let misordered
        /// arguments compile; Clone relies on this exact order, so adding a property means changing
        /// both places together.
        /// </summary>
        public ZJob(int siteId, int jobId, int printerId, int printerEnvId, int mediaTypeId, int ripJobId, string jobName, DateTime jobCreationDate, int jobCopies, float jobMediaWidthMM, float jobConsumeMediaMM, float jobWidthMM, float jobLengthMM, float jobCostFactorPerSQMETER, float jobCostFactorPerHour, int jobCurrencyCode, float jobCostFactorPrinterPerSQM, DateTime jobPrenvtime, DateTime jobBuiltDate, string jobGuid, int customerOrderId, string zGuid, byte[] jobPreview)
        {
            SiteId = siteId;
            JobId = jobId;
            PrinterId = printerId;
            PrinterEnvId = printerEnvId;
            MediaTypeId = mediaTypeId;
            RipJobId = ripJobId;
            JobName = jobName;
            JobCreationDate = jobCreationDate;
            JobCopies = jobCopies;
            JobMediaWidthMM = jobMediaWidthMM;
            JobConsumeMediaMM = jobConsumeMediaMM;
            JobWidthMM = jobWidthMM;
            JobLengthMM = jobLengthMM;
            JobCostFactorPerSQMETER = jobCostFactorPerSQMETER;
            JobCostFactorPerHour = jobCostFactorPerHour;
            JobCurrencyCode = jobCurrencyCode;
            JobCostFactorPrinterPerSQM = jobCostFactorPrinterPerSQM;
            JobPrenvtime = jobPrenvtime;
            JobBuiltDate = jobBuiltDate;
            JobGuid = jobGuid;
            CustomerOrderId = customerOrderId;
            ZGuid = zGuid;
            JobPreview = jobPreview;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            // Every value is copied, but JobPreview passes the same array reference, so the copy
            // and the original share one byte array. Writing copy.JobPreview[0] also changes
            // original.JobPreview[0], while assigning a new array to either property does not
            // affect the other.
            return new ZJob(this.SiteId, this.JobId, this.PrinterId, this.PrinterEnvId, this.MediaTypeId, this.RipJobId, this.JobName, this.JobCreationDate, this.JobCopies, this.JobMediaWidthMM, this.JobConsumeMediaMM, this.JobWidthMM, this.JobLengthMM, this.JobCostFactorPerSQMETER, this.JobCostFactorPerHour, this.JobCurrencyCode, this.JobCostFactorPrinterPerSQM, this.JobPrenvtime, this.JobBuiltDate, this.JobGuid, this.CustomerOrderId, this.ZGuid, JobPreview);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZJob
} //End of namespace
