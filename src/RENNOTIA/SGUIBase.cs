/*
 * Generic base for UI panels in which each subclass T has one lazily created instance. Get first
 * looks for a T already in the scene. Otherwise it instantiates a prefab named after T, taken from
 * the resource manager's cache or else from Resources under Prefabs/, and parents it under a
 * shared event system object that survives scene loads. It then fits the CanvasScaler to the
 * screen aspect and runs InitDefaultText, InitComponent and InitData in that order. Visible
 * toggles the object and calls OnShow or OnHide. By default hiding destroys the panel and clears
 * the instance, so the next Get builds a fresh one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class SGUIBase<T> : MonoBehaviour where T : SGUIBase<T>
    {
        /// <summary>
        /// Static fields are per closed generic type, so each subclass keeps its own instance.
        /// </summary>
        private static T mInstance;

        private const string PREFAB_PATH = "Prefabs/";

        //  切换界面时是否销毁
        protected bool DestroyWhenHide = true;

        //  关掉界面时是否停止
        protected bool StopVoicWhenHide = false;

        /// <summary>
        /// Remembers the text id each label first held, so a later InitDefaultText call can
        /// translate again labels whose text was already replaced.
        /// </summary>
        private Dictionary<Text, int> mLabelTextID = new Dictionary<Text, int>();

        #region Properties

        public static T Get
        {
            get
            {
                // The comparison uses Unity's overloaded equality, so an instance whose object was
                // destroyed also counts as missing here.
                if (mInstance == null)
                {
                    mInstance = FindObjectOfType(typeof(T)) as T;
                    if (mInstance == null)
                    {
                        string name = typeof(T).Name;
                        GameObject go = null;
                        if (UISingleton<SGResourceMgr>.Get.DUIPrefab.ContainsKey(name))
                        {
                            go = UISingleton<SGResourceMgr>.Get.DUIPrefab[name];
                        }
                        else
                        {
                            go = Resources.Load<GameObject>(PREFAB_PATH + name);
                        }

                        if (go)
                        {
                            //  使用EventSystem对齐事件
                            GameObject eventSystem = GameObject.Find("SGEventSystem");
                            // Only the first panel built creates the event system, and that same
                            // path runs SGTextConst.InitText once, before any label is translated
                            // in InitDefaultText.
                            if (!eventSystem)
                            {
                                eventSystem = new GameObject("SGEventSystem");
                                eventSystem.layer = 31;
                                eventSystem.AddComponent<EventSystem>();
                                eventSystem.AddComponent<StandaloneInputModule>();
                                // Panels are parented under this object, so they also survive
                                // scene loads.
                                DontDestroyOnLoad(eventSystem);

                                SGTextConst.InitText();
                            }
                            go = Instantiate(go);
                            go.transform.SetParent(eventSystem.transform);
                            go.transform.localPosition = Vector3.zero;
                            go.transform.localScale = Vector3.one;

                            mInstance = go.GetComponent<T>();
                            if (mInstance == null)
                            {
                                // Lets a prefab that lacks the T script still serve as the panel.
                                mInstance = go.AddComponent<T>();
                            }

                            var cs = go.GetComponent<CanvasScaler>();

                            if (cs != null)
                            {
                                // Take a 1920x1080 reference (1.78). A 2340x1080 screen (2.17) is
                                // wider, so height is matched (1); a 1024x768 screen (1.33) is
                                // narrower, so width is matched (0). The 1.0f factor forces float
                                // division.
                                var canvasWidthHeightRatio = cs.referenceResolution.x / cs.referenceResolution.y;
                                var screenWidthHeightRatio = 1.0f * Screen.width / Screen.height;

                                if (canvasWidthHeightRatio < screenWidthHeightRatio)
                                {
                                    cs.matchWidthOrHeight = 1f;
                                }
                                else
                                {
                                    cs.matchWidthOrHeight = 0f;
                                }
                            }

                            go.name = typeof(T).Name;
                            // Labels are translated before InitComponent, so subclasses see
                            // translated text when they wire their components.
                            mInstance.InitDefaultText(go);
                            mInstance.InitComponent();
                            mInstance.InitData();
                        }
                        else
                        {
                            // In this case Get returns null.
                            Debug.Log("There is no prefab " + name);
                        }
                    }
                }

                return mInstance;
            }
        }

        public static bool Visible
        {
            // Reading Visible never creates the panel.
            get { return mInstance != null && mInstance.gameObject.activeInHierarchy; }
            set
            {
                // Setting false with no instance does nothing. Setting true with no instance
                // builds one through Get and calls OnShow without calling SetActive, so the
                // prefab's own active state applies.
                if (mInstance)
                {
                    mInstance.gameObject.SetActive(value);
                    if (value)
                    {
                        mInstance.OnShow();
                    }
                    else
                    {
                        // OnHide runs after the object is deactivated, and with the default
                        // settings it destroys the panel.
                        mInstance.OnHide();
                    }
                }
                else if (value)
                {
                    Get.OnShow();
                }
            }
        }

        public string Name
        {
            get
            {
                return typeof(T).Name;
            }
        }

        #endregion

        #region Methods

        public void Close()
        {
            Visible = false;
        }

        protected virtual void Destroy()
        {
            if (mInstance)
            {
                Destroy(mInstance.gameObject);
            }
            // The field is cleared even when the object is already gone, so Get always rebuilds
            // afterwards.
            mInstance = null;
        }

        #region Actived methods
        protected virtual void OnInit() { }
        protected virtual void OnShow() { }
        /// <summary>
        /// A subclass overriding OnHide must call this base to keep destroy-on-hide.
        /// </summary>
        protected virtual void OnHide()
        {
            if (DestroyWhenHide)
            {
                Destroy();
            }
        }
        #endregion

        public void SetButtonColor(Button btn, Color color)
        {
            ColorBlock cb = btn.colors;
            cb.normalColor = color;
            cb.highlightedColor = color;
            cb.pressedColor = color;
            btn.colors = cb;
        }

        public void SetCallback(Button btn, UnityAction callback)
        {
            if (btn != null)
            {
                btn.onClick.AddListener(callback);
            }
        }

        protected virtual void InitComponent() { }
        protected virtual void InitData() { }
        protected virtual void InitText() { }

        /// <summary>
        /// Walks every Text under obj, including inactive ones. A label seen before is translated
        /// again from its stored id. Otherwise a label whose text parses as an int with a known id
        /// is stored and replaced; for example, "105" becomes SGTextConst.S(105). Non-numeric text
        /// and unknown ids are left as they are.
        /// </summary>
        public void InitDefaultText(GameObject obj)
        {
            Text[] labels = obj.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < labels.Length; i++)
            {
                int id = 0;
                if (mLabelTextID.ContainsKey(labels[i]))
                {
                    labels[i].text = SGTextConst.S(mLabelTextID[labels[i]]);
                }
                else if (!string.IsNullOrEmpty(labels[i].text) && int.TryParse(labels[i].text, out id))
                {
                    if (SGTextConst.HasText(id))
                    {
                        if (!mLabelTextID.ContainsKey(labels[i]))
                        {
                            mLabelTextID.Add(labels[i], id);
                        }
                        labels[i].text = SGTextConst.S(id);
                    }
                }
            }

            // The subclass hook runs last, after default labels are set.
            InitText();
        }

        #endregion
    }
}
