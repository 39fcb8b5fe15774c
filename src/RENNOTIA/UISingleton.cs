/*
 * Generic singleton for components with no prefab. Get returns a T found in the scene, or else
 * creates an empty GameObject named after T with T added and calls OnInit on it. Visible works as
 * in SGUIBase, but OnHide does nothing by default, so hiding keeps the instance.
 */
using UnityEngine;

namespace RENNOTIA
{
    public class UISingleton<T> : MonoBehaviour where T : UISingleton<T>
    {
        private static T mInstance;

        #region Properties

        public static T Get
        {
            get
            {
                if (mInstance == null)
                {
                    // An instance found in the scene skips OnInit, which runs only for objects
                    // created below.
                    mInstance = FindObjectOfType(typeof(T)) as T;
                    if (mInstance == null)
                    {
                        GameObject go = new GameObject();

                        if (mInstance == null)
                        {
                            mInstance = go.AddComponent<T>();
                        }
                        go.name = typeof(T).Name;
                        mInstance.OnInit();
                    }
                }

                return mInstance;
            }
        }

        public static bool Visible
        {
            get { return mInstance != null && mInstance.gameObject.activeInHierarchy; }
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
                else if (value)
                {
                    // With no instance, this builds one and calls OnShow without calling
                    // SetActive; a new GameObject starts active.
                    Get.OnShow();
                }
            }
        }

        #endregion

        #region Methods

        protected virtual void Destroy()
        {
            if (mInstance)
            {
                DestroyObject(mInstance);
            }
        }

        protected virtual void OnInit() { }
        protected virtual void OnShow() { }
        protected virtual void OnHide() { }

        #endregion
    }
}
