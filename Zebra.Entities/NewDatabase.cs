/*
 * Pairs a site number with a text value and can copy itself: Clone passes both properties to the
 * two-argument constructor and returns the result typed as object, so callers cast it back to
 * NewDatabase.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the NewDatabase entity.
    /// </summary>
    [Serializable]
    public class NewDatabase
    {
        #region Public Properties

        public int SiteId { get; set; }

        public string ZGui { get; set; }

        #endregion //Public Properties

        #region Constructors

        public NewDatabase() {}
        

        public NewDatabase(int siteId, string zGui)
        {
            SiteId = siteId;
            ZGui = zGui;
        }
        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new NewDatabase(this.SiteId, this.ZGui);
        }

        #endregion //Clone Method

    } //End of class NewDatabase
} //End of namespace
