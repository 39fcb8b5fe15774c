using System;
using UnityEngine;

namespace RENNOTIA
{
    public class SGMemberInfo
    {
        [SerializeField]
        private string sgId;
        private static string sgID_PlayerPref_Key = "RENNOTIA.MemberData.GarviBexID";

        // 提供給運行時檢查用可以修改的數值
        public string Equiptype;
        public string Channel;

        public SGMemberInfo()
        {
            // 初始化不會改變的數值
            sgId = SGId;

            // 檢測runtime數值
            Equiptype = getEquiptpye();

            Channel = getChannel(Equiptype);

            SGDebugger.Debugger("SGServer Member Info Init, SGid: " + sgId + "; Equiptype: " + Equiptype + "; Channel: " + Channel);
        }

        public string SGId
        {
            get
            {
                return PlayerPrefs.GetString(sgID_PlayerPref_Key, string.Empty);
            }

            set
            {
                PlayerPrefs.SetString(sgID_PlayerPref_Key, value);
            }
        }

        public bool HasSGId
        {
            get
            {
                return !string.IsNullOrEmpty(SGId);
            }
        }

        public void SetSGId(string _sgid)
        {
            SGId = _sgid;
        }

        public void Clear_SGId()
        {
            SGId = string.Empty;
        }

        private string getEquiptpye()
        {
            string source = SystemInfo.operatingSystem;

            if (source.Contains("iOS"))
            {
                return "IOS";
            }
            else if (source.Contains("Android"))
            {
                return "Android";
            }
            else
            {
                return "IOS";
            }
        }

        private string getChannel(string _equiptpye)
        {
            if (_equiptpye == "IOS")
            {
                return "iOS";
            }
            else if (_equiptpye == "Android")
            {
                string subchannel = null;

                if (SGData.IsChinaVersion)
                {
                    try
                    {
                        subchannel = getSubChannel();
                    }
                    catch
                    {
                        Debug.LogError("SGServer can't get Subchannel!");
                    }
                }
                else
                {
                    subchannel = "GOOGLE";
                }

                if (string.IsNullOrEmpty(subchannel))
                {
                    subchannel = "AND";
                }
                return subchannel;
            }
            else
            {
                return "iOS";
            }
        }

        private string getSubChannel()
        {
            string channelName = null;
            
#if UNITY_ANDROID
            SGUInterface suif = new SGUInterfaceAndroid();
            try
            {
                channelName = suif.GetSubChannelName();
            }
            catch
            {
                Debug.LogError("SGServer sg can't get subchannel name.");
            }
#endif
            return channelName;
        }
    }
}
