/*
 * Version response data. GetActInfo wraps actinfo and actid into an SGActContent and returns null
 * unless both are set.
 */
using System;
using Newtonsoft.Json;

namespace RENNOTIA
{
	public class SGVersionData
	{
		public string annver{get;set;}

        public string[] actver{get;set;}

        public SGAnnInfo annInfo { get; set; }

        public System.Object actinfo { get; set; }

        public string[] actid { get; set; }

        public SGActContent GetActInfo()
        {
            SGActContent actInfo=null;
            if(actinfo != null && actid != null)
            {
                actInfo = new SGActContent(actinfo, actid);
            }
            return actInfo;
        }
	}

    public class SGActContent
    {
        public SGActContent(System.Object _actinfo, string[] _actid)
        {
            // actinfo is kept as the text of its ToString, so its content depends on the runtime
            // type of the object passed in.
            this.actinfo = _actinfo.ToString();
            this.actid = _actid;
        }

        public string actinfo { get; set; }

        public string[] actid { get; set; }
    }
}
