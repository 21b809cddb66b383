/*
 * Plays one step of a countdown on a UI Text: it shows a number, waits, scales the text up with
 * iTween while it fades, then clears it. Init must run before the first Update, which reads the
 * Text every frame. Callers start one TimerStart per number, and only the call for 0 reports
 * completion through OnTimerOver.
 */
using LuaInterface;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public class BattleTimerHelper : MonoBehaviour
    {
        public LuaFunction OnTimerOver;

        /// <summary>
        /// 目标缩放
        /// </summary>
        public float scaleTo = 2.5f;

        private Text txtNum;

        /// <summary>
        /// 倒计时时间
        /// </summary>
        public int number = 3;

        /// <summary>
        /// 每个数字档停滞时间
        /// </summary>
        public float waitTime = 0.25f;

        /// <summary>
        /// 缩放时间
        /// </summary>
        public float scaleTime = 0.45f;

        /// <summary>
        /// 开始倒计时标示
        /// </summary>
        public bool startTimer = true;


        public void Init()
        {
            txtNum = gameObject.GetComponent<Text>();
        }


        void Update()
        {
            // Alpha falls linearly with scale, from 1 at scale 1 to 0 at scale 2.5, which matches
            // the default scaleTo.
            txtNum.color = new Color(255, 255, 255, (2.5f - transform.localScale.x) / 1.5f);
        }

        /// <summary>
        /// 直接一次性倒计时时间3s，直接显示数字并缩放
        /// </summary>
        public void TimerStart(int time)
        {
            StartCoroutine(BattleTimerStart(time));
        }


        /// <summary>
        /// 标注3S开始倒计时事件
        /// </summary>
        IEnumerator BattleTimerStart(int time)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            txtNum.text = time.ToString();
            yield return new WaitForSeconds(waitTime);
            StartBattleTimer(gameObject, new Vector3(scaleTo, scaleTo, scaleTo), scaleTime);
            // The extra 0.1 s lets the tween finish before the scale is reset; with the defaults
            // one step lasts 0.25 + 0.45 + 0.1 = 0.8 s.
            yield return new WaitForSeconds(scaleTime + 0.1f);
            txtNum.text = string.Empty;
            transform.localScale = new Vector3(1f, 1f, 1f);

            if (time == 0)
            {
                if (OnTimerOver != null)
                {
                    OnTimerOver.Call();
                }
            }
        }

        /// <summary>
        /// 创建字体缩放动画
        /// </summary>
        private void StartBattleTimer(GameObject go, Vector3 targetScale, float scaleTime)
        {
            Hashtable hash = new Hashtable();
            hash.Add("time", scaleTime);
            hash.Add("EaseType", "easeOutCirc");
            hash.Add("scale", targetScale);
            iTween.ScaleTo(go, hash);
        }
    }
