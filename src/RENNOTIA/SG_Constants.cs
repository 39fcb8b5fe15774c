using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// SDKのAPI
    /// </summary>
    public static class API_SDK
    {
        public const string LoginByToken = "loginbytoken";                                     // トークンでログインするAPI
        public const string MyKid = "my-kid";                                       // 選択しているサブアカウント情報を取得するAPI
        public const string MyAccount = "my-account";                               // アカウント情報を取得するAPI
        public const string ConfirmCode = "confirm-code";                            // メールアドレスを確認するAPI
        public const string ChangePassword = "change-password";                        // パスワードを変更するAPI
        /// <summary>
        /// MainMenu passes its own literal "logout" to SGU.IsSupport rather than this constant, so
        /// change both together.
        /// </summary>
        public const string Logout = "logout";                                       // ログアウトするAPI
        public const string Feedback = "feedback";
        public const string News = "news";    //お知らせ情報を取得する
    }

    /// <summary>
    /// SDK支援API
    /// </summary>
    public static class API_Support
    {
        //ゲームのSDK支援API
        public const string OnNotice = "game-notice";                              // ゲームのお知らせ情報を取得する
    }

    /// <summary>
    /// Gameのサーバー支援API
    /// </summary>
    public static class API_Game
    {
        public const string OnPayOKToU8Order = "deliver-u8order";   //SGU内部支払いのサーバー側支援

        public const string FreeSubscription = "freesubscription"; //無料期間中の保護期間を確認
    }

    public enum ELanguage
    {
        EN = 0,
        CN,
        TW,
    }

    /// <summary>
    /// エラーコード
    /// </summary>
    public static class ESDKErrorCode
    {
        // 30번 이상은 내부 오류
        public const int NotInitYet = 30;						// 초기화가 아직 완료되지 않음
        /// <summary>
        /// Codes are grouped by feature in blocks of a hundred, where the block's first code (101,
        /// 201, 301…) reports success. 30–34 are errors and 8002 is a timeout.
        /// </summary>
        public const int NoAccount = 31;						// 클라이언트 오류 - 계정이 없는데 API를 호출
        public const int DBError = 33;                          // 서버 오류
        public const int ServerClose = 34;                      // 서버가 다운됨

        public const int InitOK = 101;		                    // 초기화 완료
        public const int LoginOK = 201;						// 로그인 성공
        public const int OpenWeChat = 205;                      // When not log in, using WeChat to log in [?]
        public const int DeviceFull = 206;                      // The devices had been bound to the max accounts.
        public const int SignupOK = 301;						// 계정 생성 성공

        public const int ConfirmCodeOK = 310;				    // 이메일 인증 코드 발급 완료

        public const int ChangePasswordOK = 601;				// 패스워드 변경 완료
        public const int ResetPasswordOK = 701;				// 패스워드 리셋 완료
        public const int MyKidOK = 801;						// My Kid 확인 완료
        public const int LoginByTokenOK = 1001;				// Token 로그인 완료
        public const int NoToken = 1002;						// Token 없음
        public const int TokenError = 1003;					// Token 고장남

        public const int PayOK = 1101;						// 결제 완료
        public const int WeChatPayOK = 1120;					// WeChat 결제 완료
        public const int WeChatPayFail = 1126;                // WeChat 결제 실패
        public const int iOSIAPInitOK = 1131;					// iOS IAP 초기화 완료
        public const int iOSPayOK = 1136;						// iOS 결제 서버 확인 완료
        public const int iOSPurchaseFailed = 1139;			// iOS 결제 실패
        public const int iOSNothingRestore = 1140;			// iOS 복원 구매 할것이 없음
        public const int iOSRestoreOK = 1141;					// iOS 복원 구매 성공
        public const int iOSPurchaseCancel = 1143;                   // iOS 결제 Cancel
        public const int AndroidPayOK = 1171;					// Android 결제완료

        public const int SelectKidOK = 1501;					// 서브 계정을 선택 완료
        public const int LogoutOK = 1601;						// 로그 아웃 완료

        public const int MyAccontOK = 1801;						// MyAccont 확인 완료

        public const int UnlockOK = 2401;						// Friend Kit 구매 완료

        public const int GetProductList = 2501;				// 상품 확인 완료
        public const int GetTreasureList = 2601;				// 보물 정보 확인 완료

        public const int ServerUnreachable = 8002;            // 서버 접속 불가 (타임 아웃)
    }

    /// <summary>
    /// ペアレンタルロックの種類
    /// </summary>
    public enum EParentalLockKind
    {
        /// <summary>
        /// Default is 0, the value of an unset field.
        /// </summary>
        Default = 0,
        CloseRestUI = 1,
        PlayRest = 2,
    }

    /// <summary>
    /// ログインアカウントデリゲート
    /// </summary>
    /// <param name="member"></param>
    public delegate void AccountAction(SGMemberInfo member);

    /// <summary>
    /// ダイアログデリゲート
    /// </summary>
    /// <param name="buttonText"></param>
    public delegate void DialogCallback(string buttonText);
}
