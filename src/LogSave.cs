using UnityEngine;

/// <summary>
/// ログセーブの列挙子
/// </summary>
public enum LogSave
{
    /// <summary>
    /// ログインした
    /// </summary>
    LOGIN,
    /// <summary>
    /// インストールした
    /// </summary>
    INSTALL,
    /// <summary>
    /// フリーペイチークをうけた
    /// </summary>
    FREEPAYCHECK,
    /// <summary>
    /// ショップに入った
    /// </summary>
    SHOPCLICK,
    /// <summary>
    /// ショップに滞在している時間
    /// </summary>
    SHOPTIME,
    /// <summary>
    /// ショップから商品を選択した
    /// </summary>
    SHOPITEMCLICK,
    /// <summary>
    /// アクティビティボタンを押した
    /// </summary>
    ACTBTNCLICK,
    /// <summary>
    /// アクティビティで絵を完成させた
    /// </summary>
    ACTDRAWOK,
    /// <summary>
    /// アクティビティで作った絵をダウンロードした
    /// </summary>
    ACTDRAWDOWNLOAD,
    /// <summary>
    /// アクティビティに入った
    /// </summary>
    ACTENTER,
    /// <summary>
    /// アクティビティに滞在している時間
    /// </summary>
    ACTTIME,
    /// <summary>
    /// 広告ボタンをクリックした
    /// </summary>
    ADClick,
    /// <summary>
    /// ペアレントセンターをクリックした
    /// </summary>
    ParentCenterClick,
    /// <summary>
    /// シェアをクリックした
    /// </summary>
    ShareClick,
};
