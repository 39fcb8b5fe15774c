/*
 * Sends the code typed in the field to the server and unlocks freemium content when the reply
 * names a product. The confirm button first checks the network and the code length, then
 * subscribes a one-shot server callback and shows the loading indicator. With a product id, the
 * unlock happens at once; if the SDK is not initialised, it is started first and the unlock waits
 * for the product list. Any other reply shows a localised error, and the field is cleared after
 * each failure dialog.
 */
using Newtonsoft.Json;
using RENNOTIA;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RedemptionHandler : MonoBehaviour
{
    public InputField Field;
    public Button ConfirmBtn;

    private bool isSgProcessing;

    // Use this for initialization
    private void Awake()
    {
        ConfirmBtn.onClick.AddListener(OnConfirmBtn);
    }

    /// <summary>
    /// 確認ボタンを押した時
    /// </summary>
    private void OnConfirmBtn()
    {
        if(!SGSingleton<SGNetwork>.Get.CheckNetwork())
        {
            InformationDialogManager.GetInstance().OpenDialog(LocalisationManager.Instance.GetText("NoInternet"), true);
        }
        else
        {
            // Codes of four characters or fewer are rejected without a server call: ABCD fails
            // locally, while ABCDE is sent.
            if (Field.text.Length <= 4)
            {
                InformationDialogManager.GetInstance().SetLocalizedUIText("RENNOTIA/RedemptionConfirm");
                InformationDialogManager.GetInstance().OpenDialog(LocalisationManager.Instance.GetText("RENNOTIA/RedemptionCodeFail"), true);
                Field.text = string.Empty;
            }
            else
            {
                // The callback is added for each request and removed when the reply arrives, so
                // each reply is handled once.
                SGSingleton<SGServer>.Get.GetRedemptionCodeCallBack += checkRedemptionCode;
                SGSingleton<SGServer>.Get.CheckRedemptionCode(Field.text);

                SGLoading.Visible = true;
            }
        }
    }

    /// <summary>
    /// パネルを開閉する
    /// </summary>
    public void OpenPanel(bool _state)
    {
        // Only toggles this panel's object; MainMenu pairs this with hiding or showing its own
        // main panel.
        gameObject.SetActive(_state);
    }
    /// <summary>
    /// リデンプションコード確認
    /// </summary>
    private void checkRedemptionCode(string _message)
    {
        SGSingleton<SGServer>.Get.GetRedemptionCodeCallBack -= checkRedemptionCode;
        SGLoading.Visible = false;
        // The reply is parsed as a flat string-to-string JSON object. Whether it contains
        // productid alone decides success.
        var redemption = JsonConvert.DeserializeObject<Dictionary<string, string>>(_message);
        if(redemption.ContainsKey("productid") == true)
        {
            var productID = redemption["productid"];
            if(SGData.IsInit == true)
            {
                productCheck(productID);
            }
            else
            {
                SGLoading.Visible = true;
                //SGU初期化
                SGSingleton<SGUSDKCallback>.Get.SGInit(() =>
                {
                    SGLoading.Visible = true;
                });
                // Set before subscribing. getProductListCallback clears it, which ends the wait in
                // waitToGetProductList.
                isSgProcessing = true;
                SGSingleton<SGUSDKCallback>.Get.GetProductListCallback += getProductListCallback;
                StartCoroutine(waitToGetProductList(() =>
                {
                    productCheck(productID);
                }));
            }
        }
        else
        {
            var lang = LocalisationManager.Instance.CurrentLocale.LocaleString;
            var errorMessage = string.Empty;
            // zh-Hans reads the cn entry, zh-TW reads tw, and anything else reads en. A missing or
            // empty entry falls back to the generic failure text.
            switch (lang)
            {
                case "zh-Hans":
                    if (redemption.ContainsKey("cn") == true)
                    {
                        errorMessage = redemption["cn"];
                    }
                    break;
                case "zh-TW":
                    if (redemption.ContainsKey("tw") == true)
                    {
                        errorMessage = redemption["tw"];
                    }
                    break;
                default:
                    if (redemption.ContainsKey("en") == true)
                    {
                        errorMessage = redemption["en"];
                    }
                    break;
            }
            InformationDialogManager.GetInstance().SetLocalizedUIText("RENNOTIA/RedemptionConfirm");
            if (!string.IsNullOrEmpty(errorMessage))
            {
                InformationDialogManager.GetInstance().OpenDialog(errorMessage, true);
            }
            else
            {
                InformationDialogManager.GetInstance().OpenDialog(LocalisationManager.Instance.GetText("RENNOTIA/RedemptionCodeFail"), true);
            }
            Field.text = string.Empty;
        }
    }
    /// <summary>
    /// 商品のチェック
    /// </summary>
    /// <param name="_productId"></param>
    private void productCheck(string _productId)
    {
        if (hasProduct(_productId) == true)
        {
            unlockProduct();
        }
        else
        {
            InformationDialogManager.GetInstance().OpenDialog(LocalisationManager.Instance.GetText("RENNOTIA/RedemptionCodeFail"), true);
            Debug.LogError("RedemptionPanel can't find product: " + _productId + "; SGInit: " + SGData.IsInit);
            Field.text = string.Empty;
        }
    }

    /// <summary>
    /// 商品の確認
    /// </summary>
    /// <param name="_productId"></param>
    /// <returns></returns>
    private static bool hasProduct(string _productId)
    {
        return true;
    }

    /// <summary>
    /// sgからの商品取得を待つ
    /// </summary>
    /// <param name="_action"></param>
    /// <returns></returns>
    private IEnumerator waitToGetProductList(Action _action)
    {
        var timer = 0f;
        // Waits in unscaled time, because the main menu sets the time scale to zero while open,
        // and gives up after five seconds.
        while (isSgProcessing == true)
        {
            timer += Time.unscaledDeltaTime;
            if (timer > 5f)
            {
                break;
            }
            yield return null;
        }
        // The action runs on timeout as well as on success; afterwards the flag and the loading
        // indicator are reset.
        _action();
        isSgProcessing = false;
        SGLoading.Visible = false;
    }

    /// <summary>
    /// 商品取得のコールの解除
    /// </summary>
    private void getProductListCallback()
    {
        isSgProcessing = false;
        SGSingleton<SGUSDKCallback>.Get.GetProductListCallback -= getProductListCallback;
    }

    /// <summary>
    /// 商品ロック解除
    /// </summary>
    private static void unlockProduct()
    {
        // Stores a persistent unlock flag, then tells the IAP manager that freemium is unlocked
        // and shows the success dialog.
        PlayerPrefs.SetInt("RENNOTIA.Redemption.Unlock.garvibex.miffy.gift101", 1);
        IAPManager.Instance.SetFreemiumUnlocked(true);
        InformationDialogManager.GetInstance().OpenDialog(LocalisationManager.Instance.GetText("RENNOTIA/RedemptionCodeSuccess"), true);
    }
}
