/*
 * Holds one media type row: site id, media type id, a name, a built date and a text ZGuid. Clone
 * rebuilds it through the five-argument constructor and returns object, so callers cast it back to
 * ZMediaType; a property not passed to that constructor would be lost in copies.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZMediaType entity.
    /// </summary>
    [Serializable]
    public class ZMediaType
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int MediaTypeId { get; set; }

        public string MediaTypeName { get; set; }

        public DateTime MediaTypeBuiltDate { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        /// <summary>
        /// Leaves the ids at 0, the strings at null and MediaTypeBuiltDate at DateTime.MinValue.
        /// </summary>
        public ZMediaType()
        {
        } //End of Constructor

        public ZMediaType(int siteId, int mediaTypeId, string mediaTypeName, DateTime mediaTypeBuiltDate, string zGuid)
        {
            SiteId = siteId;
            MediaTypeId = mediaTypeId;
            MediaTypeName = mediaTypeName;
            MediaTypeBuiltDate = mediaTypeBuiltDate;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZMediaType(this.SiteId, this.MediaTypeId, this.MediaTypeName, this.MediaTypeBuiltDate, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZMediaType
} //End of namespace
