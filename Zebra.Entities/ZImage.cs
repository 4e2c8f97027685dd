/*
 * Holds one image record for a JobId: a width in millimetres, a height, a built date and a text
 * ZGuid. Clone builds a new instance from the seven current values through the full constructor
 * and returns it as object.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZImage entity.
    /// </summary>
    [Serializable]
    public class ZImage
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int ImageId { get; set; }

        public int JobId { get; set; }

        public float ImageWidthMM { get; set; }

        /// <summary>
        /// Unlike ImageWidthMM, this name carries no unit, and the class does no conversion between
        /// the two values.
        /// </summary>
        public float ImageHeight { get; set; }

        public DateTime ImageDateBuilt { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        public ZImage()
        {
        } //End of Constructor

        /// <summary>
        /// imageWidthMM comes before imageHeight; both are float, so a swap compiles unnoticed.
        /// </summary>
        public ZImage(int siteId, int imageId, int jobId, float imageWidthMM, float imageHeight, DateTime imageDateBuilt, string zGuid)
        {
            SiteId = siteId;
            ImageId = imageId;
            JobId = jobId;
            ImageWidthMM = imageWidthMM;
            ImageHeight = imageHeight;
            ImageDateBuilt = imageDateBuilt;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZImage(this.SiteId, this.ImageId, this.JobId, this.ImageWidthMM, this.ImageHeight, this.ImageDateBuilt, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZImage
} //End of namespace
