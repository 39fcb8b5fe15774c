/*
 * Holds one text in three languages; the hyphenated zh-cn and zh-tw JSON keys bind to the
 * underscored properties.
 */
using Newtonsoft.Json;

namespace RENNOTIA
{
	public class SGAnnInfo
	{
		[JsonProperty("zh-cn")]
		public string zh_cn{get;set;}

		[JsonProperty("zh-tw")]
		public string zh_tw{get;set;}

		public string en{get;set;}

        public override string ToString()
        {
            return string.Format("zh_cn:{0}, zh_TW:{1}, en:{2}",zh_cn,zh_tw,en);
        }
	}
}
