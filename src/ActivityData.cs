/*
 * Builds one activity record from the server's SGActInfo and a looked flag, parsing its numeric
 * type and picture fields. Title and Content are read through the current SGTextConst.Language
 * each time they are got, so a language change shows without rebuilding the record.
 */
using RENNOTIA;

/// <summary>
/// One activity of the server's actinfo. Title and Content follow SGTextConst.Language when read.
/// </summary>
public class ActivityData
{
    public string ID;
    public EActivity Kind;
    public int PictureNo;
    public string URL;
    public bool LookActivity;

    private SGAnnInfo title;
    private SGAnnInfo info;

    public ActivityData(string id, SGActInfo act, bool looked)
    {
        ID = id;
        title = act.title;
        info = act.info;
        int number;
        // A type that is not an integer gives Kind 0; any integer is cast, so "3" gives
        // (EActivity)3 whether or not EActivity names that value.
        Kind = int.TryParse(act.type, out number) ? (EActivity)number : 0;
        PictureNo = int.TryParse(act.pictype, out number) ? number : 0;
        URL = act.webview;
        LookActivity = looked;
    }

    public string Title { get { return Localize(title); } }
    public string Content { get { return Localize(info); } }
    public string PicTitle { get { return Title; } }
    public string PicContent { get { return Content; } }

    private static string Localize(SGAnnInfo text)
    {
        if (text == null)
            return string.Empty;
        switch (SGTextConst.Language)
        {
            case ESGLanguage.CN:
                return text.zh_cn;
            case ESGLanguage.TW:
                return text.zh_tw;
            // Every language other than CN and TW reads the English text.
            default:
                return text.en;
        }
    }
}
