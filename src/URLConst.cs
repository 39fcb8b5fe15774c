using UnityEngine;
/// <summary>
/// URLのスキーム一覧
/// </summary>
public static class URLConst
{
    /// <summary>
    /// Bare scheme names, with no "://" suffix.
    /// </summary>
    public const string BuyMiffy        = "buymiffy";       //動画にある『ゲームを買う』スキーム
    public const string GameRecord      = "gamerecord";     //動画にある『プレイ時間を見る』スキーム
}
