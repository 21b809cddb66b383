/*
 * Shakes this object's local position around where it was when enabled. Each frame it adds a
 * random offset inside a sphere of radius shakeAmount, and when the shake time runs out it puts
 * the object back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShakingScreen : MonoBehaviour
{
    public Transform camTransform;
    public float shake;
    public float shakeAmount = 0.2f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;
    Coroutine shaking;

    void OnEnable()
    {
        originalPos = transform.localPosition;
        camTransform = transform;
    }

    /// <summary>
    /// A call during a shake stops it and shakes again for the new time and amount.
    /// </summary>
    public void ShakeScreen(float shakeTime, float shakeAmount)
    {
        shake = shakeTime;
        this.shakeAmount = shakeAmount;
        if (shaking != null) StopCoroutine(shaking);
        shaking = StartCoroutine(StartShakingScreen());
    }
    /// <summary>
    /// 各种镜头抖动
    /// </summary>
    IEnumerator StartShakingScreen()
    {
        while (true)
        {
            if (shake > 0)
            {
                camTransform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
                // decreaseFactor sets how fast the time runs down, e.g. a shake time of 0.5 lasts
                // about 0.5 s at 1 and 0.25 s at 2.
                shake -= Time.deltaTime * decreaseFactor;
                yield return null;
            }
            else
            {
                // A time of zero or less ends on the first step, with the object back at rest.
                camTransform.localPosition = originalPos;
                break;
            }
        }
    }
}
