/*
 * Holds one customer project row: site id, project id, a CustomerId, a name, a creation date and a
 * text ZGuid. Clone returns a new instance built from all six current values through the full
 * constructor and typed as object, so callers cast it back to ZCustomerProject; a property left
 * out of that constructor would be lost in copies.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZCustomerProject entity.
    /// </summary>
    [Serializable]
    public class ZCustomerProject
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int CustomerProjectId { get; set; }

        public int CustomerId { get; set; }

        public string CustomerProjectName { get; set; }

        public DateTime CustomerProjectCreationDate { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        public ZCustomerProject()
        {
        } //End of Constructor

        /// <summary>
        /// The parameter order is site, then project, then customer; all three are int, so passing
        /// them in another order still compiles but stores the wrong ids.
        /// </summary>
        public ZCustomerProject(int siteId, int customerProjectId, int customerId, string customerProjectName, DateTime customerProjectCreationDate, string zGuid)
        {
            SiteId = siteId;
            CustomerProjectId = customerProjectId;
            CustomerId = customerId;
            CustomerProjectName = customerProjectName;
            CustomerProjectCreationDate = customerProjectCreationDate;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZCustomerProject(this.SiteId, this.CustomerProjectId, this.CustomerId, this.CustomerProjectName, this.CustomerProjectCreationDate, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZCustomerProject
} //End of namespace
