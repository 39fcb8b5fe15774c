/*
 * Callback contract the SDK calls back into, with one method per kind of outcome. Most methods
 * take an SGUResult code first and the operation's data after it. An implementer must provide
 * every method, including any it ignores.
 */
using UnityEngine;
using SimpleJSON;

namespace RENNOTIA
{
    public interface SGUCallbackEntity
    {
        void OnDebugInfo(string info);
        void OnState(SGUState state);
        // a fast notify
        void OnOrderState(SGUResult resultCode, SGUOrderState order_state);
        void OnInit(SGUResult resultCode);
        void OnLogin(SGUResult resultCode, SGUAccount account);
        void OnLogout(SGUResult resultCode);
        void OnPlayerDetails(SGUResult resultCode, SGUPlayerDetails details);
        void OnProduct(SGUResult resultCode, SGUProduct product);
        void OnPay(SGUResult resultCode);
        void OnPayOrder(SGUResult resultCode, SGUOrder order);
        /// <summary>
        /// The null default for info applies only when the call is made through this interface
        /// type, because C# takes optional-parameter defaults from the static type at the call
        /// site.
        /// </summary>
        void OnTreasureList(string record, SGUCallback.SGUCallbackJSON info = null);
        void OnRemoteLog(SGUResult resultCode);
        void OnRemoteLogValue(SGUResult resultCode, string key, int value, string msg);
        void OnStartGame(SGUResult resultCode);
        void OnStopGame(SGUResult resultCode);
        void OnExtMethod(SGUResult resultCode, SGUExtMethodResult result);
        void OnUnlock();
        void OnShareScreen(SGUResult resultCode, string path);
        void OnExitCancelled();
        void OnFuncRequest(SGUResult resultCode, string func, string id, string arg);
    }
}
