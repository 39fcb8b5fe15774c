/*
 * Lazily resolves one shared component of type T for each derived type. Get first looks for an
 * existing T in the scene. Only when none is found does it create a new GameObject named after T,
 * add T to it and call OnInit. Visible wraps the instance's active state and calls the OnShow or
 * OnHide hook after changing it, so derived classes react by overriding these hooks.
 */
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// 汎用シングルトンクラス（継承専用）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SGSingleton<T> : MonoBehaviour
        where T : SGSingleton<T>
    {
        // T型の静的メンバを宣言する
        private static T mInstance;

        /// <summary>
        /// Returns the cached instance, or resolves it again when it is missing, since Unity's null
        /// comparison treats a destroyed object as null. Unity's FindObjectOfType skips inactive
        /// objects, so a hidden instance that is no longer cached is not found. OnInit runs only
        /// for an instance created here, never for one found in the scene.
        /// </summary>
        public static T Get
        {
            get
            {
                // mInstanceがNullだったら、以降の分岐処理をする
                if (mInstance == null)
                {
                    // 既存オブジェクト中に存在しないかどうかを検索
                    mInstance = FindObjectOfType(typeof(T)) as T;

                    // mInstance が nullだったら、新規でGameObjectをシーンに追加させる
                    if (mInstance == null)
                    {
                        // GameObjectを生成し、T型のAddComponentをアタッチさせる
                        var singletonObject = new GameObject();

                        // 重複チェック
                        if (mInstance == null)
                        {
                            mInstance = singletonObject.AddComponent<T>();
                        }

                        // GameObjectのクラス名を生成したT型の名前で設定する
                        singletonObject.name = typeof(T).Name;

                        mInstance.OnInit();
                    }
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Reading never creates an instance. Setting true with no instance creates one through
        /// Get, which runs OnInit, and then calls OnShow. Setting false with no instance does
        /// nothing.
        /// </summary>
        public static bool Visible
        {
            get
            {
                return mInstance != null
                    && mInstance.gameObject.activeInHierarchy;
            }
            set
            {
                if (mInstance)
                {
                    mInstance.gameObject.SetActive(value);

                    if (value)
                    {
                        mInstance.OnShow();
                    }
                    else
                    {
                        mInstance.OnHide();
                    }
                }
                else
                {
                    if (value)
                        Get.OnShow();
                }
            }
        }

        /// <summary>
        /// With one argument this resolves to Unity's static Object.Destroy, which removes the
        /// cached component but leaves its GameObject in place.
        /// </summary>
        protected virtual void Destroy()
        {
            if (mInstance)
            {
                Destroy(mInstance);
            }
        }

        /// <summary>
        /// Only On First Time
        /// </summary>
        protected virtual void OnInit() { }

        protected virtual void OnShow() { }

        protected virtual void OnHide() { }
    }
}
