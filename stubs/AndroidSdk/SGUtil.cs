// Stand-in for the device's sign-in/billing SDK, the Java class com.sg.util.SGUtil reached through the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.sg.util
{
    /// <summary>
    /// Answers one frame later (login: once SignInSeconds have passed) with messages to the "(sgutil_callback)" object: a guest account kept in a file under
    /// the data path, products and channel names from SGUtilData.json, billing that answers unpaid.
    /// </summary>
    public static class SGUtil
    {
        /// <summary>Only a test sets this: buy then pays and the order is delivered through GetOrderState.</summary>
        public static bool PayForTests;

        /// <summary>
        /// Engine seconds (unscaled) the device's sign-in screen takes before login answers; 0, the default, answers
        /// on the next frame. A test sets it to play a user who takes that long to sign in.
        /// </summary>
        public static float SignInSeconds;

        private const string CALLBACK_OBJECT = "(sgutil_callback)";
        private const string ACCOUNT_FILE = "sgutil_account.json";
        private const int RESULT_OK = 0, RESULT_FAIL = 2, RESULT_ASYNC = 4, RESULT_ITEM = 6;
        private const int NO_ACCOUNT = 31, INIT_OK = 101, LOGIN_OK = 201, TOKEN_ERROR = 1003,
            PAY_OK = 1136, NOTHING_RESTORE = 1140, RESTORE_OK = 1141, PAY_CANCELLED = 1143,
            LOGOUT_OK = 1601, PRODUCT_LIST = 2501, TREASURE_LIST = 2601;

        private class GuestAccount
        {
            public string OpenID, Token, Account, Phone = string.Empty, KidFace = "0";
            public int KidIndex = 0;
            public List<Dictionary<string, string>> Children = new List<Dictionary<string, string>>();
            public List<string> DeliveredOrders = new List<string>();
        }

        private class Order
        {
            public string OrderID, ProductID, OpenID, State;
        }

        private static JObject sData;
        private static string sOpenID, sSessionID;
        private static Order sLastOrder;
        private static Dictionary<string, Order> sOrders = new Dictionary<string, Order>();

        private static JObject data
        {
            get
            {
                if (sData == null)
                {
                    string dir = Path.GetDirectoryName(typeof(SGUtil).Assembly.Location);
                    sData = JObject.Parse(File.ReadAllText(Path.Combine(dir, "SGUtilData.json")));
                }
                return sData;
            }
        }

        private static void send(string method, object message)
        {
            com.unity3d.player.UnityPlayer.UnitySendMessage(CALLBACK_OBJECT, method, JsonConvert.SerializeObject(message));
        }

        private static void send(int code, string message, object data = null)
        {
            send("OnMessage", new { Code = code, Message = message, Data = data });
        }

        private static string accountPath
        {
            get { return Path.Combine(Application.persistentDataPath, ACCOUNT_FILE); }
        }

        private static GuestAccount loadAccount()
        {
            return File.Exists(accountPath) ? JsonConvert.DeserializeObject<GuestAccount>(File.ReadAllText(accountPath)) : null;
        }

        private static void saveAccount(GuestAccount acc)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(accountPath));
            File.WriteAllText(accountPath, JsonConvert.SerializeObject(acc, Formatting.Indented));
        }

        /// <summary>The signed-in account as the file holds it, or null when nobody is signed in.</summary>
        private static GuestAccount current()
        {
            GuestAccount acc = sOpenID == null ? null : loadAccount();
            return acc != null && acc.OpenID == sOpenID ? acc : null;
        }

        private static string newId()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static void init(object activity, string startupParams, bool autoDeliverProduct)
        {
            Debug.Log("SGUtil init: " + startupParams);
            send(INIT_OK, "init ok");
        }

        /// <summary>Signs in the device's guest account, creating it on first use.</summary>
        public static void login(object activity)
        {
            GuestAccount acc = loadAccount();
            if (acc == null)
            {
                acc = new GuestAccount { OpenID = newId(), Token = newId() };
                acc.Account = "guest_" + acc.OpenID.Substring(0, 8);
                acc.Children.Add(new Dictionary<string, string> { { "Name", "Guest" } });
                saveAccount(acc);
                Debug.Log("SGUtil created guest account " + acc.Account);
            }
            if (SignInSeconds > 0f)
            {
                GameObject screen = new GameObject("(sgutil_signin)");
                GameObject.DontDestroyOnLoad(screen);
                SignInScreen s = screen.AddComponent<SignInScreen>();
                s.Due = Time.realtimeSinceStartup + SignInSeconds;
                s.Done = () => signIn(acc);
                return;
            }
            signIn(acc);
        }

        /// <summary>The device's sign-in screen: the guest continues once its time is up.</summary>
        private class SignInScreen : MonoBehaviour
        {
            public float Due;
            public Action Done;

            private void Update()
            {
                if (Time.realtimeSinceStartup < Due) return;
                Destroy(gameObject);
                Done();
            }
        }

        public static void recover(object activity, string token)
        {
            GuestAccount acc = loadAccount();
            if (acc == null || acc.Token != token)
            {
                send(TOKEN_ERROR, "unknown recover token");
                return;
            }
            signIn(acc);
        }

        private static void signIn(GuestAccount acc)
        {
            sOpenID = acc.OpenID;
            sSessionID = newId();
            send(LOGIN_OK, "login ok", new
            {
                acc.OpenID, SessionID = sSessionID, acc.Token, acc.KidIndex, acc.KidFace, acc.Children, acc.Account, acc.Phone
            });
        }

        public static void logout(object activity)
        {
            sOpenID = null;
            sSessionID = null;
            send(LOGOUT_OK, "logout ok");
        }

        public static void getPlayerDetails()
        {
            GuestAccount acc = current();
            if (acc == null)
            {
                send("OnPlayerDetails", new { Code = RESULT_FAIL });
                return;
            }
            send("OnPlayerDetails", new
            {
                Code = RESULT_ITEM,
                Data = new { acc.Account, acc.OpenID, SessionID = sSessionID, acc.Token, acc.Phone, acc.KidIndex, acc.KidFace }
            });
        }

        public static string getChannelName()
        {
            return (string)data["channel"];
        }

        public static string getSubChannelName()
        {
            return (string)data["subChannel"];
        }

        public static void getProductList(string filter)
        {
            send(PRODUCT_LIST, JsonConvert.SerializeObject(new JObject { { "products", data["products"] } }));
        }

        public static void getTreasureList(string filter)
        {
            GuestAccount acc = current();
            if (acc == null)
            {
                send(NO_ACCOUNT, "not signed in");
                return;
            }
            send(TREASURE_LIST, JsonConvert.SerializeObject(new { Name = "unlock", Count = acc.DeliveredOrders.Count }));
        }

        /// <summary>Unpaid (cancelled) unless a test set PayForTests; a paid order waits for GetOrderState.</summary>
        public static void buy(object activity, string productId)
        {
            if (sOpenID == null)
            {
                send(NO_ACCOUNT, "not signed in");
                return;
            }
            if (!PayForTests)
            {
                Debug.Log("SGUtil buy " + productId + ": not paid");
                send(PAY_CANCELLED, "purchase cancelled");
                return;
            }
            sLastOrder = new Order { OrderID = newId(), ProductID = productId, OpenID = sOpenID, State = "paid" };
            sOrders[sLastOrder.OrderID] = sLastOrder;
            send(PAY_OK, "paid");
        }

        /// <summary>
        /// Reports the order with this id (the latest for an empty id, which the game's first poll sends): accepted at
        /// the first query, delivered (and counted for the account) at the next; failed when there is no such order.
        /// </summary>
        public static void getOrderState(string orderId)
        {
            Order order = string.IsNullOrEmpty(orderId) ? sLastOrder : sOrders.TryGetValue(orderId, out Order known) ? known : null;
            if (order == null)
            {
                send("OnOrderState", new { Code = RESULT_ITEM, Data = new { OrderID = orderId, State = "failed", Message = "no such order" } });
                return;
            }
            if (order.State == "paid")
            {
                order.State = "accepted";
            }
            else if (order.State == "accepted")
            {
                order.State = "delivered";
                GuestAccount acc = loadAccount();
                if (acc != null && acc.OpenID == order.OpenID)
                {
                    acc.DeliveredOrders.Add(order.OrderID);
                    saveAccount(acc);
                }
            }
            send("OnOrderState", new { Code = RESULT_ITEM, Data = new { order.OrderID, order.ProductID, order.State, Message = order.State } });
        }

        /// <summary>The signed-in account's delivered orders, as the game server's pay data.</summary>
        public static string getReceipt()
        {
            GuestAccount acc = current();
            return acc == null ? string.Empty : JsonConvert.SerializeObject(new { openid = acc.OpenID, receipt = string.Join(",", acc.DeliveredOrders) });
        }

        public static bool isSupport(string method)
        {
            return method == "logout" || method == "recover";
        }

        public static bool isWechatInstalled(object activity)
        {
            return false;
        }

        public static string getExtMethodList()
        {
            return JsonConvert.SerializeObject(new[]
            {
                new { Name = "changeLanguage", ProtoType = "string lang", Prop = 0 },
                new { Name = "restore", ProtoType = "", Prop = 0 }
            });
        }

        /// <summary>changeLanguage is taken; restore answers later with the delivered orders.</summary>
        public static string runExtMethod(object activity, string name, string args)
        {
            int result = RESULT_OK;
            switch (name)
            {
                case "changeLanguage":
                    break;
                case "restore":
                    GuestAccount acc = current();
                    if (acc != null && acc.DeliveredOrders.Count > 0) send(RESTORE_OK, "restored");
                    else send(NOTHING_RESTORE, "nothing to restore");
                    result = RESULT_ASYNC;
                    break;
                default:
                    result = RESULT_FAIL;
                    break;
            }
            Debug.LogFormat("SGUtil runExtMethod {0}({1}): {2}", name, args, result);
            return JsonConvert.SerializeObject(new { resultCode = result, Cookie = name, Type = "text", Text = string.Empty });
        }

        /// <summary>Hands the picture to the device's share sheet, which is not rebuilt: it reports the file as shared.</summary>
        public static void shareScreen(object activity, string filepath, string title, string content, string kind)
        {
            Debug.LogFormat("SGUtil shareScreen ({0}): {1}", kind, filepath);
            send("OnShareScreen", new { Code = File.Exists(filepath) ? RESULT_OK : RESULT_FAIL, Data = new { File = filepath } });
        }

        public static void exit(object activity, bool silent)
        {
            Application.Quit();
        }

        public static void log(int action, string key, int value, string message)
        {
            Debug.LogFormat("SGUtil log {0} {1}={2} {3}", action, key, value, message);
            send("OnRemoteLog", new { Code = RESULT_OK });
        }

        /// <summary>No remote values are set for this device: the default comes back.</summary>
        public static void getLogValue(string key, int defaultValue)
        {
            send("OnRemoteLogValue", new { Code = RESULT_ITEM, Data = new { Key = key, Value = defaultValue, Msg = string.Empty } });
        }

        public static void logScreen(string uiName)
        {
            Debug.Log("SGUtil logScreen " + uiName);
        }

        public static void logEvent(int id, string category, string action, string label, int value)
        {
            Debug.LogFormat("SGUtil logEvent {0} {1}/{2}/{3} {4}", id, category, action, label, value);
        }

        public static void startGame()
        {
            send("OnStartGame", new { Code = RESULT_OK });
        }

        public static void stopGame()
        {
            send("OnStopGame", new { Code = RESULT_OK });
        }

        public static void notifyFuncRequestResult(string func, string id, string result)
        {
            Debug.LogFormat("SGUtil func request {0} ({1}): {2}", func, id, result);
        }

        public static void wxApiResp(int errCode, string code)
        {
            Debug.LogFormat("SGUtil WeChat auth response {0} {1}", errCode, code);
        }
    }
}
