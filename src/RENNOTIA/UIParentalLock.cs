/*
 * Parental gate panel with ten number buttons, whose digit order is shuffled and whose question
 * names the first three shuffled digits. Unlock records a kind and an action, then shows the
 * panel. Each tap disables and tints its button and, after a short real-time delay, is compared
 * with the next expected digit. Three correct taps hide the panel and then either show the user
 * center (PlayRest kind) or run the stored action. A wrong tap reshuffles and resets all buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace RENNOTIA
{
    public class UIParentalLock : SGUIBase<UIParentalLock>
    {
        private UIParentalLockComponent mComponent;
        /// <summary>
        /// After a shuffle this holds 0 to 9 in random order; the first three entries are the
        /// answer.
        /// </summary>
        private int[] randomNumbers = new int[10];
        /// <summary>
        /// Number of correct taps so far, from 0 to 3.
        /// </summary>
        private int numIndex;
        private EParentalLockKind mKind;
        private UnityAction mCorrectAction;

        #region color
        private Color colorNumberNormal = Color.white;
        private Color colorNumberSelect = new Color(174 / 255f, 238 / 255f, 255 / 255f, 255 / 255f);
        #endregion

        #region Actived methods
        protected override void InitComponent()
        {
            mComponent = gameObject.GetComponent<UIParentalLockComponent>();
            SetCallback(mComponent.ButtonBack, OnClose);
            for (int i = 0; i < mComponent.ButtonNumbers.Length; i++)
            {
                // A copy per iteration gives each lambda its own digit; capturing the shared loop
                // variable would make every button report 10. Button i stands for digit i, and at
                // least ten buttons are needed because randomLock indexes 0 to 9.
                int index = i;
                mComponent.ButtonNumbers[i].onClick.AddListener(() =>
                {
                    OnNumber(index);
                });
            }
            // Must run after mComponent is set, because it resets the buttons.
            randomLock();
        }

        protected override void OnShow()
        {
            // The notification is shown only while the SGRest panel is hidden; OnClose hides it
            // under the same condition.
            if (SGUIBase<SGRest>.Visible == false)
            {
                UISingleton<SGUINotification>.Get.ShowUINotification();
            }

            StartCoroutine(waitParentalLock());
        }

        IEnumerator waitParentalLock()
        {
            yield return new WaitForSeconds(0.4f);
            UISingleton<SGResourceMgr>.Get.LoadUI("UIUserCenter", null);
        }

        #endregion

        private void randomLock()
        {
            numIndex = 0;
            // Fills 0 to 9, then swaps each slot with a random one; Random.Range with ints
            // excludes the upper bound, so it picks from 0 to 9.
            for (int i = 0; i < randomNumbers.Length; i++)
            {
                randomNumbers[i] = i;
            }

            for (int i = 0; i < randomNumbers.Length; i++)
            {
                int temp = randomNumbers[i];
                int rand = Random.Range(0, randomNumbers.Length);
                randomNumbers[i] = randomNumbers[rand];
                randomNumbers[rand] = temp;

                mComponent.ButtonNumbers[i].enabled = true;
                SetButtonColor(mComponent.ButtonNumbers[i], colorNumberNormal);
            }

            // Each digit is looked up as text id 2120 plus the digit. The format puts argument 3
            // before argument 2, so shuffled 7,2,5 reads S(2127), S(2122) S(2113) S(2125).
            mComponent.TextQuestion.text = string.Format("{0}, {1} {3} {2}", SGTextConst.S(2120 + randomNumbers[0]), SGTextConst.S(2120 + randomNumbers[1]), SGTextConst.S(2120 + randomNumbers[2]), SGTextConst.S(2113));
        }

        /// <summary>
        /// The short delay lets the pressed color show before the check; real time, as the settings dialog that opens the gate pauses the game.
        /// </summary>
        private IEnumerator waitCheckResult(int index)
        {
            yield return new WaitForSecondsRealtime(0.2f);
            // A wrong tap reshuffles and restarts from the first digit; each check reads its own
            // tap, so quick taps are judged in order.
            if (randomNumbers[numIndex] == index)
            {
                numIndex++;
                // Three consecutive correct digits open the gate; with the answer 7,2,5, tapping
                // 7, 2 and then 5 gets here.
                if (numIndex >= 3)
                {
                    // The panel hides before the follow-up runs; with the default settings this
                    // also destroys the panel.
                    Visible = false;

                    if (mKind == EParentalLockKind.PlayRest)
                    {
                        SGUIBase<UIUserCenter>.Visible = true;
                    }
                    else if (mCorrectAction != null)
                    {
                        mCorrectAction();
                    }
                }
            }
            else
            {
                randomLock();
            }
        }

        public void Unlock(EParentalLockKind kind, UnityAction correctAction)
        {
            mKind = kind;
            mCorrectAction = correctAction;
            Visible = true;
        }

        #region event
        public void OnClose()
        {
            Visible = false;
            if (SGUIBase<SGRest>.Visible == false)
            {
                UISingleton<SGUINotification>.Get.HideUINotification();
            }
        }

        public void DoBack()
        {
            // The guard keeps repeated back presses from scheduling more than one delayed close.
            if (!IsInvoking("OnClose"))
            {
                Invoke("OnClose", 0.2f);
            }
        }

        public void OnNumber(int index)
        {
            // Disabling the button stops the same button from being tapped again before randomLock
            // re-enables it.
            mComponent.ButtonNumbers[index].enabled = false;
            SetButtonColor(mComponent.ButtonNumbers[index], colorNumberSelect);
            StartCoroutine(waitCheckResult(index));
        }
        #endregion
    }
}
