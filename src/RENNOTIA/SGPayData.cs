/*
 * Payment request body serialized with Newtonsoft.Json. One constructor fills the order fields and
 * the other fills only productID and receipt; unset fields are left out of the JSON.
 */
using System;
using Newtonsoft.Json;

namespace RENNOTIA
{
    public class SGPayData
    {
        public SGPayData(string _openid, OrderState _orderState = OrderState.NONE, string _productID = null, string _orderID = null)
        {
            openid = _openid;
            // OrderState.NONE leaves orderState null, so it is dropped from the JSON; any other
            // state is sent as its enum name in lower case.
            if (_orderState != OrderState.NONE) orderState = _orderState.ToString().ToLower();

            productID = _productID;
            orderID = _orderID;

            SGDebugger.Debugger("SGServer add new paydata - Openid: " + openid + "; OrderState: " + orderState + "; ProductID" + productID + "; OrderID: " + orderID);
        }

        //for validate receipt
        public SGPayData(string _productID, string _receipt)
        {
            productID = _productID;
            receipt = _receipt;
        }

        #region properties
        /// <summary>
        /// Ignore omits null properties, so a receipt-validation instance serializes with just
        /// productID and receipt.
        /// </summary>
        [JsonProperty("openid", NullValueHandling = NullValueHandling.Ignore)]
        public string openid { get; set; }

        [JsonProperty("productID", NullValueHandling = NullValueHandling.Ignore)]
        public string productID { get; set; }

        [JsonProperty("orderID", NullValueHandling = NullValueHandling.Ignore)]
        public string orderID { get; set; }

        [JsonProperty("orderState", NullValueHandling = NullValueHandling.Ignore)]
        public string orderState { get; set; }

        [JsonProperty("receipt", NullValueHandling = NullValueHandling.Ignore)]
        public string receipt { get; set; }
        #endregion
    }
}
