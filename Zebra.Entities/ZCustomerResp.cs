/*
 * Holds one CustomerResp row: its site id and its own id, a CustomerId, a name, a creation date
 * and a text ZGuid. Clone builds a new instance from the six current values through the full
 * constructor and returns it as object; any property added here must also go into that constructor
 * and into the Clone call, or copies will lose it.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the ZCustomerResp entity.
    /// </summary>
    [Serializable]
    public class ZCustomerResp
    {
        #region Public Properties

        public int SiteId { get; set; }

        public int CustomerRespId { get; set; }

        public int CustomerId { get; set; }

        public string CustomerRespName { get; set; }

        public DateTime CustomerRespCreationDate { get; set; }

        public string ZGuid { get; set; }

        #endregion //Public Properties

        #region Constructors

        public ZCustomerResp()
        {
        } //End of Constructor

        /// <summary>
        /// customerRespId comes before customerId; both are int, so a swap is not caught by the
        /// compiler.
        /// </summary>
        public ZCustomerResp(int siteId, int customerRespId, int customerId, string customerRespName, DateTime customerRespCreationDate, string zGuid)
        {
            SiteId = siteId;
            CustomerRespId = customerRespId;
            CustomerId = customerId;
            CustomerRespName = customerRespName;
            CustomerRespCreationDate = customerRespCreationDate;
            ZGuid = zGuid;
        } //End of Constructor

        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new ZCustomerResp(this.SiteId, this.CustomerRespId, this.CustomerId, this.CustomerRespName, this.CustomerRespCreationDate, this.ZGuid);
        } //End of Clone

        #endregion //Clone Method

    } //End of class ZCustomerResp
} //End of namespace
