/*
 * Static entry point to a platform backend, plus the plain data types that carry its results.
 * initialize must run first: it builds the Android backend and finds or creates the
 * "(sgutil_callback)" object whose SGUCallback component passes replies to the given entity. Every
 * other method forwards to that backend, so calling one before initialize dereferences a null
 * _interface. SGUCallback fills the data classes, and SGUProduct picks its localized texts from
 * SGData.Language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENNOTIA {
	
	public class SGU {
		
		/// <summary>
		/// Null until initialize runs; each forwarding method below depends on it.
		/// </summary>
		private static SGUInterface _interface;
		
		/// <summary>
		/// Serializes initialize so that two concurrent callers cannot both build the backend and
		/// the callback object.
		/// </summary>
		private static object _lock = new object();
		private static bool initialized = false;
		private static SGUCallback _callback = null;
        private static SGUCallbackEntity _callback_entity = null;
		public static SGUCallbackEntity getCallbackEntity()
		{
			return _callback_entity;
		}
        
        public static bool IsInitialized{
            get{
                return initialized;
            }
        }

		/// <summary>
		/// Runs once only: later calls, even with a different entity, are ignored because
		/// initialized is already true. An existing "(sgutil_callback)" object is reused, so no
		/// second object with that name is created.
		/// </summary>
		public static void initialize(SGUCallbackEntity entity) {
			lock(_lock) {
				
                if(!initialized){
    				_interface = new SGUInterfaceAndroid();
					Debug.LogWarning("Callback->InitCallback");
					GameObject callbackHandler = GameObject.Find("(sgutil_callback)");
					if (callbackHandler == null) {
						callbackHandler = new GameObject("(sgutil_callback)");
						_callback = callbackHandler.AddComponent<SGUCallback>();
						// Keeps the new callback object across scene loads; Unity applies this to
						// the GameObject that owns the component. A found object is not marked
						// again here.
						GameObject.DontDestroyOnLoad(_callback);
					} else {
						_callback = callbackHandler.GetComponent<SGUCallback>();
					}
					// The component and _callback_entity both hold a reference to the same entity,
					// which getCallbackEntity returns.
					_callback.initialize(entity);
                    _callback_entity = entity;	
    				initialized = true;
                }
			}
		}
		
		public static void Init (string startupParams, bool autoDeliverProduct) {
			_interface.Init(startupParams, autoDeliverProduct);
		}
		
		public static void Login () {
			_interface.Login();
		}

		public static void Recover (string recover_token) {
			_interface.Recover(recover_token);
		}
		
		public static void Logout () {
			_interface.Logout();
		}

		public static void ShareScreen (string filepath, string title, string content, string kind) {
			_interface.ShareScreen(filepath, title, content, kind);
		}

		public static void GetPlayerDetails () {
			_interface.GetPlayerDetails();
		}

		public static void Exit (bool silent) {
			_interface.Exit(silent);
		}
		
		public static void Buy (string product_id) {
			_interface.Buy(product_id);	
		}
		
        public static string GetChannelName () {
			return _interface.GetChannelName();
		}

        public static string GetSubChannelName () {
            return _interface.GetSubChannelName();
        }

		/// <summary>
		/// The channel name is compared in lowercase, so "RENNOTIA" and "sg" both match.
		/// </summary>
		public static bool IsSGChannel()
		{
			// Lowercasing makes the check case-insensitive, so "SG" or "AppStore" match; any name
			// other than the four listed returns false.
			string channelName = _interface.GetChannelName().ToLower();
            return channelName == "rallaro" || channelName == "telletec" || channelName == "sg" || channelName == "appstore";
		}
		
		public static void GetOrderState (string order_id) {
			_interface.GetOrderState(order_id);			
		}
		
		public static void GetProductList (string filter) {
			_interface.GetProductList(filter);
		}
		
		public static void GetTreasureList (string filter) {
			// Only an exact empty string is replaced; a null filter is passed through unchanged.
			if (filter == string.Empty) {
				filter = "FILTER_RAW_DATA";//读取存储在android apk中的raw文件夹中的数据文件
			}
			_interface.GetTreasureList(filter);
		}
		
		public static void Log (int action, string key, int value, string message) {
			_interface.Log(action, key, value, message);
		}
		
		public static void GetLogValue (string key, int default_value) {
			_interface.GetLogValue(key, default_value);
		}
		
		public static void LogScreen(string uiName)
		{
			_interface.LogScreen (uiName);
		}
		
		public static void LogEvent(int id, string category, string action, string label, int value)
		{
			_interface.LogEvent(id, category, action, label, value);
		}

		public static void StartGame () {
			_interface.StartGame();
		}
		
		public static void StopGame () {
			_interface.StopGame();
		}
		
		public static bool IsWechatInstalled() {

			return _interface.IsWechatInstalled();
		}
		
		public static List<SGUExtMethod> GetExtMethodList() {
			return _interface.GetExtMethodList();
		}
		
		public static SGUExtMethodReturn RunExtMethod(string name, string cmd_line_args) {
			return _interface.RunExtMethod(name, cmd_line_args);
		}

		public static void NotifyFuncRequestResult(string func, string id, string result) {
			_interface.NotifyFuncRequestResult(func, id, result);
		}

		public static void WXApiResp(int errCode, string code) {
			_interface.WXApiResp(errCode, code);
		}
		
		public static bool IsSupport(string method) {
			return _interface.IsSupport(method);
		}
		
		public static string GetReceipt() {
			return _interface.GetReceipt();
		}
	}
	
	/// <summary>
	/// Filled by SGUCallback from login replies; any field the reply lacks stays null.
	/// </summary>
	public class SGUAccount {
		public string Version;
		public string ChannelName;
		public string Account;
		public string Username;
		public string RecoverToken;
		public string OpenID;
		public string Phone;

		public string SG_GameKey;
		public string SG_SessionID;
	}

	public class SGUChild {
		public string Name;
		public string Sex;
		public string Face;
		public string Birthday;
	}

	/// <summary>
	/// Built by SGUCallback.OnPlayerDetails from a reply's Data dictionary. CreateTime and
	/// LoginTime are not set there, so they keep default DateTime.
	/// </summary>
	public class SGUPlayerDetails {
		public int Code;
		public string Message;
		
		public string Account;
		public string OpenID;
		public string FBID;
		public string WeChatID;
		public string SessionID;
		public string Token;
		public string Provider;
		public string SocialID;
		public string Language;
		public string Channel;
		public string Area;
		public string Phone;
		public string EMail;
		public DateTime CreateTime;
		public DateTime LoginTime;
		public int KidIndex;
		public string KidFace;
		public List<SGUChild> Children;
	}
	
	public class SGUProductList {
		public SGUProduct[] products;
	}
	
	/// <summary>
	/// Shape of a single product reply as deserialized by SGUCallback.OnProduct: a result code plus
	/// one product.
	/// </summary>
	public class SGUAndroidProduct {
		public SGUResult Code;
		public SGUProduct Data;
	}
	
	public class SGUProduct {
		public string ID;
		public string ProductID;
		public string ProductName;
		public string Name;
		public string NameTW;
		public string NameEN;
		public string NameCN;
		public string ProductDesc;
		public string RoleID;
		public string RoleName;
		public int RoleLevel;
		public string ServerID;
		public string ServerName;
		public float Price;
		public float Coins;
		public int AppID;
		public string AppName;
		public string ChannelProductID;
		public string ChannelProductName;
		public string ChannelProductJSON;
		public string PriceTextTW;
		public string PriceTextEN;
		public string PriceTextCN;
		public string OldPriceTextTW;
		public string OldPriceTextEN;
		public string OldPriceTextCN;
		public string UnlockStage;
		public float Discount;
		public int SubscriptionMonth;
		public string Alias;

		/// <summary>
		/// Chooses by SGData.Language: "tw" and "cn" select their fields, and any other value,
		/// including null, falls back to NameEN. The plain Name field is not used here.
		/// </summary>
		public string DisplayName
		{
			get {
				switch (SGData.Language) {
				case "tw":
					return NameTW;
				case "cn":
					return NameCN;
				default:
					return NameEN;
				}
			}
		}

		/// <summary>
		/// Same language rule as DisplayName, applied to the current price texts.
		/// </summary>
		public string PriceText
		{
			get {
				switch (SGData.Language) {
				case "tw":
					return PriceTextTW;
				case "cn":
					return PriceTextCN;
				default:
					return PriceTextEN;
				}	
			}
		}

		/// <summary>
		/// Same language rule again, applied to the pre-discount price texts.
		/// </summary>
		public string OldPriceText
		{
			get {
				switch (SGData.Language) {
				case "tw":
					return OldPriceTextTW;
				case "cn":
					return OldPriceTextCN;
				default:
					return OldPriceTextEN;
				}	
			}
		}
	}
	
	/// <summary>
	/// SGUCallback deserializes the whole message into this for code 1101 and passes on only Data,
	/// and only when Data is present.
	/// </summary>
	public class SGUOrderResult {
		public int Code;
		public string Message;
		public SGUOrder Data;
	}
	
	public class SGUOrder {
		public string OrderID;
		public string ProductID;
		public int Num;
		public string State;
	}
	
	public class SGUOrderState {
		public string OrderID;
		public string ProductID;
		public string State;
		public string Message;
	}
	
	public class SGUTreasureList {
		public SGUTreasure[] treasures;
	}
	
	public class SGUTreasure {
		public string Name;
		public int Count;
	}
	
	public class SGUExtMethod {
		public string Name;
		public string ProtoType;
		public int Prop;
	}
	
	public class SGUExtMethodReturn {
		public SGUResult resultCode;
		public string Cookie;
		public string Type;
		public string Text;
	}
	
	/// <summary>
	/// Built by SGUCallback for extension replies; Cookie labels the operation it answers, such as
	/// "changeChildData" or "Restore", and Message may hold the raw reply text.
	/// </summary>
	public class SGUExtMethodResult {
		public string Cookie;//name=cookie
		public int Code;//code
		public string Message;//message=text/JSON
	}

	/// <summary>
	/// Filled by SGUCallback.OnState; a key missing from the reply leaves its field at 0.
	/// </summary>
	public class SGUState{
		public int Type;
		public int OrgState;
		public int NewState;
		public int Op;
		public int Reason;
	}
}
