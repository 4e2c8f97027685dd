/*
 * Holds one customer order row: its own CustomerOrderId and CustomerOrderNumber, the CustomerId,
 * CustomerRespId and CustomerProjectId it carries, a name, a creation date and a text ZGuid. Clone
 * copies through the nine-argument constructor, so the parameter order there must match each
 * property's meaning; swapping two of the int parameters would still compile and silently mix up
 * the ids.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZCustomerOrder entity.
    /// </summary>
    [Serializable]
    public class ZCustomerOrder
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int CustomerOrderId { get; set; }

        public int CustomerId { get; set; }

        public int CustomerRespId { get; set; }

        public int CustomerProjectId { get; set; }

        /// <summary>
        /// Kept separate from CustomerOrderId; nothing in this class ties the two values together.
        /// </summary>
        public int CustomerOrderNumber { get; set; }

        public string CustomerOrderName { get; set; }

        public DateTime CustomerOrderCreationDate { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        /// <summary>
        /// This form leaves every id at 0, the strings at null and the date at DateTime.MinValue.
        /// </summary>
        public ZCustomerOrder()
        {
        } //End of Constructor

        public ZCustomerOrder(int siteId, int customerOrderId, int customerId, int customerRespId, int customerProjectId, int customerOrderNumber, string customerOrderName, DateTime customerOrderCreationDate, string zGuid)
        {
            SiteId = siteId;
            CustomerOrderId = customerOrderId;
            CustomerId = customerId;
            CustomerRespId = customerRespId;
            CustomerProjectId = customerProjectId;
            CustomerOrderNumber = customerOrderNumber;
            CustomerOrderName = customerOrderName;
            CustomerOrderCreationDate = customerOrderCreationDate;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZCustomerOrder(this.SiteId, this.CustomerOrderId, this.CustomerId, this.CustomerRespId, this.CustomerProjectId, this.CustomerOrderNumber, this.CustomerOrderName, this.CustomerOrderCreationDate, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZCustomerOrder
} //End of namespace
