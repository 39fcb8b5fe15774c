/*
 * Builds and stores play-time log records for upload. GetDictionary makes a one-time record from
 * member info plus optional key/value pairs. SGServer_OldLogs_Saved groups timestamps by local
 * day, persists them as JSON in PlayerPrefs and flattens them for sending. CheckUnSendLogs
 * overwrites the in-memory list, so it has to run before SaveTime or the added times are lost.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace RENNOTIA
{
    public class SGServer_LogData
    {
        //sgid
        public string sgid;

        //設備類型
        public string equiptype;

        //設備號
        public string deviceid;

        //channel
        public string channel;

        //save time 記錄時間
        public List<string> savetime = new List<string>();

        public SGServer_LogData(SGMemberInfo _info, List<string> _savetime)
        {
            sgid = _info.SGId;
            equiptype = _info.Equiptype;
            // savetime becomes the caller's list itself, so later changes to that list show up
            // here.
            savetime = _savetime;
            channel = _info.Channel;
        }

		public static Dictionary<string, object> GetDictionary(SGMemberInfo _info, string _time, string[] _data = null)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("sgid", _info.SGId);
            dic.Add("equiptype", _info.Equiptype);
			dic.Add("channel", _info.Channel);
            List<string> timeList = new List<string>();
            timeList.Add(_time);
            dic.Add("savetime", timeList);

            // _data is read as alternating key and value: {"a","1","b",null,"c"} adds a=1, skips b
            // because its value is null, and drops the unpaired trailing "c". A key already
            // present, such as "sgid", makes Dictionary.Add throw.
            if (_data != null && _data.Length > 1)
            {
                for (int i = 0; i < _data.Length - 1; i += 2)
                {
                    if (_data[i+1] != null)
                    {
                        dic.Add(_data[i], _data[i + 1]);
                    }
                }
            }

            return dic;
		}
    }

    public class SGServer_OldLogs_Saved
    {
        public List<Old_Log> logs = new List<Old_Log>();

        private string logSave_Key = "RENNOTIA.MemberData.LogSave";

        /// <summary>
        /// Appends the time to today's entry if one exists, otherwise starts a new Old_Log for
        /// today; tempTime is nulled to mark it as placed.
        /// </summary>
        public void SaveTime(string _time)
        {
            string tempTime = _time;

            int todayDate = getDate();

            if(logs.Count > 0)
            {
                foreach(Old_Log log in logs)
                {
                    if(log.Date == todayDate)
                    {
                        log.Times.Add(tempTime);
                        tempTime = null;
                        break;
                    }
                }
            }

            if(tempTime != null)
            {
                logs.Add(new Old_Log(todayDate, tempTime));
            }
        }

        /// <summary>
        /// Replaces logs with the persisted list, discarding anything added in memory before; when
        /// nothing is stored it returns false and leaves logs untouched.
        /// </summary>
        public bool CheckUnSendLogs()
        {
            string saveTime = PlayerPrefs.GetString(logSave_Key, string.Empty);
            if (!string.IsNullOrEmpty(saveTime))
            {
                logs = JsonConvert.DeserializeObject<List<Old_Log>>(saveTime);
                return true;
            }
            return false;
        }

        public void SaveToPlayerPref()
        {
            string sstring = JsonConvert.SerializeObject(logs);
            PlayerPrefs.SetString(logSave_Key, sstring);
        }

        /// <summary>
        /// Flattens every day's times in list order; returns null rather than an empty list when
        /// there are no logs.
        /// </summary>
        public List<string> GetAllTime()
        {
            if(logs.Count > 0)
            {
                List<string> tempList = new List<string>();
                foreach(Old_Log log in logs)
                {
                    for(int i = 0; i < log.Times.Count; i++)
                    {
                        tempList.Add(log.Times[i]);
                    }
                }
                return tempList;
            }
            return null;
        }

        public void CleanOldLogs()
        {
            logs.Clear();
            // An empty string rather than a deleted key, so CheckUnSendLogs then reports nothing
            // pending.
            PlayerPrefs.SetString(logSave_Key, string.Empty);
        }

        private int getDate()
        {
            // Local date as an eight-digit year-month-day integer, used as the grouping key in
            // SaveTime.
            string date = DateTime.Now.ToString("yyyyMMdd");
            return int.Parse(date);
        }
    }

    public class Old_Log
    {
        public int Date;
        public List<string> Times = new List<string>();

        public Old_Log(int _date, string _time)
        {
            this.Date = _date;
            this.Times.Add(_time);
        }
    }
}
