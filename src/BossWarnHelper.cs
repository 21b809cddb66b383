/*
 * Flashes a boss warning image: each of fadeNum rounds starts an alpha fade and calls OnStartWarn,
 * one second apart, and then the image's object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

    public class BossWarnHelper : MonoBehaviour
    {
        public LuaFunction OnStartWarn;

        private Image image;

        /// <summary>
        /// BOSS出场来临提示Fade In
        /// </summary>
        public void StartFade(int fadeNum)
        {
            image = gameObject.GetComponent<Image>();
            StartCoroutine(DoFade(fadeNum));
        }

        private IEnumerator DoFade(int fadeNum)
        {
            // With fadeNum 0 the loop is skipped and the image is hidden at once.
            for (int i = 0; i < fadeNum; i++)
            {
                StartCoroutine(FadeEffect());
                if (OnStartWarn != null)
                {
                    OnStartWarn.Call();
                }

                yield return new WaitForSeconds(1f);
            }

            image.gameObject.SetActive(false);
            yield return null;
        }

        private IEnumerator FadeEffect()
        {
            // Alpha drops from 0.95 by each frame's delta time, so a fade lasts about 0.95 s and
            // ends before the next round starts.
            for (float i = 0.95f; i > 0; i -= Time.deltaTime)
            {
                image.color = new Color(255, 255, 255, i);
                yield return null;
            }
            yield return null;
        }
    }
