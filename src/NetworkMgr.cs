using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net.NetworkInformation;
public enum VersionMode
{
    QA,
    Stage,
    Release
}
public class NetworkMgr : Singleton<NetworkMgr>
{
    public static string URL
    {
        get
        {
            // Picks the server from SGData.IsChinaVersion on every read, but mHost copies the
            // value only once, when the instance is created.
            if(RENNOTIA.SGData.IsChinaVersion)
            {
                return "https://cn.gameserver.example:21001/";
            }
            return "https://app.gameserver.example/";
        }
    }
    public const VersionMode NowMode = VersionMode.Release;

    private string mHost = URL; //初始值
    // Awake
    void Awake()
    {
        // Keeps this object, and so any pending request coroutines, alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    // Ping Host
    public void Ping(string url, BoolWWWCallback callback)
    {
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(www, callback));
    }

    // 发送命令
    public void Command(string url, BoolWWWCallback callback, WWWForm form = null)
    {
        // With no reachability the request is dropped and the callback is never invoked, so
        // callers must not wait on it.
        if (!CheckNetwork()) return;
        WWW www = null;
        // Without a form the WWW issues a GET; with one, form.data is sent as the POST body.
        if(form == null)
            www = new WWW(mHost + url);
        else
            www = new WWW(mHost + url, form.data);
        StartCoroutine(WaitForRequest(www, callback));
    }
    private IEnumerator WaitForRequest(WWW www, BoolWWWCallback callback)
    {
        yield return www;
        bool retValue = false;
        if (checkResponse(www))
        {
            retValue = true;
        }
        try
        {
            // The callback runs on every completion, and is passed true only when checkResponse
            // passes; its exceptions are logged so that Dispose below still runs.
            if (callback != null) callback(retValue, www);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
        // Disposing right after the callback means neither the WWW nor its text may be used once
        // the callback returns.
        www.Dispose();
    }

    // 取得 本機的IP
    string getIp()
    {
        string ret = string.Empty;
        // The break leaves only the inner loop, so the first IPv4 address of a later Wi-Fi or
        // Ethernet interface overwrites an earlier one; if nothing matches, the result is empty.
        foreach (NetworkInterface netInt in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (netInt.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || netInt.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
            {
                foreach (UnicastIPAddressInformation ip in netInt.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ret = ip.Address.ToString();
                        break;
                    }
                }
            }
        }

        return ret;
    }

    // 是否有連線
    public bool CheckNetwork()
    {
        bool bRetValue = false;
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            bRetValue = true;
        }
        return bRetValue;
    }

    // 檢查是否有 Json Code
    private bool checkResponse(WWW www)
    {
        // Succeeds only when there is no transport error and the body lacks the "{err:" marker;
        // any error string ends in false, whichever branch it matches.
        if (string.IsNullOrEmpty(www.error))
        {
            if (www.text.Contains("{err:"))
            {
                string err = www.text.Substring(6, www.text.Length - 7);
            }
            else
            {
                return true;
            }
            
        }
        else
        {
            if (www.error.Contains("Connection timed out") ||
                www.error.Contains("404 Not Found"))
            {
            }
            else if (www.error.Contains("Failed to connect to") ||
                     www.error.Contains("couldn't connect to host") ||
                     www.error.Contains("Couldn't resolve host"))
            {
            }
            else if (www.error.Contains("java") || 
                     www.error.Contains("parse") ||
                     www.error.Contains("key") ||
                     www.error.Contains("host") ||
                     www.error.Contains("time out") ||
                     www.error.Contains("request") ||
                     www.error.Contains("connect") ||
                     www.error.Contains("Connection") ||
                     www.error == "Empty reply from server"
                )
            {
            }
            else
            {
            }

        }
        return false;
    }

    public void SetHost(string host)
    {
        // Affects only later Command calls; requests already started keep their URL.
        mHost = host;
    }
}
