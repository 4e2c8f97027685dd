/*
 * Holds one customer record keyed by site and customer number, with a name, a creation date and a
 * text ZGuid. Clone rebuilds the object through the five-argument constructor, so the copy has its
 * own property slots; the string values are shared, which is harmless because .NET strings cannot
 * change.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZCustomer entity.
    /// </summary>
    [Serializable]
    public class ZCustomer
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int CustomerId { get; set; }

        public string CustomerName { get; set; }

        public DateTime CustomerCreationDate { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        /// <summary>
        /// Leaves the ints at 0, the strings at null and CustomerCreationDate at DateTime.MinValue
        /// until they are set.
        /// </summary>
        public ZCustomer()
        {
        } //End of Constructor

        public ZCustomer(int siteId, int customerId, string customerName, DateTime customerCreationDate, string zGuid)
        {
            SiteId = siteId;
            CustomerId = customerId;
            CustomerName = customerName;
            CustomerCreationDate = customerCreationDate;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZCustomer(this.SiteId, this.CustomerId, this.CustomerName, this.CustomerCreationDate, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZCustomer
} //End of namespace
