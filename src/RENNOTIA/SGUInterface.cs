/*
 * Abstract contract for a platform backend. SGU holds one instance, set to SGUInterfaceAndroid in
 * initialize, and forwards each of its static calls to the matching member here. Members with
 * return values answer straight back to the caller through SGU. The void ones return nothing, and
 * SGUCallback has handlers for replies such as login, pay, product and order state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENNOTIA {
	public abstract class SGUInterface {
		
		public abstract string GetChannelName();
		public abstract string GetSubChannelName();

		public abstract void Init(string startupParams, bool autoDeliverProduct);

		public abstract void Login();

		public abstract void Recover(string recover_token);
		
		public abstract void Logout();

		public abstract void ShareScreen(string filepath, string title, string content, string kind);

		public abstract void GetPlayerDetails();

		public abstract void Exit(bool silent);
		
		public abstract void Buy(string product_id);
		
		public abstract void GetOrderState(string order_id);
		
		public abstract void GetProductList(string filter);
		
		public abstract void GetTreasureList(string filter);
		
		public abstract void Log(int action, string key, int value, string message);

		public abstract void GetLogValue(string key, int default_value);

		public abstract void LogScreen(string uiName);
		
		public abstract void LogEvent(int id, string category, string action, string label, int value);

		public abstract void StartGame();
		
		public abstract void StopGame();
		
		public abstract List<SGUExtMethod> GetExtMethodList();
		
		public abstract SGUExtMethodReturn RunExtMethod(string name, string cmd_line_args);

		public abstract void NotifyFuncRequestResult(string func, string id, string result);

		/// <summary>
		/// SGUCallback.OnWeChatAuthResp reaches this through SGU with the parsed error code and the
		/// code text, which is empty when the reply gave none.
		/// </summary>
		public abstract void WXApiResp(int errCode, string code);

		public abstract bool IsWechatInstalled();
		
		public abstract bool IsSupport(string method);
		
		public abstract string GetReceipt();
	}
}
