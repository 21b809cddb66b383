/*
 * Plays a tutorial click hint: a finger image that bobs back and forth toward a point, and a ring
 * that pulses outward. PlayClickEffect finds both children on first use, aims the finger at the
 * ring, starts an endless ping-pong tween and restarts the ring's scale loop. Update turns the
 * ring's current scale into its alpha, so the ring fades in, holds and fades out as it grows.
 * Setting effectTest in the inspector fires PlayClickEffect once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class GuideClickEffect : MonoBehaviour
{

    GameObject imgFinger;

    public Vector3 initPosition = new Vector3(-65, 74, -300);
    public int moveDistance = 30;
    public float moveTime = 0.6f;
    public float waitTime = 1;
    public float scaleTime = 1f;
    public float alphaTime = 0.8f;
    public float fadeTime = 1.36f;
    public float maxScale = 1.5f;
    public bool effectTest;

    private Image imgCircleCopy;
    private Coroutine circleScale;

    // Update is called once per frame
    void Update()
    {
        if (effectTest)
        {
            PlayClickEffect(true);
            effectTest = false;
        }
	
        if(imgCircleCopy !=null)
        {
            // alphaTime and fadeTime act here as scale thresholds. Scale 0.5 gives alpha 0.5 and
            // scale 1.0 gives 1. Above 1.36, alpha falls linearly to 0 at 1.5, for example 1.5 *
            // -7.14 + 10.71 = 0.
            if(imgCircleCopy.gameObject.transform.localScale.x > alphaTime && imgCircleCopy.gameObject.transform.localScale.x < fadeTime)
            {
                imgCircleCopy.color = new Color(255f,255f,255f,1);
            }
            else if(imgCircleCopy.gameObject.transform.localScale.x < alphaTime)
            {
                imgCircleCopy.color = new Color(255f,255f,255f,imgCircleCopy.gameObject.transform.localScale.x);
            }
            else if(imgCircleCopy.gameObject.transform.localScale.x > fadeTime)
            {
                imgCircleCopy.color = new Color(255f,255f,255f,imgCircleCopy.gameObject.transform.localScale.x * -7.14f + 10.71f);
            }
        }
    }

    void Init()
    {
        imgFinger = Helper.FindChild(gameObject, "imgFinger");
        imgCircleCopy = Helper.FindChild(gameObject, "imgCircleCopy").GetComponent<Image>();
        Material ringLight = (Material)Resources.Load("mRingLight");
        imgCircleCopy.material = ringLight;

        gameObject.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
        imgFinger.transform.localScale = new Vector3(0.85f,0.85f,0.85f);
    }

    /// <summary>
    /// Its coroutine is not stored in circleScale, so PlayClickEffect cannot stop it.
    /// </summary>
    public void PlayCircleEffect()
    {
        imgCircleCopy = Helper.FindChild(gameObject, "imgCircleCopy").GetComponent<Image>();
        Material ringLight = (Material)Resources.Load("mRingLight");
        imgCircleCopy.material = ringLight;
        gameObject.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
        StartCoroutine(ChangeCircleScale());
    }

    public void CoroutinePlayCircleEffect()
    {
        StartCoroutine(ChangeCircleScale());
    }

    public void PlayClickEffect(bool playFingerEffect)
    {
        if (imgFinger == null)
        {
            Init();
        }

        Vector3 showPosition;
        if (playFingerEffect)
        {
            imgFinger.transform.localPosition = new Vector3(initPosition.x, initPosition.y, -300);
            Vector3 subPosition = imgCircleCopy.transform.position - imgFinger.transform.position;
            // Vector3.Angle is unsigned, 0 to 180, so for a finger left of centre the angle is
            // mirrored to turn it the other way.
            float angle = Vector3.Angle(Vector3.up, new Vector3(subPosition.x,subPosition.y,0));
            if (initPosition.x < 0)
            {
                angle = 360 - angle;
            }
            imgFinger.transform.localEulerAngles = new Vector3(0, 0, angle);
            // The target is moveDistance along the finger's own rotated up axis, in world space,
            // so it bobs toward the ring.
            showPosition = Helper.SetLocal(imgFinger, 0, moveDistance, 0);
        }
        else
        {
            // Without the finger effect the target is the finger's current position, so the tween
            // leaves it in place.
            showPosition = imgFinger.transform.position;
        }

        Helper.StopITweenMove(imgFinger);

        Hashtable hash = new Hashtable();
        hash.Add("time", moveTime);
        hash.Add("position", showPosition);
        hash.Add("oncomplete", "OnMoveComplete");
        hash.Add("easetype", "linear");
        //循环移动
        hash.Add("looptype", iTween.LoopType.pingPong);
        iTween.MoveTo(imgFinger, hash);

        // The previous call's endless scale coroutine is stopped before this call's starts.
        if (circleScale != null) StopCoroutine(circleScale);
        circleScale = StartCoroutine(ChangeCircleScale());
    }

    IEnumerator DoLoop()
    {
        yield return new WaitForSeconds(2 * moveTime + 1);
        PlayClickEffect(true);
    }

    IEnumerator ChangeCircleScale()
    {
        while (true)
        {
            // Each pulse takes 2 * moveTime, 1.2 seconds with defaults: wait, snap to 0.2, tween
            // to maxScale over scaleTime, then wait again.
            yield return new WaitForSeconds(moveTime);
            imgCircleCopy.gameObject.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
            iTween.ScaleTo(imgCircleCopy.gameObject, new Vector3(maxScale,maxScale,maxScale), scaleTime);
            yield return new WaitForSeconds(moveTime); 
        }
    }

    public void OnMoveComplete()
    {

    }
}
