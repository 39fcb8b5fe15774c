/*
 * Each public method forwards its arguments unchanged to a static method of the same role on one
 * Java class handle, which is created with the object and shared by every call. Calls that need an
 * Android context first fetch Unity's current activity and pass it as the first argument. The
 * query methods return the Java result directly, and the two extension-method calls parse the JSON
 * text they get back. No C# state is kept between calls, so any required call order is whatever
 * the Java side enforces.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENNOTIA {
	/// <summary>
	/// SGUInterface on Android: every call goes to the SDK's Java class com.sg.util.SGUtil. The SDK
	/// answers the void calls later through messages to the "(sgutil_callback)" object.
	/// </summary>
	public class SGUInterfaceAndroid : SGUInterface {

		private const string SDK_CLASS = "com.sg.util.SGUtil";

		/// <summary>
		/// One handle serves every call for the object's lifetime; creating it needs the Java class
		/// to be loadable when this object is constructed.
		/// </summary>
		private AndroidJavaClass mSDK = new AndroidJavaClass(SDK_CLASS);

		/// <summary>
		/// Looked up again on every call instead of cached, so each SDK call gets whichever
		/// activity Unity reports at that moment.
		/// </summary>
		private AndroidJavaObject currentActivity() {
			// The using releases only the UnityPlayer class handle; the activity object it
			// returned is handed on to the SDK call.
			using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				return unityClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}

		public override string GetChannelName() {
			return mSDK.CallStatic<string>("getChannelName");
		}

		public override string GetSubChannelName() {
			return mSDK.CallStatic<string>("getSubChannelName");
		}

		public override void Init(string startupParams, bool autoDeliverProduct) {
			// Arguments are matched by position and type against the Java signature, so the order
			// here must follow the Java method; the C# bool is passed as a Java boolean.
			mSDK.CallStatic("init", currentActivity(), startupParams, autoDeliverProduct);
		}

		public override void Login() {
			mSDK.CallStatic("login", currentActivity());
		}

		public override void Recover(string recover_token) {
			mSDK.CallStatic("recover", currentActivity(), recover_token);
		}

		public override void Logout() {
			mSDK.CallStatic("logout", currentActivity());
		}

		public override void ShareScreen(string filepath, string title, string content, string kind) {
			mSDK.CallStatic("shareScreen", currentActivity(), filepath, title, content, kind);
		}

		public override void GetPlayerDetails() {
			// Like the order, catalogue and logging calls, this passes no activity.
			mSDK.CallStatic("getPlayerDetails");
		}

		public override void Exit(bool silent) {
			mSDK.CallStatic("exit", currentActivity(), silent);
		}

		public override void Buy(string product_id) {
			mSDK.CallStatic("buy", currentActivity(), product_id);
		}

		public override void GetOrderState(string order_id) {
			mSDK.CallStatic("getOrderState", order_id);
		}

		public override void GetProductList(string filter) {
			mSDK.CallStatic("getProductList", filter);
		}

		public override void GetTreasureList(string filter) {
			mSDK.CallStatic("getTreasureList", filter);
		}

		public override void Log(int action, string key, int value, string message) {
			mSDK.CallStatic("log", action, key, value, message);
		}

		public override void GetLogValue(string key, int default_value) {
			mSDK.CallStatic("getLogValue", key, default_value);
		}

		public override void LogScreen(string uiName) {
			mSDK.CallStatic("logScreen", uiName);
		}

		public override void LogEvent(int id, string category, string action, string label, int value) {
			mSDK.CallStatic("logEvent", id, category, action, label, value);
		}

		public override void StartGame() {
			mSDK.CallStatic("startGame");
		}

		public override void StopGame() {
			mSDK.CallStatic("stopGame");
		}

		/// <summary>
		/// The SDK returns the list and the results below as JSON text.
		/// </summary>
		public override List<SGUExtMethod> GetExtMethodList() {
			// The SDK's JSON text is parsed on the spot into a list whose entries map onto
			// SGUExtMethod fields.
			return JsonConvertWrapper.DeserializeObject<List<SGUExtMethod>>(mSDK.CallStatic<string>("getExtMethodList"));
		}

		public override SGUExtMethodReturn RunExtMethod(string name, string cmd_line_args) {
			// The activity goes first, then the method name and its argument string; unlike the
			// void calls, the result arrives synchronously as JSON.
			return JsonConvertWrapper.DeserializeObject<SGUExtMethodReturn>(mSDK.CallStatic<string>("runExtMethod", currentActivity(), name, cmd_line_args));
		}

		public override void NotifyFuncRequestResult(string func, string id, string result) {
			mSDK.CallStatic("notifyFuncRequestResult", func, id, result);
		}

		public override void WXApiResp(int errCode, string code) {
			mSDK.CallStatic("wxApiResp", errCode, code);
		}

		public override bool IsWechatInstalled() {
			// The Java boolean result is returned as is.
			return mSDK.CallStatic<bool>("isWechatInstalled", currentActivity());
		}

		public override bool IsSupport(string method) {
			return mSDK.CallStatic<bool>("isSupport", method);
		}

		public override string GetReceipt() {
			return mSDK.CallStatic<string>("getReceipt");
		}
	}
}
