/*
 * Keeps a static table of UI strings keyed by integer ID, each with Traditional Chinese,
 * Simplified Chinese and English text. InitText must run first: it fills the table through
 * AddString and, if no language has been chosen, derives one from the device's system language. S
 * looks up an ID and picks a field by language, and AfterTime builds a relative-age phrase, such
 * as a count of minutes ago, from those same strings. The table and the language are static, so
 * every caller shares them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

namespace RENNOTIA
{
#region  TTextConst
/// <summary>
/// One table entry: the ID and its text in each of the three languages; S reads exactly one of TW,
/// CN or EN depending on the selected language.
/// </summary>
public class TTextConst
{
	/// <summary>
	/// Equal to the dictionary key, since AddString builds the entry with the same id it stores it
	/// under.
	/// </summary>
	public int ID;
	/// <summary>
	/// These initializers are always overwritten by the constructor; through AddString, CN and EN
	/// end up empty only when TW is empty too, because empty ones are replaced by TW.
	/// </summary>
	public string TW = string.Empty;
	public string CN = string.Empty;
	public string EN = string.Empty;

	public TTextConst(int id, string tw, string cn, string en)
	{
		ID = id;
		TW = tw;
		CN = cn;
		EN = en;
	}
}
#endregion
public static class SGTextConst
{
    /// <summary>
    /// Native function bound through the "__Internal" library name, which in Unity refers to code
    /// linked statically into the player, as on iOS.
    /// </summary>
    [DllImport("__Internal")]
    static extern string CurIOSLang();

    #region AddString
    /// <summary>
    /// Registers or replaces one entry. The CN and EN texts default to empty and are then filled
    /// from TW, so AddString(5, "x") stores "x" in all three languages; a later call with the same
    /// id wins.
    /// </summary>
    static void AddString(int id, string textTW, string textCN = "", string textEN = "")
	{
		// string.Empty equals the "" default, so an omitted argument and an explicit empty string
		// both fall back to TW.
		if (textCN == string.Empty)
		{
			textCN = textTW;
		}
		if (textEN == string.Empty)
		{
			textEN = textTW;
		}

		TTextConst t = new TTextConst(id, textTW, textCN, textEN);
		// Overwriting instead of calling Add alone keeps a repeated ID or a second InitText call
		// from throwing ArgumentException; the last text registered for an ID is the one kept.
		if (gameText.ContainsKey(id))
		{
			gameText[id] = t;
		}
		else
		{
			gameText.Add(id, t);
		}
	}
	#endregion

	#region InitText
	/// <summary>
	/// Fills the table, then picks a language only if none is set yet. Until it runs the table is
	/// empty and S returns each ID as digits, e.g. S(1001) gives "1001".
	/// </summary>
	public static void InitText()
    {
		//UIUserCenter
		AddString(1001, "護眼休息", "护眼休息", "Screen Time");
		AddString(1002, "我的帳號", "我的帐号", "My Account");
		AddString(1003, "消息中心", "消息中心", "News");
		AddString(1004, "幫助反饋", "帮助反馈", "Help");
		AddString(1005, "關於我們", "关于我们", "About Us");
        AddString(1006,  "確定退出家長中心嗎？",  "确定退出家长中心吗？", "Are you sure you want to leave the parent center?");
        AddString(1007,  "請輸入以下數字", "请输入以下数字", "Please Enter Numbers Below");
        //PageProtected
        AddString(1101, "時間控制", "时间控制", "Time Control");
        AddString(1102, "休息提醒", "休息提醒", "Alarm Setting");
        AddString(1103, "每天一樣", "每天一样", "Every Day");
        AddString(1104, "每天分開設定", "每天分开设定", "Separately");
        AddString(1105, "週一至週日", "周一至周日", "Monday to Sunday");
        AddString(1106, "工作日", "工作日", "Work Day");
        AddString(1107, "週末", "周末", "Weekend");
        AddString(1108, "●每次使用時長", "●每次使用时长", "● Playing Time");
		AddString(1109, "●每次休息時長", "●每次休息时长", "● Resting Time");
		// 1110 and 1111 carry a {0} composite-format placeholder, so their text suits
		// string.Format with a count, e.g. string.Format(S(1110), 15) gives "15mins" in English.
		AddString(1110, "{0}分鐘", "{0}分钟", "{0}mins");
		AddString(1111, "{0}小時", "{0}小时", "{0}hour");
        AddString(1112,  "家長中心",  "家长中心", "Parent Center");
        AddString(1113,  "點我關閉休息模式",  "点我关闭休息模式", "Close the rest mode");
        AddString(1114,  "還剩下",  "还剩下", "Remaining");
        AddString(1115,  "點我關閉睡眠模式",  "点我关闭睡眠模式", "Close the sleeping mode");
        AddString(1116,  "不限",  "不限", "Unlimited");
        // 1121 to 1127 run Monday to Sunday in order, so 1120 plus a Monday-based day number gives
        // its label, e.g. 1123 is Wednesday.
        AddString(1121,  "週一",  "周一", "Mon");
		AddString(1122,  "週二",  "周二", "Tue");
		AddString(1123,  "週三",  "周三", "Wed");
		AddString(1124,  "週四",  "周四", "Thu");
		AddString(1125,  "週五",  "周五", "Fri");
		AddString(1126,  "週六",  "周六", "Sat");
		AddString(1127,  "週日",  "周日", "Sun");
		AddString(1128,  "請先開啟設置開關",  "请先开启设置开关", "Please turn on the setting switch first");
        //UserCenter
        AddString(1201,  "●夜間休息",  "●夜间休息", "● Rest at Night");
        AddString(1202,  "(請給孩子設置合理的休息時間)",  "(请给孩子设置合理的休息时间)", "(Please set a resting period for children.)");
        AddString(1203,  "睡眠時段",  "睡眠时段", "Sleeping Period");
        AddString(1204, "●寶寶鬧鐘", "●宝宝闹钟", "● Alarm Clock");
        AddString(1205, "(註冊用戶專用，幫您提醒在玩遊戲的寶寶按時吃飯/午休/刷牙)", "(注册用户专用，帮您提醒在玩游戏的宝宝按时吃饭/午休/刷牙)", "(For registered users only. To remind your baby's Eating Time, Lunch Break and Brushing Teeth during game time.)");
        AddString(1206, "刷牙提醒", "刷牙提醒", "Brushing Reminder");
        AddString(1207, "吃飯提醒", "吃饭提醒", "Meal Reminder");
        AddString(1208,  "午休提醒",  "午休提醒", "Lunch Break Reminder");
        //PageLimit
        AddString(1211,  "夜間休息已關閉",  "夜间休息已关闭", "Rest at night is closed");
        AddString(1212,  "夜間休息已打開",  "夜间休息已打开", "Rest at night is open");
        AddString(1213,  "寶寶鬧鐘已關閉",  "宝宝闹钟已关闭", "Baby alarm turned off");
        AddString(1214,  "寶寶鬧鐘已打開",  "宝宝闹钟已打开", "Baby alarm turned on");
        AddString(1215,  "該刷牙囉",  "该刷牙啰", "The brushing");
        AddString(1216,  "該吃飯囉",  "该吃饭啰", "The meal");
        AddString(1217,  "該午休囉",  "该午休啰", "The lunch break");
        //UserCenter
        AddString(1301,  "帳號資訊",  "帐号资讯", "Account Info");
        AddString(1302,  "寶寶資料",  "宝宝资料", "Child's Info");
        AddString(1303,  "綁定手機帳號",  "绑定手机帐号", "Connect Using Phone Number");
        AddString(1304,  "請輸入手機號碼",  "请输入手机号码", "Enter Phone Number");
        AddString(1305,  "請輸短信驗證碼",  "请输短信验证码", "Enter SMS Code");
        AddString(1306,  "發送簡訊",  "发送短信", "Send SMS");
        AddString(1307,  "請輸入密碼 (長度>5)",  "请输入密码 (长度>5)", "Enter Password (Length > 5)");
        AddString(1308,  "綁定會員資料",  "绑定会员资料", "OK");
        AddString(1309,  "其他帳號綁定",  "其他帐号绑定", "Connect Using Other Accounts");
        AddString(1310,  "綁定FB",  "绑定脸书", "Connect Using Facebook");
        AddString(1311,  "綁定微信",  "绑定微信", "Connect Using WeChat");
        AddString(1312,  "密碼變更",  "密码变更", "Change Password");
        AddString(1313,  "請輸入舊密碼",  "请输入旧密码", "Enter Old Password");
        AddString(1314,  "請輸入新密碼 (長度>5)",  "请输入新密码 (长度>5)", "Enter New Password (Length > 5)");
        AddString(1315,  "請確認密碼",  "请确认密码", "Confirm Password");
        AddString(1316,  "確定變更密碼",  "确定变更密码", "Change Password");
        AddString(1317,  "帳號登出",  "帐号登出", "Logout");
        AddString(1319,  "帳號登出?",  "帐号登出?", "Logout?");
        AddString(1331,  "驗證碼過期。請重新發送驗證碼。",  "验证码过期。请重新发送验证码。", "Verification code expired. Please send it again.");
        AddString(1332,  "請輸入手機驗證碼",  "请输入手机验证码", "Enter Mobile Phone Verification Code.");
        AddString(1333,  "會員資料更新完成",  "会员资料更新完成", "Membership information has been updated.");
        AddString(1334,  "請確認密碼",  "请确认密码", "Confirm Password");
        AddString(1335,  "新密碼已經設定，下次登錄系統請使用新密碼",  "新密码已经设定，下次登录系统请使用新密码", "The new password has been set. Please use your new password when logging in next time.");
        AddString(1336,  "已綁定",  "已绑定", "Linked");
        AddString(1337,  "成功綁定 FB 帳號",  "成功绑定脸书帐号", "Facebook connected success.");
        AddString(1338,  "成功綁定微信帳號",  "成功绑定微信帐号", "WeChat connected success.");
        AddString(1339,  "綁定手機號碼後才能更改密碼",  "绑定手机号码后才能更改密码", "Please connect phone number first.");
        AddString(1340,  "※選擇一種方式綁定帳戶，填入資料後，可同步到其他Üoo相關產品。",  "※选择一种方式绑定帐户，填入资料后，可同步到其他Üoo相关产品。", "※ Choose a way to connect. You can synchronize to other Galledex related products.");
        //UIAccountKid
        AddString(1401,  "請選擇兒童頭像",  "请选择儿童头像", "Select Image");
        AddString(1402,  "暱稱",  "昵称", "Name");
        AddString(1403,  "請輸入孩童暱稱",  "请输入儿童昵称", "Enter Child’s First Name");
        AddString(1404,  "性别",  "性别", "Sex");
        AddString(1405,  "男",  "男", "Boy");
        AddString(1406,  "女",  "女", "Girl");
        AddString(1407,  "生日",  "生日", "Birthday");
        AddString(1408,  "請輸入孩童生日",  "请输入儿童生日", "Enter Child’s Birthday");
        AddString(1409,  "儲存",  "储存", "Save");
        AddString(1421,  "請依序新增孩童資料",  "请依序增加儿童资料", "Please add child's information in order.");
        AddString(1422,  "更新並選擇這個小孩進行遊戲?",  "更新并选择这个小孩进行游戏?", "Would you like to update and select this kid play game?");
        AddString(1423,  "選擇這個小孩進行遊戲?",  "选择这个小孩进行游戏?", "Would you like to select this kid play game?");
        //PageNews
        AddString(1501,  string.Empty, string.Empty, string.Empty);
        //PageHelp
        AddString(1601,  "常見問題",  "常见问题", "FAQs");
        // From 1602 the help text alternates a question with numbered answers: 1602 then 1603 and
        // 1604, 1605 then 1606 and 1607, and so on through 1613.
        AddString(1602,  "遊戲裡角色講話沒有聲音？",  "游戏里角色讲话没有声音？", "If you cannot hear the characters in the game:");
        AddString(1603,  "1.請先登入應用程式查看目前版本是否為最新版本。",  "1.请先登入应用程式查看目前版本是否为最新版本。", "1.Please log into the app and check to see if it’s the latest version.");
        AddString(1604,  "2.如果已經是最新版本，建議請將遊戲整個關閉後再重新打開試試。",  "2.如果已经是最新版本，建议请将游戏整个关闭后再重新打开试试。", "2.If it’s the latest version, please try quitting the app and restarting it.");
        AddString(1605,  "遊戲黑屏閃退怎麼辦？",  "游戏黑屏闪退怎么办？", "If you see a black screen or the app crashes:");
        AddString(1606,  "1.若使用安卓設備：可能同時間開啟了太多應用程式，請先退出其他應用程式，或者重新啟動應用程式。",  "1.若使用安卓设备：可能同时间开启了太多应用程式，请先退出其他应用程式，或者重新启动应用程式。", "1.For Android devices, please check to see if you have multiple apps running in the background. If so, please try quitting other apps or restarting your Peep app.");
        AddString(1607,  "2.若使用蘋果設備：請登入蘋果商店，更新遊戲最新版本或者是重新下載。",  "2.若使用苹果设备：请登入苹果商店，更新游戏最新版本或者是重新下载。", "2.For IOS devices, please go to App Store and update your app to the latest version or re-download/reinstall it.");
        AddString(1608,  "動畫無法播放？",  "动画无法播放？", "If the video cannot play:");
        AddString(1609,  "1.請先確保您的設備正常連接WiFi或是否連接網路。",  "1.请先确保您的设备正常连接WiFi或流量网路。", "1.Please make sure you have a working data connection (connected to Wi-Fi or the cellular data is on).");
        AddString(1610,  "2.部分影片內容在服務器繁忙狀態下會出現無法播放的情況，建議請稍候一段時間再進行連線。",  "2.部分影片内容在服务器繁忙状态下会出现无法播放的情况，建议请稍候一段时间再进行连线。", "2.Some of the video content will not play stably when the server is busy, please wait for a moment and try again.");
        AddString(1611,  "手機無法使用驗證碼？",  "手机无法使用验证码？", "If you cannot use the verification code:");
        AddString(1612,  "1.請確定手機是否有設定拒收廣告等驗證碼設定。",  "1.请确定手机是否有设定拒收广告等验证码设定。", "1.Please check the settings of your phone to see if your device has been set to reject ads/verification messages.");
        AddString(1613,  "2.請確保手機信號是否可以正常接收短訊。",  "2.请确保手机信号是否可以正常接收短讯。", "2.Please make sure your device has stable signal to receive text messages.");
        //PageHelp
        AddString(1701,  "意見反饋",  "意见反馈", "Feedback");
        AddString(1702,  "您所遇到的問題",  "您所遇到的问题", "Please share with us the problems you’ve encountered:");
        AddString(1703,  "遊戲很卡",  "游戏很卡", "The app often got frozen.");
        AddString(1704,  "沒有聲音",  "没有声音", "There was no sound.");
        AddString(1705,  "不能播放動畫",  "不能播放动画", "The video could not play.");
        AddString(1706,  "黑屏閃退",  "黑屏闪退", "Black screen or the app crashed.");
        AddString(1707,  "下載失敗",  "下载失败", "Downloading failed.");
        AddString(1708,  "其它",  "其它", "Other issues.");
        AddString(1709,  "進行提交",  "进行提交", "Submit");
        AddString(1710,  "請輸入您的建議",  "请输入您的建议", "Please enter your suggestion");
        AddString(1711,  "請填寫您的信箱，方便我們與您取得聯繫",  "请填写您的邮箱，方便我们与您取得联系", "Please fill in your email so that we can contact you");
        AddString(1712,  "請選擇您遇到的問題！",  "请选择您遇到的问题！", "Please select the problem you are experiencing!");
        AddString(1713,  "您的操作過於頻繁，請稍後再試！",  "您的操作过于频繁，请稍后再试！", "Your operation is too frequent. Please try again later!");
        AddString(1714,  "您的建議已成功提交，感謝您的支持！",  "您的建议已成功提交，感谢您的支持！", "Your suggestion has been submitted successfully. Thank you for your support!");
        AddString(1715,  "請填寫您要反饋的內容！",  "请填写您要反馈的内容！", "Please fill in the content you want to feedback!");
        //PageAbout
        AddString(1801,  "聯繫方式",  "联系方式", "Contact Info");
        AddString(1802,  "版本號 : ",  "版本号 : ", "Version : ");
        AddString(1803,  "FB 粉絲專頁",  "脸书粉丝专页", "Facebook Fans Page");
        AddString(1804,  "關注 Üoo微信公眾號\n微信搜尋welrelia",  "关注 Galledex\n微信搜寻welrelia", "Follow Galledex\n Searching welrelia on WeChat");
        AddString(1901,  "Galledex",  "Galledex", "Galledex");
        AddString(1902,  "關於Üoo",  "关于Üoo", "About Galledex");
        AddString(1903,  "Galledex 是一個以孩子為中心的內容品牌。",  "Galledex 是一个以孩子为中心的内容品牌。", "Galledex is about kids having fun, being smart, and learning interesting things.");
        //AccountArea
        AddString(2001,  "台灣+886",  "台湾+886", "TW+886");
        AddString(2002,  "香港+852",  "香港+852", "HK+852");
        AddString(2003,  "澳門+853",  "澳门+853", "MO+853");
        AddString(2004,  "馬來西亞+60",  "马来西亚+60", "MY+60");
        AddString(2005,  "澳大利亞+61",  "澳大利亚+61", "AU+61");
        AddString(2006,  "新加坡+65",  "新加坡+65", "SG+65");
        AddString(2007,  "日本+81",  "日本+81", "JP+81");
        AddString(2008,  "韓國+82",  "韩国+82", "KR+82");
        AddString(2009,  "中國+86",  "中国+86", "CN+86");
        AddString(2010,  "美加+1",  "美加+1", "US/CA+1");
        AddString(2101,  "台灣手機號碼第一位 0 不需要輸入。",  "台湾手机号码第一位 0 不需要输入。", "Don’t have to input the number 0 at first digital.");
        AddString(2102,  "請先確認電話號碼。",  "请先确认电话号码。", "Please confirm mobile number.");
        AddString(2103,  "確定",  "确定", "OK");
        AddString(2104,  "取消",  "取消", "Cancel");
        // 2105 to 2110 are time units and 2111 a suffix; AfterTime joins number, unit and suffix
        // with no separator, so the English suffix's leading space gives "3minute(s) ago".
        AddString(2105,  "秒",  "秒", "second(s)");
        AddString(2106,  "分",  "分", "minute(s)");
        AddString(2107,  "小時",  "小时", "hour(s)");
        AddString(2108,  "天",  "天", "day(s)");
        AddString(2109,  "月",  "月", "month(s)");
        AddString(2110,  "年",  "年", "year(s)");
        AddString(2111,  "前",  "前", " ago");
        AddString(2112,  "很久以前",  "很久以前", "long time ago");
        AddString(2113,  "和",  "和", "and");
        // 2120 plus a digit gives that digit's word, e.g. 2127 is seven.
        AddString(2120,  "零",  "零", "Zero");
        AddString(2121,  "一",  "一", "One");
        AddString(2122,  "二",  "二", "Two");
        AddString(2123,  "三",  "三", "Three");
        AddString(2124,  "四",  "四", "Four");
        AddString(2125,  "五",  "五", "Five");
        AddString(2126,  "六",  "六", "Six");
        AddString(2127,  "七",  "七", "Seven");
        AddString(2128,  "八",  "八", "Eight");
        AddString(2129,  "九",  "九", "Nine");
        // 2130 plus a month number from 1 to 12 gives the month name, e.g. 2130 + 9 = 2139,
        // September.
        AddString(2131,  "一月",  "一月", "January");
        AddString(2132,  "二月",  "二月", "February");
        AddString(2133,  "三月",  "三月", "March");
        AddString(2134,  "四月",  "四月", "April");
        AddString(2135,  "五月",  "五月", "May");
        AddString(2136,  "六月",  "六月", "June");
        AddString(2137,  "七月",  "七月", "July");
        AddString(2138,  "八月",  "八月", "August");
        AddString(2139,  "九月",  "九月", "September");
        AddString(2140,  "十月",  "十月", "October");
        AddString(2141,  "十一月",  "十一月", "November");
        AddString(2142,  "十二月",  "十二月", "December");

		AddString(2401,  "微信聊天",  "微信聊天", "WeChat");
		AddString(2402,  "微信朋友圈",  "微信朋友圈", "Moments");
		AddString(2403,  "微信收藏",  "微信收藏", "Favorite");
        AddString(2404, "FB分享",     "FB分享",    "Facebook");
		AddString(2405,  "分享圖片",  "分享图片", "Tap to share");

        AddString(2501,  "全部解鎖",  "全部解锁", "Unlock All");
        AddString(2502,  "恢復購買", "恢复购买", "Restore Purchase");
        AddString(2503, "恢復購買成功", "恢复购买成功", "Restore purchase completed");
        AddString(2504, "購買已取消",		"购买已取消", "Purchase cancel");
        AddString(2505, "恢復購買失敗，請檢查賬號是否已購買過商品",	"恢复购买失败，请检查账号是否已购买过商品", "Unable to restore in-app purchases!");
		AddString(2506,  "是否恢復購買？", "是否恢复购买？", "Do you want to restore your purchase?" );


		AddString(3000, "圖片儲存成功，點擊畫面後返回。",	"图片储存成功，点击画面后返回。", "The picture is stored successfully, click the screen to return.");
		AddString(4000, "更多\n應用",	"更多\n应用", "More\nApps");
		AddString(9000, "需要網絡連接。", "需要网络连接。", "This functionality requires internet.");


		// Detection happens only while the language is still None, so a value set through Language
		// before InitText, or a language already chosen by an earlier InitText call, is kept.
		if (mLanguage == ESGLanguage.None)
		{
			// Traditional Chinese maps to TW, generic and Simplified Chinese to CN, and every
			// other system language, for example Japanese, to EN.
			switch (GetSystemLanguage())
			{
			case SystemLanguage.ChineseTraditional:
				mLanguage = ESGLanguage.TW;
				break;
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
				mLanguage = ESGLanguage.CN;
				break;
			default:
				mLanguage = ESGLanguage.EN;
				break;
			}
		}
	}
	#endregion

	/// <summary>
	/// Turns the time elapsed since a past moment into a coarse phrase using the largest fitting
	/// unit, counting whole minutes and truncating each quotient.
	/// </summary>
	public static string AfterTime(System.DateTime time)
	{
		// The tick difference becomes seconds, is divided by 60 and cast to int, which truncates
		// toward zero: 150 seconds give 2 minutes, 59 seconds give 0.
		int amount = (int)(new System.TimeSpan(System.DateTime.Now.Ticks - time.Ticks).TotalSeconds / 60);
		// Under a minute, or a time in the future giving a negative count, is shown as 1 minute.
		if (amount <= 0)
		{
			amount = 1;
		}

		int temp = 0;
		// Thresholds in minutes: below 60 shows minutes, below 1440 hours, below 43200 days, below
		// 525600 months, else years. E.g. 3000 minutes is at least 1440 but under 43200, so 3000 /
		// 1440 = 2 days.
		if (amount < 60)
		{
			return amount.ToString() + S(2106) + S(2111);
		}
		else if (amount < 60 * 24)
		{
			temp = amount / 60;
            return temp.ToString() + S(2107) + S(2111);
		}
		else if (amount < 60 * 24 * 30)
		{
			temp = amount / (60 * 24);
            return temp.ToString() + S(2108) + S(2111);
		}
		else if (amount < 60 * 24 * 365)
		{
			// A month counts as 30 days: 86400 minutes (60 days) divided by 43200 give 2 months.
			temp = amount / (60 * 24 * 30);
            return temp.ToString() + S(2109) + S(2111);
		}
		else
		{
			// A year counts as 365 days; 600000 minutes give 600000 / 525600 = 1 year.
			temp = amount / (60 * 24 * 365);
            return temp.ToString() + S(2110) + S(2111);
		}
	}

	#region Language

	/// <summary>
	/// Thin wrapper over Application.systemLanguage; InitText reads it only when no language is
	/// set.
	/// </summary>
	public static SystemLanguage GetSystemLanguage()
	{
		return Application.systemLanguage;
	}

	/// <summary>
	/// None until InitText detects a language or the Language setter assigns one; S treats None
	/// like EN.
	/// </summary>
	static ESGLanguage mLanguage = ESGLanguage.None;
	/// <summary>
	/// The setter accepts any value without checks and takes effect on the next S call, since S
	/// reads the field each time.
	/// </summary>
	public static ESGLanguage Language
	{
		get
		{
			return mLanguage;
		}
		set
		{
			mLanguage = value;
		}
	}

	#endregion

	/// <summary>
	/// Created empty by its initializer, so S and HasText work before InitText, just without any
	/// hits.
	/// </summary>
	static Dictionary<int, TTextConst> gameText = new Dictionary<int, TTextConst>();
	
	/// <summary>
	/// Lets callers tell a registered ID from a miss, which S alone cannot show because a miss
	/// returns the ID's digits.
	/// </summary>
	public static bool HasText(int id)
	{
		return gameText.ContainsKey(id);
	}
	#region S(int index)
	/// <summary>
	/// Looks up the entry and returns CN or TW for those languages, EN for every other value
	/// including None.
	/// </summary>
	public static string S(int index)
	{
		if (gameText.ContainsKey(index))
		{
			switch (mLanguage)
			{
			case ESGLanguage.CN:
				return gameText[index].CN;
			case ESGLanguage.TW:
				return gameText[index].TW;
			default:
				return gameText[index].EN;
			}
		}
		// A missing ID never throws; it returns its own number as text, e.g. S(42) gives "42".
		return index.ToString();
	}
	#endregion
}
}
