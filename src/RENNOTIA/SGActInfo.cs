/*
 * Plain serializable record: an activity's localized title and info text plus three string
 * settings.
 */
using Newtonsoft.Json;

namespace RENNOTIA
{
    public class SGActInfo
    {
        public SGAnnInfo title { get; set; }

        public SGAnnInfo info { get; set; }

        public string type { get; set; }

        public string pictype { get; set; }

        public string webview { get; set; }
    }
}
