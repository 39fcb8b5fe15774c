using UnityEngine;

/// <summary>
/// フリーペイのチーククラス
/// </summary>
public enum FreePayCheck
{
    /// <summary>
    /// NONE is 0, the value an unset field holds before any check result arrives.
    /// </summary>
    NONE,
    /// <summary>
    /// もらったことがある
    /// </summary>
    ALREADY_RECEIVED,
    /// <summary>
    /// サブスクリプション状態
    /// </summary>
    IN_SUBSCRIPTION_STATE,
    /// <summary>
    /// 成功
    /// </summary>
    SUCCESSFUL,
    /// <summary>
    /// 時刻チーク失敗
    /// </summary>
    TIME_CHECK_FAIL,
    /// <summary>
    /// 不明なエラー
    /// </summary>
    UNKNOW_ERROR
}

/// <summary>
/// 注文状況
/// </summary>
public enum OrderState
{
    /// <summary>
    /// 注文状態にありません
    /// </summary>
    NONE,
    /// <summary>
    /// 通常の注文を受けた
    /// </summary>
    NORMAL,
    /// <summary>
    /// 無料の注文を受けた
    /// </summary>
    FREE
}

/// <summary>
/// 支払いサービスの種類
/// </summary>
public enum SGServer_PaymentService
{
    /// <summary>
    /// Explicit values 0 and 1; keep them fixed when adding services.
    /// </summary>
    PAYSAVE = 0,
    RESTOREDATA = 1,
}

/// <summary>
/// 通信結果のデリゲート
/// </summary>
public delegate void BoolWWWCallback(bool ok, WWW www);
